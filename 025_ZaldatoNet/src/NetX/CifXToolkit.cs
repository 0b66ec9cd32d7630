using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zaldato.Net.NetX
{
    /// <summary>
    /// Thin wrappers over the cifXToolkit.dll entry points. Every call passes PChannelConst
    /// (IntPtr.Zero) as the channel handle, so only the channel number picks the channel. File
    /// names are marshaled as single-byte ANSI strings.
    /// </summary>
    public static class CifXToolkit
    {
        // Create a constant for the default value.
        static readonly IntPtr PChannelConst = IntPtr.Zero;

        /// <summary>
        /// Uploads the file data from the card to the host
        /// </summary>
        /// <param name="channel">channel number (most cases: 0 because card has only one channel)</param>
        /// <param name="mailBoxSize">usual mailbox size is 1444 or 4548 (Netx50/Netx100/Netx500). For no mailbox use 0.</param>
        /// <param name="fileName">file name which should be transferred</param>
        /// <param name="dataBufferLen">[in] Size of the memory (in byte) allocated at *pabFileData</param>
        /// <param name="pData">file data buffer: host has to allocate enough memory to hold the whole file</param>
        /// <returns>True if file transfer has been successful, false if an error occurs --> check return code for details</returns>
        [DllImport("cifXToolkit.dll", EntryPoint = "DEV_UploadFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 DEV_UploadFile(IntPtr pChannel, UInt32 channel, UInt32 mailboxSize, UInt32 transferType, [In, MarshalAs(UnmanagedType.LPStr)] String fileName, ref UInt32 pDataBufferLen, IntPtr pData, IntPtr pfnTransferPacket, IntPtr pfnCallback, IntPtr pfnRecvPktCallback, IntPtr pUser);

        /// <summary>
        /// Reads the size of the file which is located on the card
        /// </summary>
        /// <param name="channel">channel number (most cases: 0 because card has only one channel)</param>
        /// <param name="mailBoxSize">usual mailbox size is 1444 or 4548 (Netx50/Netx100/Netx500). For no mailbox use 0.</param>
        /// <param name="fileName">file name which should be transferred</param>
        /// <returns>Size of the file if success, otherwise -1</returns>
        [DllImport("cifXToolkit.dll", EntryPoint = "DEV_ReadFileSize", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 DEV_ReadFileSize(IntPtr pChannel, UInt32 channel, UInt32 mailboxSize, UInt32 transferType, [In, MarshalAs(UnmanagedType.LPStr)] String fileName, IntPtr pfnTransferPacket, IntPtr pfnRecvPktCallback, IntPtr pUser);


        /// <summary>
        /// Downloads a file to the card
        /// </summary>
        /// <param name="channel">channel number (most cases: 0 because card has only one channel)</param>
        /// <param name="mailBoxSize">usual mailbox size is 1444 or 4548 (Netx50/Netx100/Netx500). For no mailbox use 0.</param>
        /// <param name="fileName">file name which should be transferred</param>
        /// <param name="fileLength">File length in bytes</param>
        /// <param name="pData">Pointer to the file to be downloaded</param>
        /// <returns>True if file transfer has been successful, false if an error occurs --> check return code for details</returns>
        [DllImport("cifXToolkit.dll", EntryPoint = "DEV_DownloadFile", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 DEV_DownloadFile(IntPtr pChannel, UInt32 channel, UInt32 mailboxSize, UInt32 transferType, [In, MarshalAs(UnmanagedType.LPStr)] String fileName, UInt32 fileLength, IntPtr pData, IntPtr pfnTransferPacket, IntPtr pfnCallback, IntPtr pfnRecvPktCallback, IntPtr pUser);

        /// <summary>
        /// Uploads the file data from the card to the host
        /// </summary>
        /// <param name="channel">channel number (most cases: 0 because card has only one channel)</param>
        /// <param name="mailBoxSize">usual mailbox size is 1444 or 4548 (Netx50/Netx100/Netx500). For no mailbox use 0.</param>
        /// <param name="fileName">file name which should be transferred</param>
        /// <param name="dataBufferLen">[in] Size of the memory (in byte) allocated at *pabFileData</param>
        /// <param name="pData">file data buffer: host has to allocate enough memory to hold the whole file</param>
        /// <returns>True if file transfer has been successful, false if an error occurs --> check return code for details</returns>
        public static bool UploadFile
            (uint channel, uint mailBoxSize, uint transferType, string fileName, ref uint dataBufferLen, IntPtr pData, IntPtr pfnTransferPacket, IntPtr pfnCallback, IntPtr pfnRecvPktCallback, IntPtr pUser)
        {
            // Any exception is turned into false, including a missing DLL or entry point. The
            // native error code is not returned, so the caller only sees success or failure.
            try
            {
                // Call the function
                int retVal = CifXToolkit.DEV_UploadFile(
                    CifXToolkit.PChannelConst,
                    channel,
                    mailBoxSize,
                    transferType,
                    fileName,
                    ref dataBufferLen,
                    pData,
                    pfnTransferPacket,
                    pfnCallback,
                    pfnRecvPktCallback,
                    pUser);
                // Check the return value
                if (retVal != 0)
                {
                    // not success --> throw an exception
                    Marshal.ThrowExceptionForHR(retVal);
                }
            }
            catch (Exception)
            {
                // return the value
                return false;
            }
            // return the value
            return true;
        }

        /// <summary>
        /// Reads the size of the file which is located on the card
        /// </summary>
        /// <param name="channel">channel number (most cases: 0 because card has only one channel)</param>
        /// <param name="mailBoxSize">usual mailbox size is 1444 or 4548 (Netx50/Netx100/Netx500). For no mailbox use 0.</param>
        /// <param name="fileName">file name which should be transferred</param>
        /// <returns>Size of the file if success, otherwise -1</returns>
        public static int FileSize
            (uint channel, uint mailBoxSize, uint transferType, string fileName, IntPtr pfnTransferPacket, IntPtr pfnRecvPktCallback, IntPtr pUser)
        {
            // The native result is returned unchanged, including any negative error code from the
            // toolkit. -1 comes from here only when the call itself throws, for example when the
            // DLL or entry point cannot be loaded.
            try
            {
                // Call function
                int retVal = CifXToolkit.DEV_ReadFileSize(CifXToolkit.PChannelConst, channel, mailBoxSize,
                    transferType, fileName, pfnTransferPacket, pfnRecvPktCallback, pUser);
                // return the value
                return (retVal);
            }
            catch (Exception)
            {
                // Return the value
                return (-1);
            }
        }

        /// <summary>
        /// Downloads a file to the card
        /// </summary>
        /// <param name="channel">channel number (most cases: 0 because card has only one channel)</param>
        /// <param name="mailBoxSize">usual mailbox size is 1444 or 4548 (Netx50/Netx100/Netx500). For no mailbox use 0.</param>
        /// <param name="fileName">file name which should be transferred</param>
        /// <param name="fileSize">File length in bytes</param>
        /// <param name="pData">Pointer to the file to be downloaded</param>
        /// <returns>True if file transfer has been successful, false if an error occurs --> check return code for details</returns>
        public static bool DownloadFile
            (uint channel, uint mailBoxSize, uint transferType, string fileName, uint fileSize, IntPtr pData, IntPtr pfnTransferPacket, IntPtr pfnCallback, IntPtr pfnRecvPktCallback, IntPtr pUser)
        {
            // Same return rules as UploadFile: an exception gives false, a negative code gives
            // false through ThrowExceptionForHR, and zero or a positive code gives true. pData
            // must point to at least fileSize readable bytes for the length of the call.
            try
            {
                // Call the function
                int retVal = CifXToolkit.DEV_DownloadFile(
                    CifXToolkit.PChannelConst,
                    channel,
                    mailBoxSize,
                    transferType,
                    fileName,
                    fileSize,
                    pData,
                    pfnTransferPacket,
                    pfnCallback,
                    pfnRecvPktCallback,
                    pUser);
                // Check the return value
                if (retVal != 0)
                {
                    // not success --> throw an exception
                    Marshal.ThrowExceptionForHR(retVal);
                }
            }
            catch (Exception)
            {
                // return the value
                return false;
            }
            // return the value
            return true;
        }
    }

    /// <summary>
    /// EventArgs derived class for Events while file transfer.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor of class: Zaldato.Net.NetX.ProgressEventArgs
        /// </summary>
        /// <param name="step">Current step</param>
        /// <param name="maxStep">Maximum step</param>
        /// <param name="finished">State of the transfer process</param>
        /// <param name="error">Contains the error code while finished</param>
        /// <param name="pUser">Pointer to context datas</param>
        public ProgressEventArgs
            (uint step, uint maxStep, sbyte finished, int error, IntPtr pUser)
        {
            // assign the variables
            this.Step = step;
            this.MaxStep = maxStep;
            // Finished holds the raw status flags as a signed byte and is not converted to a bool.
            this.Finished = finished;
            this.Error = error;
            // The user pointer is only stored and handed back; this class never dereferences it.
            this.PvUser = pUser;
        }

        /// <summary>
        /// Progress reported by the ODM server (IODMCallback.OnProgress): lDone is the finished flag.
        /// </summary>
        public ProgressEventArgs(uint step, uint maxStep, string stepDescription, int error, int done)
            : this(step, maxStep, (sbyte)done, error, IntPtr.Zero)
        {
            this.StepDescription = stepDescription;
        }

        /// <summary>
        /// Description of the current step, as the ODM server gives it
        /// </summary>
        public string StepDescription { get; private set; }

        /// <summary>
        /// Current Step (property = MDK.PROGRESSCALLBACK cStep)
        /// </summary>
        public uint Step { get; private set; }

        /// <summary>
        /// Maximum Steps of the process (property = MDK.PROGRESSCALLBACK cMaxSteps)
        /// </summary>
        public uint MaxStep { get; private set; }

        /// <summary>
        /// Status of the transfer process (property = MDK.PROGRESSCALLBACK cStatusFlags)
        /// </summary>
        public sbyte Finished { get; private set; }

        /// <summary>
        /// Error code if the transfer process has been finished (property = MDK.PROGRESSCALLBACK lError)
        /// </summary>
        public int Error { get; private set; }

        /// <summary>
        /// Pointer to context data (property = MDK.PROGRESSCALLBACK pvUser)
        /// </summary>
        public IntPtr PvUser { get; private set; }
    }

    /// <summary>
    /// EventArgs derived class for Events while communication
    /// </summary>
    public class ReceivePackageEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor of class: Zaldato.Net.NetX.ReceivePackageEventArgs
        /// </summary>
        /// <param name="receivePackage">Chunk of data received from device</param>
        /// <param name="pvUser">Pointer to context datas</param>
        public ReceivePackageEventArgs(byte[] receivePackage, IntPtr pvUser)
        {
            // The array is stored by reference, not copied, so later changes to the caller's
            // buffer show through ReceivePackage.
            this.ReceivePackage = receivePackage;
            this.PvUser = pvUser;
        }

        /// <summary>
        /// Chunk of data received from device (property = MDK.RECV_PKT_CALLBACK *pbData)
        /// </summary>
        public byte[] ReceivePackage { get; private set; }

        /// <summary>
        /// Pointer to context data (property = MDK.RECV_PKT_CALLBACK pvUser)
        /// </summary>
        public IntPtr PvUser { get; private set; }
    }
}
