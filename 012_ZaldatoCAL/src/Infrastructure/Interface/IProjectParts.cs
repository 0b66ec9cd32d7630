using System;
using System.Collections.Generic;
using System.IO;
using Zaldato.XML.ProssesData;

namespace Zaldato.CAL.Infrastructure.Interface
{
   /// <summary>
   /// Something that is saved to and loaded from a stream.
   /// </summary>
   public interface IPersistStream
   {
      bool IsDirty { get; }
      void Save(Stream stream);
      void Load(Stream stream);
   }

   /// <summary>
   /// Marks a persistable part of a project.
   /// </summary>
   public interface IPersist
   {
   }

   /// <summary>
   /// How a project reaches its device.
   /// </summary>
   public interface ICommunicationSetting
   {
      string Assignment { get; set; }
      string BrowseDriverFilter { set; }
      string BrowseInfoFilter { set; }
      string CurrentBrowseInfoFilter { get; set; }
      string DataFMT { get; set; }
      string FdtProtocol { get; set; }
      string SlotNumber { get; }
      bool IsRCS { get; }
      event EventHandler AssignmentChanged;
   }

   /// <summary>
   /// The OPC item server part of a project: the signal list of the process data.
   /// </summary>
   public interface IItemServerConfiguration
   {
      string ConfigMD5Hash { set; }
      string DeviceAccessPath { set; }
      object[] DeviceDataCollection { get; }
      ProcessData GetProcessData();
      void SetProjectService(IProjectService projectService);
   }

   /// <summary>
   /// The fieldbus part of a project: the network configuration and its process data.
   /// </summary>
   public interface IFiledbusConfiguration : IPersistStream
   {
      CompoundDownload CompoundDownload { set; }
      ProcessData PDIXML { get; }
      Stream Stream { get; }
      event EventHandler PDIXMLChanged;
      void SetDirty();
   }

   /// <summary>
   /// Settings of the device type managers.
   /// </summary>
   public interface IDtmSettings
   {
      List<string> GetBlackDtmProgIDs(string dtmProgID);
      bool GetGenericSlaveDtmInfo(string masterDtmProgID, out string slaveDtmProgID, out string slaveDtmProtocols);
      bool IsEC1Dtm(string dtmProgID);
   }
}
