/*
 * Makes AxHost creatable, hosting the ActiveX control named by a class id.
 */
using System.Windows.Forms;

namespace Zaldato.CAL.TargetDevice.Views
{
    public class AxHostControl : AxHost
    {
        public AxHostControl(string classId) : base(classId) { }
    }
}
