/*
 * Runs file uploads and downloads through a native toolkit while all packet traffic goes through a
 * managed mailbox socket. UploadFile and DownloadFile open the socket and hand the toolkit
 * function pointers to three managed delegates. The toolkit then calls TransferPacket for each
 * request/reply exchange, ProgressCallback for progress, and RecvPacketCallback for received
 * packets. The last two are raised as ProgressEvent and ReceivePackageEvent. The socket is closed
 * again at the end of each operation, and Dispose only closes it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaldato.Net.NetX
{
    public class RCX : IDisposable
    {
        
        private IDeviceMailboxSocket deviceMailboxSocket;
        private bool disposedRCX = false;
        /// <summary>
        /// Unmanaged buffer allocated for one upload; it is freed before UploadFile returns.
        /// </summary>
        private IntPtr file;
        private uint packetLength;
        private const uint Channel = 0;
        private IntPtr pvUser;
        /// <summary>
        /// Upper bound for PacketLength; it also fixes the marshalled size of the send array in the
        /// transfer delegate.
        /// </summary>
        private const int MaxPacketLength = 1596;

        // 函数：回调
        private PFN_RECV_PKT_CALLBACK recvPacketCallback;
        /// <summary>
        /// The delegates are held in fields so they stay reachable while native code holds the
        /// pointers made by GetFunctionPointerForDelegate; a collected delegate would leave such a
        /// pointer invalid.
        /// </summary>
        private PFN_PROGRESS_CALLBACK progressCallback;
        private PFN_TRANSFER_PACKET transferPacket;

        /// <summary>
        /// These pointers are fetched again by InitializeFunctionPointer before each upload or
        /// download.
        /// </summary>
        private IntPtr transferPacketPtr;
        private IntPtr progressCallbackPtr;
        private IntPtr recvPacketCallbackPtr;
        private const int UserAddressConst = 0;
        /// <summary>
        /// The same transfer type is passed to FileSize, UploadFile and DownloadFile.
        /// </summary>
        private readonly uint transferTypeFile = 1;
        #region Event


        //进度事件
        public EventHandler<ProgressEventArgs> ProgressEvent;
        //接收数据事件
        public EventHandler<ReceivePackageEventArgs> ReceivePackageEvent;
        #endregion

        #region Event and Callback

        //进度回调
        private delegate void PFN_PROGRESS_CALLBACK(UInt32 ulStep, UInt32 ulMaxStep, IntPtr pvUser, sbyte bFinished, int lError);


        // 接收数据回调
        private delegate void PFN_RECV_PKT_CALLBACK(byte[] ptRecvPkt, IntPtr pvUser);

        // 传输数据
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int PFN_TRANSFER_PACKET(IntPtr pvChannel, [MarshalAs(UnmanagedType.LPArray,SizeConst = MaxPacketLength)] byte[] ptSendPkt, IntPtr ptRecvPkt, UInt32 ulRecvBufferSize, UInt32 ulTimeout, IntPtr pfnPktCallback, IntPtr pvUser);
        #endregion
        #region  Property
        private uint PacketLength
        {
            get
            {
                return packetLength;
            }

            set
            {
                packetLength = value;
            }
        }
        private IntPtr PvUser
        {
            get
            {
                return pvUser;
            }

            set
            {
                pvUser = value;
            }
        }

        /// <summary>
        /// This is the channel value handed to every toolkit call; the Channel constant is a
        /// separate member.
        /// </summary>
        uint Chanel { get; set; }

        #endregion

       /// <param name="mailBoxSize">that is packageLenth</param>
        public RCX(IDeviceMailboxSocket deviceMailboxSocket, IntPtr pvUser, uint chanel = 0, uint mailBoxSize = MaxPacketLength)
        {
            this.deviceMailboxSocket = deviceMailboxSocket;
            PvUser = pvUser;
            Chanel = chanel;
            // mailBoxSize is clamped from above only: 2048 becomes 1596 and 512 stays 512. A value
            // of 0 is kept as is.
            if (mailBoxSize > MaxPacketLength)
            {
                PacketLength = MaxPacketLength;
            }
            else
            {
                PacketLength = mailBoxSize;
            }
        }
        // 委托函数用来传送数据包
        private int TransferPacket(IntPtr pChannel,[MarshalAs(UnmanagedType.LPArray, SizeConst = MaxPacketLength)] byte[] sendPkt, IntPtr pRecPkt, uint recBufferSize, uint timeout, IntPtr pfnPktCallback,IntPtr pUser)
        {
            // The native toolkit calls this for every packet exchange. The whole send array goes
            // out through the socket, and at most recBufferSize bytes of the reply are written to
            // the native buffer pRecPkt. ODM_EOK is returned whatever the reply length.
            Array sendData = sendPkt;
            Array rcvData;

            deviceMailboxSocket.TransferPacket(ref sendData, out rcvData, timeout);
            // Example: a 100-byte reply with a 64-byte buffer copies 64 bytes and the other 36 are
            // dropped; a 40-byte reply copies all 40.
            int copyLength = (int)Math.Min((uint)rcvData.Length, recBufferSize);
            byte[] leftReceiveData = new byte[copyLength];
            Buffer.BlockCopy(rcvData, 0, leftReceiveData, 0, copyLength);
            Marshal.Copy(leftReceiveData, 0, pRecPkt, leftReceiveData.Length);
            return (int)ZaldatoResult.ODM_EOK;
        }

        // 委托函数用来报告 CifXToolkit 的进度
        private void ProgressCallback(UInt32 step, UInt32 maxStep, IntPtr pUser,sbyte finished, int error)
        {
             // Step, maximum, finished flag, error and user pointer are passed to subscribers
             // unchanged.
             OnProgress(new ProgressEventArgs(step, maxStep, finished, error, pUser));
        }

        // 委托函数用来传送接收到的数据包

        private void RecvPacketCallback(byte[] recPkt, IntPtr pUser)
        {
            OnReceivePackage(new ReceivePackageEventArgs(recPkt, pUser));
        }
        #region Event Handle

        //进度事件处理函数
        protected virtual void OnProgress(ProgressEventArgs e)
        {
            ///把该事件复制到一个临时事件处理程序上（保证线程安全，因为有可能存在多个线程同时操作该事件的问题）
            ///然后再判断这个临时的事件是否为空（这样就不会存在当该类的所有事件接触了订阅时引发NullRefrenceException的问题）
            EventHandler<ProgressEventArgs> tmpEventHandle = ProgressEvent;
            if (tmpEventHandle != null)
                tmpEventHandle(this, e);
        }


        //接收数据包处理程序
        protected virtual void OnReceivePackage(ReceivePackageEventArgs e)
        {
            ///把该事件复制到一个临时事件处理程序上（保证线程安全，因为有可能存在多个线程同时操作该事件的问题）
            ///然后再判断这个临时的事件是否为空（这样就不会存在当该类的所有事件接触了订阅时引发NullRefrenceException的问题）
            EventHandler<ReceivePackageEventArgs> tmpEventHandle = ReceivePackageEvent;
            if (tmpEventHandle != null)
                tmpEventHandle(this, e);
        }

        #endregion

        #region Member Function
        // 成员函数：将设备中的文件上传为数据流返回
        public Stream UploadFile(string fileName)
        {
            // Function pointers are set up before the socket is opened. FileSize asks the device
            // for the file's size first, and -1 is treated as failure, which closes the socket and
            // returns null.
            InitializeFunctionPointer();
            if (!deviceMailboxSocket.Open())
            {
                return null;
            }

            int fileSize = CifXToolkit.FileSize(Chanel, PacketLength, transferTypeFile, fileName, transferPacketPtr, recvPacketCallbackPtr, PvUser);

            // 读取设备中查找到的文件

            if (fileSize != -1)
            {
                // The buffer is sized to the reported file size. bufferSize is passed by ref, so
                // after the call it gives the byte count that is copied out.
                file = Marshal.AllocHGlobal(fileSize);
                uint bufferSize = (uint)fileSize;
                bool result = CifXToolkit.UploadFile(Chanel, PacketLength, transferTypeFile, fileName, ref bufferSize, file, transferPacketPtr, progressCallbackPtr, recvPacketCallbackPtr, PvUser);
                byte[] leftReceiveData = null;
                if (result)
                {
                    leftReceiveData = new byte[bufferSize];
                    Marshal.Copy(file, leftReceiveData, 0, (int)bufferSize);
                }
                // The native buffer is freed and the socket closed on both the success and the
                // failure path before the result is checked.
                Marshal.FreeHGlobal(file);

                deviceMailboxSocket.Close();
                if (!result)
                    return null;
                  
                // The stream wraps the copied bytes and starts at position 0.
                return new MemoryStream(leftReceiveData);
            }
            else
            {
                deviceMailboxSocket.Close();
                return  null;
            }
        }

        /// <summary>
        /// Here the socket is opened before the function pointers are set up; both happen before
        /// the toolkit call. The result is true only if the toolkit reports success.
        /// </summary>
        public bool DownloadFile(string fileName, byte[] data)
        {
            
            if (!deviceMailboxSocket.Open())
            {
                return false;
            }
            InitializeFunctionPointer();

            // Pinning keeps data at a fixed address while native code reads it through pointer;
            // the handle is freed on both return paths.
            GCHandle pinnedArray = GCHandle.Alloc(data, GCHandleType.Pinned);
            IntPtr pointer = pinnedArray.AddrOfPinnedObject();
            UInt32 length = (uint)data.Length;


            bool result = CifXToolkit.DownloadFile(Chanel, PacketLength, transferTypeFile, fileName, length, pointer, transferPacketPtr, progressCallbackPtr, recvPacketCallbackPtr, PvUser);
            if (!result)
            {
                pinnedArray.Free();
                deviceMailboxSocket.Close();
                return false;
            }
            pinnedArray.Free();
            deviceMailboxSocket.Close();
            return true;
        }
        /// <summary>
        /// Each delegate is created only once and then reused, so native code keeps seeing the same
        /// targets; the pointers are taken again on every call.
        /// </summary>
        private void InitializeFunctionPointer()
        {
            if (transferPacket == null)
            {
                transferPacket = new PFN_TRANSFER_PACKET(TransferPacket);
            }
            transferPacketPtr = Marshal.GetFunctionPointerForDelegate(transferPacket);
            if (progressCallback == null)
            {
                progressCallback = new PFN_PROGRESS_CALLBACK(ProgressCallback);
            }
            progressCallbackPtr = Marshal.GetFunctionPointerForDelegate(progressCallback);
            if (recvPacketCallback == null)
            {
                recvPacketCallback = new  PFN_RECV_PKT_CALLBACK(RecvPacketCallback);
            }
            recvPacketCallbackPtr = Marshal.GetFunctionPointerForDelegate(recvPacketCallback);
        }

        #endregion
        #region IDispose
        public void Dispose()
        {
            // do not modify this code，Please put clean-up code into the following Dispose(bool disposing) Medium.
            Dispose(true);
            // Remove the current object from GC, prevent it from calling its own destructor again.
            GC.SuppressFinalize(this);
        }
        #endregion 
        /// <summary>
        /// Only closes the socket; the socket object itself is not disposed here, and a second call
        /// does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedRCX)
            {
                deviceMailboxSocket.Close();
                disposedRCX = true;
            }
        }

        ~RCX()
        {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(false);
        }
    }
}
