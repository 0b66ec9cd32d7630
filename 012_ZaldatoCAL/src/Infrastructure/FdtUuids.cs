namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Fieldbus protocol ids, written as the bus categories of the generic slave DTM table in
   /// NetDeviceManager.SetGenericSlaveDTM, which compares them without braces. Hart's value is a
   /// placeholder.
   /// </summary>
   public static class FdtUuids
   {
      public static readonly string ProfibusDPV0 = "036D1497-387B-11D4-86E1-00E0987270B9";
      public static readonly string ProfibusDPV1 = "036D1499-387B-11D4-86E1-00E0987270B9";
      public static readonly string ASi = "E9FB279E-F273-42d0-8242-84867E422213";
      public static readonly string CANopen = "417B1B08-CCB8-4445-B642-F9CA05C663CD";
      public static readonly string DeviceNet = "4BE58BF2-A92D-4E4A-BBC8-A87F2EFFFA95";
      public static readonly string EtherCAT = "F3D5F96F-BB67-4210-9A8A-0D98B4C426DA";
      public static readonly string EthernetIP = "6CD80F51-019D-4E60-AEAC-B10144943B4B";
      public static readonly string Hart = "7A1C0001-0000-4000-8000-000000000008";
      public static readonly string ProfinetIO = "DFC98364-DAB8-493B-BB92-23B3F92FEBCD";
      public static readonly string SercosIII = "64DB607B-965C-420b-BB19-93FAE10279D5";
   }
}
