namespace Zaldato.CAL.Infrastructure
{
   /// <summary>
   /// Fieldbus protocol ids, as the root DTM catalog (018 Resources.RootDtmCatagory) and the
   /// generic slave DTM settings name them. The first commit does not hold their values: these
   /// are placeholders shared by the tree's catalog; a real installation uses the ids its DTMs
   /// register.
   /// </summary>
   public static class FdtUuids
   {
      public static readonly string ProfibusDPV0 = "{7A1C0001-0000-4000-8000-000000000001}";
      public static readonly string ProfibusDPV1 = "{7A1C0001-0000-4000-8000-000000000002}";
      public static readonly string ASi = "{7A1C0001-0000-4000-8000-000000000003}";
      public static readonly string CANopen = "{7A1C0001-0000-4000-8000-000000000004}";
      public static readonly string DeviceNet = "{7A1C0001-0000-4000-8000-000000000005}";
      public static readonly string EtherCAT = "{7A1C0001-0000-4000-8000-000000000006}";
      public static readonly string EthernetIP = "{7A1C0001-0000-4000-8000-000000000007}";
      public static readonly string Hart = "{7A1C0001-0000-4000-8000-000000000008}";
      public static readonly string ProfinetIO = "{7A1C0001-0000-4000-8000-000000000009}";
      public static readonly string SercosIII = "{7A1C0001-0000-4000-8000-00000000000A}";
   }
}
