// Stands in for the coclass CAddInfInClass of the configuration add-in's interop library
// (AXADDINLib, ProgID "AxAddIn.AddInfIn.1"), which 001 lacks: the add-in COM server that holds the
// fieldbus network configuration. 033 creates it with new (NetDeviceManager.AddInfInClass), hands
// it to its emulated host as the add-in "AddInfIn" and calls it as IAdeAddIn, ICatalog, IProperty,
// INetConfigAdmin and through the members below; 015 subscribes to its DTM connect and
// configuration events. This stand-in is a plain class that keeps what it is given (the host
// application, filter, properties, user, the devices added and their access paths and page views,
// the persisted configuration bytes) and answers from that; it has no device catalog, channels,
// DTM objects, process data or export data of its own, so it answers those with empty results.
// It raises no events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.OLE.Interop;

namespace AXADDINLib
{
    public class CAddInfInClass : ADELib.IAdeAddIn, ICatalog, IProperty, INetConfigAdmin,
        _DDeviceOnlineManagerEvent_Event, _DnetDeviceEvents_Event
    {
        private sealed class Device
        {
            public string SystemTag;
            public string ProgId;
            public string Name;
            public string ParentSystemTag;
            public string ChannelPath;
            public bool Protected;
            public string AccessPath;
            public Dictionary<eOdmPage, eViewStatus> ViewStatus = new Dictionary<eOdmPage, eViewStatus>();
        }

        private readonly List<Device> devices = new List<Device>();
        private readonly NetConfiguration netConfig = new NetConfiguration();
        private int lastSystemTag;
        private ADELib.Application application;
        private string filter = string.Empty;
        private object properties;
        private string userName;
        private string userRights;
        private int userLevel;

        public event _DDeviceOnlineManagerEvent_BeforeDTMConnectEventHandler BeforeDTMConnect;
        public event _DDeviceOnlineManagerEvent_AfterDTMConnectedEventHandler AfterDTMConnected;
        public event _DDeviceOnlineManagerEvent_BeforeDTMDisconnectEventHandler BeforeDTMDisconnect;
        public event _DDeviceOnlineManagerEvent_AfterDTMDisconnectedEventHandler AfterDTMDisconnected;
        public event _DnetDeviceEvents_OnConfigurationUpdatedEventHandler OnConfigurationUpdated;
        public event _DnetDeviceEvents_OnPrepareConfigurationUpdateEventHandler OnPrepareConfigurationUpdate;

        #region IAdeAddIn

        public void OnConnection(ADELib.Application Application, ADELib.AdeConnectMode ConnectMode, ADELib.AddIn AddInInst, ref object[] custom)
        {
            application = Application;
        }

        public void OnStartupComplete(ref object[] custom)
        {
        }

        public void OnBeginShutdown(ref object[] custom)
        {
        }

        public void OnDisconnection(ADELib.AdeDisconnectMode RemoveMode, ref object[] custom)
        {
            application = null;
        }

        #endregion

        #region ICatalog, IProperty, INetConfigAdmin

        public void SetFilter(string strFilter)
        {
            filter = strFilter;
        }

        public void GetCatalog(out string pstrCatalog)
        {
            pstrCatalog = string.Empty;
        }

        public void GetXmlSchemaPath(out string pstrSchemaPath)
        {
            pstrSchemaPath = string.Empty;
        }

        public void SetProperties(object vaProperties)
        {
            properties = vaProperties;
        }

        public object GetProperties()
        {
            return properties;
        }

        public object GetNetConfig()
        {
            return netConfig;
        }

        #endregion

        #region Topology

        public void AddRoot(string strDTMProgId, string strDeviceName, bool vaProtected, out string pstrNewSystemTag)
        {
            pstrNewSystemTag = Add(strDTMProgId, strDeviceName, null, null, vaProtected);
        }

        public void AddChild(string strDTMProgId, string strDeviceName, string strParentSystemTag, string strChannelPath, bool vaProtected, out string pstrNewSystemTag)
        {
            pstrNewSystemTag = Find(strParentSystemTag) == null
                ? string.Empty
                : Add(strDTMProgId, strDeviceName, strParentSystemTag, strChannelPath, vaProtected);
        }

        public void RemoveRoot(string strSystemTag, bool vaRemoveSlaves, out enumRemoveResult peError)
        {
            peError = Remove(strSystemTag, true, vaRemoveSlaves);
        }

        public void RemoveChild(string strSystemTag, bool vaRemoveSlaves, out enumRemoveResult peError)
        {
            peError = Remove(strSystemTag, false, vaRemoveSlaves);
        }

        public void GetChannels(string strSystemTag, out string pstrChannels)
        {
            pstrChannels = string.Empty;
        }

        public void GetRootCount(out uint pulCount)
        {
            pulCount = (uint)devices.Count(d => d.ParentSystemTag == null);
        }

        public void GetRoot(uint ulIndex, out string pstrSystemTag)
        {
            pstrSystemTag = devices.Where(d => d.ParentSystemTag == null).ElementAt((int)ulIndex).SystemTag;
        }

        public void GetDtmForSystemTag(string strSystemTag, out object ppDtm)
        {
            ppDtm = null;
        }

        #endregion

        #region Device settings, process data and export

        public void SetViewStatus(string bstrSystemTag, eOdmPage eGui, eViewStatus eViewState)
        {
            Device device = Find(bstrSystemTag);
            if (device != null)
            {
                device.ViewStatus[eGui] = eViewState;
            }
        }

        public void SetAccessPath(string bstrSystemTag, string bstrAccessPath)
        {
            Device device = Find(bstrSystemTag);
            if (device != null)
            {
                device.AccessPath = bstrAccessPath;
            }
        }

        public string GetBrowseProperty(string bstrSystemTag)
        {
            return string.Empty;
        }

        public string GetDriver(string bstrSystemTag)
        {
            return string.Empty;
        }

        public void GetProcessDataInfoBySystemTag(string strSystemTag, out string pbstrProcessDataInfo)
        {
            pbstrProcessDataInfo = string.Empty;
        }

        public void ExportConfigurationData(string strType, string strPath, out bool pfResult)
        {
            pfResult = false;
        }

        public bool ExportConfigurationDataBySystemTag2(string strSystemTag, string strType, out byte[] ppData)
        {
            ppData = null;
            return false;
        }

        public void SetUserRights(string bstrRights, string bstrUserName, int lUserLevel)
        {
            userRights = bstrRights;
            userName = bstrUserName;
            userLevel = lUserLevel;
        }

        #endregion

        private Device Find(string systemTag)
        {
            return devices.FirstOrDefault(d => d.SystemTag == systemTag);
        }

        private string Add(string progId, string name, string parentSystemTag, string channelPath, bool isProtected)
        {
            Device device = new Device
            {
                SystemTag = (++lastSystemTag).ToString(),
                ProgId = progId,
                Name = name,
                ParentSystemTag = parentSystemTag,
                ChannelPath = channelPath,
                Protected = isProtected
            };
            devices.Add(device);
            netConfig.Dirty = true;
            return device.SystemTag;
        }

        private enumRemoveResult Remove(string systemTag, bool isRoot, bool removeSlaves)
        {
            Device device = Find(systemTag);
            if (device == null || (device.ParentSystemTag == null) != isRoot)
            {
                return enumRemoveResult.eDeviceNotFound;
            }
            List<Device> slaves = devices.Where(d => d.ParentSystemTag == systemTag).ToList();
            if (slaves.Count > 0 && !removeSlaves)
            {
                return enumRemoveResult.eHasSlaves;
            }
            foreach (Device slave in slaves)
            {
                Remove(slave.SystemTag, false, true);
            }
            devices.Remove(device);
            netConfig.Dirty = true;
            return enumRemoveResult.eOk;
        }

        /// <summary>
        /// The persisted network configuration the add-in hands out through GetNetConfig: it keeps
        /// the bytes it was loaded with and saves them back.
        /// </summary>
        private sealed class NetConfiguration : IPersistStreamInit
        {
            private const int S_OK = 0;
            private const int S_FALSE = 1;
            private const int E_NOTIMPL = unchecked((int)0x80004001);

            private byte[] data = new byte[0];
            public bool Dirty;

            public int GetClassID(out Guid pClassID)
            {
                pClassID = Guid.Empty;
                return E_NOTIMPL;
            }

            public void GetSizeMax(ULARGE_INTEGER[] pcbSize)
            {
                pcbSize[0].QuadPart = (ulong)data.Length;
            }

            public void InitNew()
            {
                data = new byte[0];
                Dirty = false;
            }

            public int IsDirty()
            {
                return Dirty ? S_OK : S_FALSE;
            }

            public void Load(IStream pstm)
            {
                MemoryStream loaded = new MemoryStream();
                byte[] buffer = new byte[4096];
                uint count;
                do
                {
                    pstm.Read(buffer, (uint)buffer.Length, out count);
                    loaded.Write(buffer, 0, (int)count);
                }
                while (count > 0);
                data = loaded.ToArray();
                Dirty = false;
            }

            public void Save(IStream pstm, int fClearDirty)
            {
                uint written;
                pstm.Write(data, (uint)data.Length, out written);
                if (fClearDirty != 0)
                {
                    Dirty = false;
                }
            }
        }
    }
}
