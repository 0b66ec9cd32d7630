/*
 * Applies a configuration XML string, in the format NetDeviceConfigXmlParser reads, to services
 * resolved from the Unity container. It reloads the catalog and adds the first root DTM to the
 * topology. It then filters the catalog to device and gateway types minus that root's excluded
 * DTMs, and finally sets a generic slave DTM when the root is a known master. Each step runs only
 * if the previous one succeeded, and the returned flag tells whether the chain got through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;


namespace Zaldato.CAL.SolutionExplorer.DataModel
{
    public class NetDeviceConfigurator
    {
        private readonly IUnityContainer container;

        public NetDeviceConfigurator(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Only a string payload is handled. Any other object, null, or a missing container returns
        /// false without touching a service.
        /// </summary>
        public bool Config(object settings)
        {
            bool ret = false;

            string configXml = settings as string;

            if (container != null && configXml != null)
            {
                ret = ConfigFromXml(configXml);
            }
            return ret;
        }

        private bool ConfigFromXml(string xml)
        {
            bool ret = false;

            SYCONnet.Interfaces.ICatalog catalog = null;
            SYCONnet.Interfaces.IProperty property = null;
            SYCONnet.Interfaces.ITopology topo = null;
            Interfaces.IProgressBarMonitor progressBarMonitor = null;
            Infrastructure.Interface.IDtmSettings dtmSettings = null;

            // Resolution failures are swallowed. A throw stops the later resolves, leaving those
            // variables null, and the null check below then skips all work. The progress monitor
            // alone is optional.
            try
            {
                catalog = container.Resolve<SYCONnet.Interfaces.ICatalog>();
                property = container.Resolve<SYCONnet.Interfaces.IProperty>();
                topo = container.Resolve<SYCONnet.Interfaces.ITopology>();
                dtmSettings = container.Resolve<Infrastructure.Interface.IDtmSettings>();
                
                progressBarMonitor = container.Resolve<Interfaces.IProgressBarMonitor>();
            }
            catch (Exception)
            {
            }

            if (topo != null && catalog != null && property != null && dtmSettings != null)
            {
                if (progressBarMonitor != null)
                {
                    // The task has 5 units: 1 is reported before the reload and 4 after it, so the
                    // bar moves from 1 of 5 straight to 5 of 5.
                    progressBarMonitor.BeginTask("Reloading catalog", 5);
                    progressBarMonitor.Worked(1);
                }
                ret = catalog.Reload(false);
                if (progressBarMonitor != null)
                {
                    progressBarMonitor.Worked(4);
                    progressBarMonitor.Done();
                }

                if (ret)
                {
                    NetDeviceConfigXmlParser parser = new NetDeviceConfigXmlParser(); ;

                    // The parse result is ignored. Invalid XML leaves the parser empty, so no uuid
                    // is found and the method returns false.
                    parser.Parse(xml);

                    List<string> blackDtms = new List<string>();
                    // Only the first root DTM entry is used; any others in the XML are ignored.
                    string rootDtmUuid = parser.GetRootDtmUuids().FirstOrDefault();
                    string dtmProgId = string.Empty;
                    string dtmDeviceName = string.Empty;

                    if (string.IsNullOrEmpty(rootDtmUuid))
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = parser.GetRootDtmInfo (rootDtmUuid, out dtmProgId, out dtmDeviceName);
                        if (ret)
                        {
                            List<string> blackDtmList = null;

                            // This call always reports true, so an entry without an exclusion list
                            // just gives an empty filter list.
                            ret = parser.GetBlackDtmListOfRootDtm(rootDtmUuid, out blackDtmList);

                            if (ret)
                            {
                                blackDtms.AddRange(blackDtmList);
                            }
                        }

                        if (ret)
                        {
                            // The root reaches the topology only after both its attributes and its
                            // exclusion list were read.
                            topo.AddRoot(dtmProgId, dtmDeviceName, true);
                        }
                    }

                    if (ret)
                    {
                        List<SYCONnet.Interfaces.CatalogDeviceType> deviceTypes = new List<SYCONnet.Interfaces.CatalogDeviceType>();
                        deviceTypes.Add(SYCONnet.Interfaces.CatalogDeviceType.DEVICE);
                        deviceTypes.Add(SYCONnet.Interfaces.CatalogDeviceType.GATEWAY);

                        // The filter limits the catalog to devices and gateway boards, minus the excluded
                        // drivers. It runs even when the list is empty.
                        ret = catalog.SetFilter(deviceTypes, blackDtms);
                    }

                    if (ret)
                    {
                        string genericSlaveDtmProgID = string.Empty;
                        string genericSlaveDtmProtocols = string.Empty;
                        // A master with no generic slave leaves ret true; only the slave setting
                        // is skipped. For example, the second master ID in DtmSettings yields its
                        // fixed slave ID and the two protocol UUIDs.
                        bool ok = dtmSettings.GetGenericSlaveDtmInfo(dtmProgId, out genericSlaveDtmProgID, out genericSlaveDtmProtocols);
                        if (ok)
                        {
                            property.SetGenericSlaveDTM(genericSlaveDtmProtocols, genericSlaveDtmProgID, false);
                        }
                    }
                }

            }

            return ret;
        }
    }
}
