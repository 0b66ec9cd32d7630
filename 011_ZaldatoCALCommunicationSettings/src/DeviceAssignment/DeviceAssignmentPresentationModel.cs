/*
 * Presentation model behind the device assignment view. The constructor binds itself to the view,
 * mirrors the solution's online state and the user's rights into the view, and derives the
 * expected rcX communication and protocol classes from the solution's FDT protocol name. For
 * non-RCS OPC configurations it subscribes to the firmware read events. When a read starts, the
 * wait cursor is shown. When the properties arrive, the raw bytes are marshaled into a channel
 * info structure and compared with the expected classes; the cursor is then restored and a message
 * is shown on a mismatch. Both callbacks are marshaled to the dispatcher captured at construction.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;


using Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;

using Zaldato.CAL.CommunicationSettings.Drivers;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.Infrastructure;
using netOPCODMDeviceAssignmentLib;

using Zaldato.Model.OPCConfiguration;
using Zaldato.Model;
using Zaldato.TypeDefinitions;
using System.Runtime.InteropServices;

namespace Zaldato.CAL.CommunicationSettings.DeviceAssignment
{
    public class DeviceAssignmentPresentationModel : IDeviceAssignmentPresentationModel, IModel, IDisposable, IHeaderInfoProvider
    {

        public DeviceAssignmentPresentationModel(IUnityContainer container,
             IDeviceAssignmentView view, IEventAggregator eventAgg, 
            IProjectService projectService)
        {
            this.Container = container;
            this.View = view;
            this.View.Model = this;
            this.EventAgg = eventAgg;
            this.HeaderInfo = "Device Assignment";
            // Captures the constructing thread's dispatcher. Firmware callbacks raised on other
            // threads are marshaled to it for cursor and message box work, so the model should be
            // built on the UI thread.
            m_dispatcher = Dispatcher.CurrentDispatcher;

            // A project that is not an OPCConfiguration, or a null one, gets no firmware event
            // subscriptions.
            OPCConfiguration opcCfg = projectService as OPCConfiguration;
            if (opcCfg != null)
                if (!opcCfg.CommunicationSetting.IsRCS)  // yes, FDT project
                {
                    opcCfg.StartReadFwProperties += new OPCConfiguration.StartReadFwProperties_EventHandler(StartReadFirmwareProperties);
                    opcCfg.RcvFwProperties += new OPCConfiguration.RcvFwProperties_EventHandler(RcvFirmwareProperties);
                 }

            
            solutionService = Container.Resolve<ISolutionService>();
            (View as IDeviceAssignmentView).ChangeOnlineState(solutionService.IsOnline);
            solutionService.OnlineStateChanged += (s, e) =>
            {
                (View as IDeviceAssignmentView).ChangeOnlineState(solutionService.IsOnline);
            };
            
            
            // Users below maintenance level see the view in restricted mode. A null rights service
            // leaves it unrestricted.
            IUserRights rights = Container.Resolve<IUserRights>();
            if(rights!=null)
                if (rights.CurUserLevel < UserLevel.maintenance)
                {
                    (View as IDeviceAssignmentView).SetRestrictedMode(true);
                }

            // The expected classes are computed once here from solution metadata; a later protocol
            // change is picked up only by a newly built model.
            string strFdtProtocol = solutionService.GetMetadata(KindOfMetadata.FdtProtocol);
            curRcxCommunicationsClass = CurrentCommunicationClass(strFdtProtocol);
            curRcxProtocolClass = CurrentProtocolClass(strFdtProtocol);

        }

        private ISolutionService solutionService;
        private uint curRcxCommunicationsClass;
        private uint curRcxProtocolClass;

        private IUnityContainer Container { get; set; }
        private IEventAggregator EventAgg { get; set; }
        public ImageSource HeaderIcon { get; set; }
        public string HeaderInfo { get; set; }
        /// <summary>
        /// A direct cast, so reading this throws when ProjectService is not an OPCConfiguration.
        /// </summary>
        public OPCConfiguration OPCConfiguration { get { return (OPCConfiguration)this.ProjectService; } }
        public IProjectService ProjectService { get; set; }
        public IView View { get; set; }


        #region private properties

        /// <summary>
        /// Holds the override cursor that was active before the wait cursor, so
        /// EndReadingFwProperties can restore it.
        /// </summary>
        private Cursor m_mouseCursor;
        private Dispatcher m_dispatcher;
        
        #endregion

        #region Communication Type Definitions
        /// <summary>
        /// These values are compared with the communication and protocol class fields that the
        /// firmware reports.
        /// </summary>
        public const uint RCX_COMM_CLASS_UNDEFINED = 0x00;
        public const uint RCX_COMM_CLASS_UNCLASSIFIABLE = 0x01;
        public const uint RCX_COMM_CLASS_MASTER = 0x02;
        public const uint RCX_COMM_CLASS_SLAVE = 0x03;
        public const uint RCX_COMM_CLASS_SCANNER = 0x04;
        public const uint RCX_COMM_CLASS_ADAPTER = 0x05;
        public const uint RCX_COMM_CLASS_MESSAGING = 0x06;
        public const uint RCX_COMM_CLASS_CLIENT = 0x07;
        public const uint RCX_COMM_CLASS_SERVER = 0x08;
        public const uint RCX_COMM_CLASS_IO_CONTROLLER = 0x09;
        public const uint RCX_COMM_CLASS_IO_DEVICE = 0x0A;
        public const uint RCX_COMM_CLASS_IO_SUPERVISOR = 0x0B;
        public const uint RCX_COMM_CLASS_GATEWAY = 0x0C;
        public const uint RCX_COMM_CLASS_MONITOR = 0x0D;
        public const uint RCX_COMM_CLASS_PRODUCER = 0x0E;
        public const uint RCX_COMM_CLASS_CONSUMER = 0x0F;
        public const uint RCX_COMM_CLASS_SWITCH = 0x10;
        public const uint RCX_COMM_CLASS_HUB = 0x11;
        public const uint RCX_COMM_CLASS_COMBI = 0x12;
        public const uint RCX_COMM_CLASS_MANAGING_NODE = 0x13;
        public const uint RCX_COMM_CLASS_CONTROLLED_NODE = 0x14;
        /// <summary>
        /// Channel type that the firmware must report before its classes are compared.
        /// </summary>
        public const uint COMM_CHANNEL_TYPE = 0x05;


        // Field Protocol Definitions
        public const uint RCX_PROT_CLASS_UNDEFINED = 0x00;
        public const uint RCX_PROT_CLASS_PROFIBUS_DP = 0x13;
        public const uint RCX_PROT_CLASS_ASINTERFACE = 0x02;
        public const uint RCX_PROT_CLASS_CANOPEN = 0x04;
        public const uint RCX_PROT_CLASS_DEVICENET = 0x08;
        public const uint RCX_PROT_CLASS_ETHERCAT = 0x09;
        public const uint RCX_PROT_CLASS_ETHERNET_IP = 0x0A;
        public const uint RCX_PROT_CLASS_PROFINET_IO = 0x15;
        public const uint RCX_PROT_CLASS_SERCOS_III = 0x18;
        public const uint RCX_PROT_CLASS_TCP_IP_UDP_IP = 0x19;
        public const uint RCX_PROT_CLASS_HART = 0x1B;

        #endregion Communication Type Definitions
        /// <summary>
        /// Maps the FDT protocol name to the expected communication class. "EtherNet/IP" gives
        /// SCANNER, "PROFINET IO" gives IO_CONTROLLER, and any other name, including null, gives
        /// MASTER.
        /// </summary>
        public uint CurrentCommunicationClass(String fdtProtocol)
        {
            uint curRcxCommunicationsClass = RCX_COMM_CLASS_MASTER;
            switch (fdtProtocol)
            {
                case "EtherNet/IP":
                    curRcxCommunicationsClass = RCX_COMM_CLASS_SCANNER;
                    break;
                case "PROFINET IO":
                    curRcxCommunicationsClass = RCX_COMM_CLASS_IO_CONTROLLER;
                    break;
                default:
                    curRcxCommunicationsClass = RCX_COMM_CLASS_MASTER;
                    break;
            }
            return curRcxCommunicationsClass;
        }

        /// <summary>
        /// Exact, case-sensitive mapping from the protocol name; for example, "Profibus" or an
        /// unknown name yields UNDEFINED.
        /// </summary>
        public uint CurrentProtocolClass(String fdtProtocol)
        {
            uint curRcxProtocolClass = RCX_PROT_CLASS_UNDEFINED;

            switch (fdtProtocol)
            {
                case "PROFIBUS":
                    curRcxProtocolClass = RCX_PROT_CLASS_PROFIBUS_DP;
                    break;
                case "AS-i":
                    curRcxProtocolClass = RCX_PROT_CLASS_ASINTERFACE;
                    break;
                case "CANopen":
                    curRcxProtocolClass = RCX_PROT_CLASS_CANOPEN;
                    break;
                case "DeviceNet":
                    curRcxProtocolClass = RCX_PROT_CLASS_DEVICENET;
                    break;
                case "EtherCAT":
                    curRcxProtocolClass = RCX_PROT_CLASS_ETHERCAT;
                    break;
                case "EtherNet/IP":
                    curRcxProtocolClass = RCX_PROT_CLASS_ETHERNET_IP;
                    break;
                case "Hart":
                    curRcxProtocolClass = RCX_PROT_CLASS_HART;
                    break;
                case "PROFINET IO":
                    curRcxProtocolClass = RCX_PROT_CLASS_PROFINET_IO;
                    break;
                case "SERCOS III":
                    curRcxProtocolClass = RCX_PROT_CLASS_SERCOS_III;
                    break;
                default:
                    curRcxProtocolClass = RCX_PROT_CLASS_UNDEFINED;
                    break;
            }
            return curRcxProtocolClass;
        }

        public void Dispose()
        {
        }

        #region FirmwareProperties
        private volatile bool m_bIsFwPropertiesRead;

        /// <summary>
        /// Invoke is synchronous, so a worker thread raising the event waits until the wait cursor
        /// is set.
        /// </summary>
        private void StartReadFirmwareProperties()
        {
            if (m_dispatcher != null && !m_dispatcher.CheckAccess())
            {
                m_dispatcher.Invoke(new Action(StartReadFwProperties));
            }
            else
            {
                StartReadFwProperties();
            }
        }

        private void StartReadFwProperties()
        {
            m_mouseCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// The check runs on the calling thread, and only its boolean result is marshaled to the UI
        /// thread.
        /// </summary>
        private void RcvFirmwareProperties(Array aFwProperties)
        {
            bool bIsSuitableFw = this.IsSuitableFirmware(aFwProperties);

            if (m_dispatcher != null && !m_dispatcher.CheckAccess())
            {
                m_dispatcher.Invoke(new Action<bool>(EndReadingFwProperties), DispatcherPriority.Normal, bIsSuitableFw);
            }
            else
            {
                this.EndReadingFwProperties(bIsSuitableFw);
            }
        }

        /// <summary>
        /// Restores the saved cursor. Every result other than a match, including empty or
        /// unconvertible data, ends with the mismatch message.
        /// </summary>
        private void EndReadingFwProperties(bool fIsSuitableFw)
        {
            Mouse.OverrideCursor = m_mouseCursor;

            if (!fIsSuitableFw)
            {
                MessageBox.Show("Firmware doesn't match to project device settings.", "Info");
            }
        }

        /// <summary>
        /// Returns true only when the conversion succeeds, the channel type equals
        /// COMM_CHANNEL_TYPE, and both class fields equal the values computed in the constructor.
        /// </summary>
        private bool IsSuitableFirmware(Array aFwProperties)
        {
            bool bReturn = false;

            try
            {
                RCX_READ_CHNL_INFO_BLOCK_CNF_DATA channelInfoCnf;
                // A null or empty array returns false here without any error message.
                if (!this.TransformArrayToFwProperties(aFwProperties, out channelInfoCnf))
                    return bReturn;

                if (channelInfoCnf.tChannelInfo.tSystem.bChannelType != COMM_CHANNEL_TYPE)
                {
                    bReturn = false;
                }
                else if ((channelInfoCnf.tChannelInfo.tCom.usCommunicationClass == curRcxCommunicationsClass) &&
                    (channelInfoCnf.tChannelInfo.tCom.usProtocolClass == curRcxProtocolClass))
                {
                    bReturn = true;
                }
                else
                {
                    bReturn = false;
                }
            }
            catch (Exception ex)
            {
                // An exception shows its message, and the method returns false.
                System.Windows.MessageBox.Show(ex.Message, "Error");
            }

            return bReturn;
        }

        /// <summary>
        /// Copies the firmware bytes into a byte array and fills a new channel info object from
        /// them by marshaling. It returns false with a null out value for empty input, and false
        /// after showing a message if copying or marshaling throws.
        /// </summary>
        private bool TransformArrayToFwProperties(Array aFwProperties, out Zaldato.TypeDefinitions.RCX_READ_CHNL_INFO_BLOCK_CNF_DATA channelInfoCnf)
        {
            // initialize out parameter
            channelInfoCnf = null;

            if (aFwProperties == null || aFwProperties.Length == 0)
                return false;

            // create channelInfoCnf
            channelInfoCnf = new Zaldato.TypeDefinitions.RCX_READ_CHNL_INFO_BLOCK_CNF_DATA();

            try
            {
                byte[] aData = new byte[aFwProperties.Length];
                // Array.Copy throws if the element type cannot be stored as bytes; the catch below
                // handles that.
                System.Array.Copy(aFwProperties, aData, aFwProperties.Length);

              
                unsafe
                {
                    // Pinning keeps the buffer from moving while PtrToStructure reads from its
                    // address; the unsafe block requires unsafe compilation for this assembly.
                    fixed (byte* p = &aData[0])
                    {
                        IntPtr ptrFwProperties = new IntPtr(p);
                        // This overload fills the existing channelInfoCnf object rather than
                        // creating a new one.
                        Marshal.PtrToStructure(ptrFwProperties, channelInfoCnf);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }


            return true;
        }
        #endregion
    }
}
