using System;

namespace Zaldato.Net.ODMV3
{
	/// <summary>
	/// Stellt die Informationen fĂĽr einen ODM Treiber dar
	/// </summary>
	public class ODMInformation : BaseStringPaser
	{
		/// <summary>
		/// Initialisiert eine Neue Instanz vom Typ ODMInformation
		/// </summary>
		/// <param name="odmInformation">String der Informationen zur ODMV3 Kommunikation</param>
		public ODMInformation(String odmInformation) : base(odmInformation) { }
		/// <summary>
		/// Der Name des ODM´s
		/// </summary>
		public String Name { get { return GetParamenter("NAME"); } }
        /// <summary>
        /// Die Version des ODM´s
        /// </summary>
		public String Version { get { return GetParamenter("VERSION"); } }
        /// <summary>
        /// Der Händler des ODM´s
        /// </summary>
		public String Vendor { get { return GetParamenter("VENDOR"); } }


	}
}
