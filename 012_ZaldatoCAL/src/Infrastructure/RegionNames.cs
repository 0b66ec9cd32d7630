namespace Zaldato.CAL.Infrastructure
{

   /// <summary>
   /// Class containing all region names. The <see cref="RegionNames"/> are assigned to region targets
   /// from which <see cref="Region"/>s are made available in the <see cref="RegionManager"/>.
   /// </summary>
   public class RegionNames
   {
      public const string LogRegion = "LogRegion";
      public const string MainRegion = "MainRegion";
      public const string MenuRegion = "MenuRegion";
      public const string StatusRegion = "StatusRegion";
      public const string ProgressBarRegion = "ProgressBarRegion";
      public const string TabRegion = "TabRegion";
   }
}
