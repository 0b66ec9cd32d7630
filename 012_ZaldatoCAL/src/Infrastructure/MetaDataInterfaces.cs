namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Stores the data format version as a Guid.
   /// It is stored in the metadata of the t_project table.
   /// </summary>
   public static class ProjectDataFMT
   {
      /// <summary>
      /// Data format ids written into project metadata; changing a value makes stored projects
      /// unrecognized.
      /// </summary>
      public static readonly string ID_SYSTEM_RCS = "{78DE5B54-0837-40DB-AF1B-4D732BC3A383}";
      public static readonly string ID_SYSTEM_RCX = "{795869C2-9A4D-4F25-85FD-9E6E0A9946B3}";
   }

   /// <summary>
   /// Metadata key names; stored data is looked up by these exact strings.
   /// </summary>
   public static class KindOfMetadata
   {
      public static readonly string SolutionTopology = "SolutionTopology";
      public static readonly string DeviceAssignment = "DeviceAssignment";
      public static readonly string DataFMT = "DataFMT";
      public static readonly string FdtProtocol = "FdtProtocol";
      public static readonly string SolutionFullPath = "SolutionFullPath";
      public static readonly string ProcessData = "ProcessData";
      public static readonly string RootSystemTag = "RootSystemTag";
   }
}
