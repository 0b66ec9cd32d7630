using System.Runtime.InteropServices;
using System.Text;

namespace MelraRen
{
    /// <summary>
    /// The Windows Installer (msi.dll) functions the setup uses to find related products.
    /// </summary>
    internal static class MsiAPI
    {
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern uint MsiEnumRelatedProducts(string lpUpgradeCode, uint dwReserved, uint iProductIndex, StringBuilder lpProductBuf);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern uint MsiGetProductInfo(string szProduct, string szProperty, StringBuilder lpValueBuf, ref int pcchValueBuf);
    }
}
