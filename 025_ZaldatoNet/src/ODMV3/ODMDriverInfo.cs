using System;


namespace Zaldato.Net.ODMV3
{
	/// <summary>
	/// Stellt die Informationen fĂĽr einen ODM Treiber dar
	/// </summary>
	public class ODMDriverInfo : BaseStringPaser
	{
		/// <summary>
		/// Initialisiert eine Neue Instanz vom Typ ODMDriverInfo
		/// </summary>
		/// <param name="odmDriverString">String der Informationen zu einem ODM Treiber</param>
		public ODMDriverInfo(String odmDriverString)
			: base(odmDriverString)
		{

		}
		/// <summary>
		/// Die Eindeutige ID des Treibers auch GUID oder UUID gennant
		/// </summary>
		public String CLSID
		{
			// Each property looks up its key in the parsed string on every access, with no caching
			// here. The key text must match the record's key as written, in upper case.
			get { return GetParamenter("CLSID"); }
		}
		/// <summary>
		/// Der Name des Treibers
		/// </summary>
		public String NAME
		{
			get { return GetParamenter("NAME"); }
		}
		/// <summary>
		/// Der HaendlerName
		/// </summary>
		public String VENDOR
		{
			get { return GetParamenter("VENDOR"); }
		}
		/// <summary>
		/// Die Version des Treibers
		/// </summary>
		public String VERSION
		{
			get { return GetParamenter("VERSION"); }
		}

		/// <summary>
		/// Das Datenformat
		/// </summary>
		public String DATAFMT
		{
			get { return GetParamenter("DATAFMT"); }
		}
		/// <summary>
		/// Die Steuerung der Konfiguration
		/// </summary>
		public String CONFIGCTRL
		{
			get { return GetParamenter("CONFIGCTRL"); }
		}

		/// <summary>
		/// Erstellt eine Text Repräsentation der Instanz
		/// </summary>
		/// <returns>Die Text Repräsentation der Instanz</returns>
		public override string ToString()
		{
			// Only the CLSID goes into this text, so two drivers that share a CLSID but differ in
			// name or version print identically.
			return "ODMDriverInfo CLSID: " + CLSID;
		}
	}
}
