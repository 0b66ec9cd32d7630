/*
 * Lists assembly-qualified type names in the pattern the summary describes. A string in this form
 * can be passed to Type.GetType, which loads the named assembly when needed. Being const, the
 * values are compiled into calling assemblies, so callers must be rebuilt after a change.
 */
using System;

namespace Zaldato.CAL.Infrastructure
{
   #region Module Types Declaration(ModuleTypes)

   /// <summary>
   /// Sealed class containing all module types used for registration within the module service container.
   /// The module type strings are encoded in the pattern: Namespace.ClassName, AssemblyName
   /// </summary>
   public sealed class ModuleTypes
   {
      public const String AllModuleVersionsViewModel = "Zaldato.CAL.ModuleVersions.ViewModel.AllModuleVersionsViewModel, Zaldato.CAL.ModuleVersions";
      /// <summary>
      /// Same assembly as the Drivers and Firmware entries.
      /// </summary>
      public const String DeviceAssignmentPresentationModel = "Zaldato.CAL.CommunicationSettings.DeviceAssignment.DeviceAssignmentPresentationModel, Zaldato.CAL.CommunicationSettings";
      /// <summary>
      /// The constant name differs from the class named in the string,
      /// ODMDriverConfigPresentationModel; search by the string.
      /// </summary>
      public const String DriverConfigPresentationModel = "Zaldato.CAL.ODMDriverConfig.Views.ODMDriverConfigPresentationModel, Zaldato.CAL.ODMDriverConfig";
      public const String DriversPresentationModel = "Zaldato.CAL.CommunicationSettings.Drivers.DriversPresentationModel, Zaldato.CAL.CommunicationSettings";
      public const String netDevicePresentationModel = "Zaldato.CAL.netDevice.Views.NetDevicePresentationModel, Zaldato.CAL.NetDevice";
      public const String OPCTraceViewPresentationModel = "Zaldato.CAL.OPCConfiguration.OPCTrace.OPCTracePresentationModel, Zaldato.CAL.OPCConfiguration";
      public const String FirmwarePresentationModel = "Zaldato.CAL.CommunicationSettings.FirmwareDownload.FirmwarePresentationModel, Zaldato.CAL.CommunicationSettings";
      public const String OPCServerPresentationModel = "Zaldato.CAL.netDevice.Views.NetDevicePresentationModel, Zaldato.CAL.NetDevice";
   }

   #endregion
}
