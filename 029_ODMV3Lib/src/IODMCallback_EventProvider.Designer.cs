#pragma warning disable 1591

namespace ODMV3Lib {
    using System;
    
    
    internal sealed partial class IODMCallback_EventProvider: IODMCallback_Event, IDisposable
    {
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            System.Guid g = new System.Guid(new byte[] {
                    234,
                    183,
                    250,
                    103,
                    108,
                    55,
                    251,
                    69,
                    184,
                    205,
                    197,
                    194,
                    117,
                    97,
                    232,
                    150});
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmpConnectionPoint);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_OnReceiveMessage(IODMCallback_OnReceiveMessageEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                IODMCallback_SinkHelper tmpSinkHelper = new IODMCallback_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnReceiveMessageDelegate = a;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnReceiveMessage(IODMCallback_OnReceiveMessageEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    int li_Count = m_aEventSinkHelpers.Count;
                    int li_Index = 0;
                    if ((li_Index < li_Count)) {
                        do {
                            IODMCallback_SinkHelper tmpSinkHelper = ((IODMCallback_SinkHelper)(m_aEventSinkHelpers[li_Index]));
                            if ((((tmpSinkHelper.m_OnReceiveMessageDelegate != null) 
                                        && ((tmpSinkHelper.m_OnReceiveMessageDelegate.Equals(a) == true) 
                                        && true)) 
                                        || false)) {
                                m_aEventSinkHelpers.RemoveAt(li_Index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((li_Count > 1)) {
                                    break;
                                }
                                else {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            li_Index = (li_Index + 1);
                        }
                        while ((li_Index < li_Count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void add_OnReceivePacket(IODMCallback_OnReceivePacketEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                IODMCallback_SinkHelper tmpSinkHelper = new IODMCallback_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnReceivePacketDelegate = a;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnReceivePacket(IODMCallback_OnReceivePacketEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    int li_Count = m_aEventSinkHelpers.Count;
                    int li_Index = 0;
                    if ((li_Index < li_Count)) {
                        do {
                            IODMCallback_SinkHelper tmpSinkHelper = ((IODMCallback_SinkHelper)(m_aEventSinkHelpers[li_Index]));
                            if ((((tmpSinkHelper.m_OnReceivePacketDelegate != null) 
                                        && ((tmpSinkHelper.m_OnReceivePacketDelegate.Equals(a) == true) 
                                        && true)) 
                                        || false)) {
                                m_aEventSinkHelpers.RemoveAt(li_Index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((li_Count > 1)) {
                                    break;
                                }
                                else {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            li_Index = (li_Index + 1);
                        }
                        while ((li_Index < li_Count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void add_OnReceiveRawPacket(IODMCallback_OnReceiveRawPacketEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                IODMCallback_SinkHelper tmpSinkHelper = new IODMCallback_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnReceiveRawPacketDelegate = a;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnReceiveRawPacket(IODMCallback_OnReceiveRawPacketEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    int li_Count = m_aEventSinkHelpers.Count;
                    int li_Index = 0;
                    if ((li_Index < li_Count)) {
                        do {
                            IODMCallback_SinkHelper tmpSinkHelper = ((IODMCallback_SinkHelper)(m_aEventSinkHelpers[li_Index]));
                            if ((((tmpSinkHelper.m_OnReceiveRawPacketDelegate != null) 
                                        && ((tmpSinkHelper.m_OnReceiveRawPacketDelegate.Equals(a) == true) 
                                        && true)) 
                                        || false)) {
                                m_aEventSinkHelpers.RemoveAt(li_Index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((li_Count > 1)) {
                                    break;
                                }
                                else {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            li_Index = (li_Index + 1);
                        }
                        while ((li_Index < li_Count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void add_OnProgress(IODMCallback_OnProgressEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                IODMCallback_SinkHelper tmpSinkHelper = new IODMCallback_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnProgressDelegate = a;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnProgress(IODMCallback_OnProgressEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    int li_Count = m_aEventSinkHelpers.Count;
                    int li_Index = 0;
                    if ((li_Index < li_Count)) {
                        do {
                            IODMCallback_SinkHelper tmpSinkHelper = ((IODMCallback_SinkHelper)(m_aEventSinkHelpers[li_Index]));
                            if ((((tmpSinkHelper.m_OnProgressDelegate != null) 
                                        && ((tmpSinkHelper.m_OnProgressDelegate.Equals(a) == true) 
                                        && true)) 
                                        || false)) {
                                m_aEventSinkHelpers.RemoveAt(li_Index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((li_Count > 1)) {
                                    break;
                                }
                                else {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            li_Index = (li_Index + 1);
                        }
                        while ((li_Index < li_Count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void add_OnBrowseProgress(IODMCallback_OnBrowseProgressEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                IODMCallback_SinkHelper tmpSinkHelper = new IODMCallback_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnBrowseProgressDelegate = a;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnBrowseProgress(IODMCallback_OnBrowseProgressEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    int li_Count = m_aEventSinkHelpers.Count;
                    int li_Index = 0;
                    if ((li_Index < li_Count)) {
                        do {
                            IODMCallback_SinkHelper tmpSinkHelper = ((IODMCallback_SinkHelper)(m_aEventSinkHelpers[li_Index]));
                            if ((((tmpSinkHelper.m_OnBrowseProgressDelegate != null) 
                                        && ((tmpSinkHelper.m_OnBrowseProgressDelegate.Equals(a) == true) 
                                        && true)) 
                                        || false)) {
                                m_aEventSinkHelpers.RemoveAt(li_Index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((li_Count > 1)) {
                                    break;
                                }
                                else {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            li_Index = (li_Index + 1);
                        }
                        while ((li_Index < li_Count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void add_OnDeviceStateChange(IODMCallback_OnDeviceStateChangeEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                IODMCallback_SinkHelper tmpSinkHelper = new IODMCallback_SinkHelper();
                int tmpCookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OnDeviceStateChangeDelegate = a;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_OnDeviceStateChange(IODMCallback_OnDeviceStateChangeEventHandler a) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    int li_Count = m_aEventSinkHelpers.Count;
                    int li_Index = 0;
                    if ((li_Index < li_Count)) {
                        do {
                            IODMCallback_SinkHelper tmpSinkHelper = ((IODMCallback_SinkHelper)(m_aEventSinkHelpers[li_Index]));
                            if ((((tmpSinkHelper.m_OnDeviceStateChangeDelegate != null) 
                                        && ((tmpSinkHelper.m_OnDeviceStateChangeDelegate.Equals(a) == true) 
                                        && true)) 
                                        || false)) {
                                m_aEventSinkHelpers.RemoveAt(li_Index);
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                if ((li_Count > 1)) {
                                    break;
                                }
                                else {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            li_Index = (li_Index + 1);
                        }
                        while ((li_Index < li_Count));
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public IODMCallback_EventProvider(object a) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(a));
        }

        /// <summary>
        /// Implement IDisposable to properly clean up resources
        /// </summary>
        public void Dispose() {
            typeof(IODMCallback_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
}
#pragma warning restore 1591
