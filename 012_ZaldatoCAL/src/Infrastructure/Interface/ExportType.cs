namespace Zaldato.CAL.Infrastructure.Interface
{
   /// <summary>
   /// Export Type "DBM" : Export with the configuration of the activ protocol.
   /// Export Type "DBM_ALL" : Export all protocol configurations.
   /// Export Type "CSV" : Export (as .csv file) with the configuration of the activ protocol.
   /// </summary>
   public static class ExportType
   {
      /// <summary>
      /// Keys naming the export variants; callers compare these exact strings.
      /// </summary>
      public static readonly string DBM = "DBM";
      public static readonly string DBM_ALL = "DBM_ALL";
      public static readonly string IP_DBM = "IP_DBM";
      public static readonly string CSV = "CSV";
      public static readonly string COMP_DOWN_XML = "COMP_DOWN_XML";
   }
}
