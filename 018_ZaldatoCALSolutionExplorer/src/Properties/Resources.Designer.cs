namespace Zaldato.CAL.SolutionExplorer.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the part's string resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Zaldato.CAL.SolutionExplorer.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The root DTM catalog XML (protocols and their root DTMs).
        /// </summary>
        internal static string RootDtmCatagory
        {
            get { return ResourceManager.GetString("RootDtmCatagory", Culture); }
        }
    }
}
