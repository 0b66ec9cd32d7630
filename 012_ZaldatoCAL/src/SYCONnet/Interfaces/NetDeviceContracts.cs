using System.Collections.Generic;

namespace Zaldato.SYCONnet.Interfaces
{
   /// <summary>
   /// Kinds of device the catalog filter lets through.
   /// </summary>
   public enum CatalogDeviceType
   {
      CONTROLLER,
      GATEWAY,
      ADAPTER,
      DEVICE
   }

   /// <summary>
   /// Outcome of removing a device from the network.
   /// </summary>
   public enum enumRemoveResult
   {
      eOk,
      eInvalidSystemTag,
      eDeviceNotFound,
      eInternalDtmError,
      eActiveXCError,
      eResultInvalidSystemTag
   }

   /// <summary>
   /// The device catalog of the network configuration.
   /// </summary>
   public interface ICatalog
   {
      bool GetCatalog(out string pstrCatalog);
      bool GetXmlSchemaPath(out string pstrSchemaPath);
      bool SetFilter(string xml);
      bool SetFilter(List<CatalogDeviceType> whiteDeviceTypeList, List<string> blackDtmProgIdList);
      bool Reload(bool force);
   }

   /// <summary>
   /// Properties of the network configuration.
   /// </summary>
   public interface IProperty
   {
      string GetProperties();
      void SetProperties(string xml);
      bool SetGenericSlaveDTM(string protocolUuids, string dtmProgID, bool excludeOtherProtocols);
   }

   /// <summary>
   /// The devices of the network.
   /// </summary>
   public interface ITopology
   {
      string AddRoot(string progId, string deviecName, bool delProtected);
      string AddChild(string progId, string deviecName, string parentSystemTag, string channelPath, bool delProtected);
      string GetChannels(string systemTag);
      enumRemoveResult RemoveRoot(string systemTag, bool removeSlaves);
      enumRemoveResult RemoveChild(string systemTag, bool removeSlaves);
   }

   /// <summary>
   /// Exports the configuration data of a device.
   /// </summary>
   public interface IAddInConfigExport
   {
      bool ExportConfigurationData(string dataType, string path);
      bool ExportConfigurationDataBySystemTag(string systemTag, string dataType, string fileName);
      bool ExportConfigurationDataBySystemTag(string systemTag, string dataType, out byte[] exportData);
      string[] GetExportTypesBySystemTag(string systemTag);
   }

   /// <summary>
   /// Gives the process data information of a device.
   /// </summary>
   public interface IAddInPdiInfo
   {
      string GetPdiInfo(string systemTag);
   }
}
