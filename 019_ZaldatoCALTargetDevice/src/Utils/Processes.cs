/*
 * Builds raw device mailbox packets and runs the device-side steps of store, restore and SD-card
 * backup. DirListPacket and BackupPacket marshal a packet header (plus, for the directory list,
 * its request data) into bytes and append an ASCII, NUL-terminated path; IniFile supplies the
 * StartUp.ini name and contents. Processes opens an ODMMailboxSocket per call, sends these packets
 * with TransferPacket and reads only the reply header's status, or wraps the socket in an RCX
 * object to download or upload files. The check and SD-card methods catch exceptions, log them
 * when a logger is given, and return false.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

using Microsoft.Practices.Composite.Logging;
using Zaldato.Net.NetX;

namespace Zaldato.CAL.TargetDevice.Utils
{
    /// <summary>
    /// DriversConfigAx contains information about drivers
    /// </summary>
    public static class DriversConfigAx
    {
        public static readonly string netXDriverCtrlID = "{5D71AE76-D534-4cdc-9DD8-607B28E3ED89}";
    }

    

    /// <summary>
    /// DirListPacket contains packet information about request of directory list
    /// </summary>
    public class DirListPacket
    {
        /// <summary>
        /// Value passed to TransferPacket when CheckSDCardAvailable sends the directory-list
        /// request.
        /// </summary>
        public static readonly uint timeout = 10000;
        /// <summary>
        /// Command code placed in ulCmd of the request header.
        /// </summary>
        public static readonly uint RCX_DIR_LIST_REQ_CMD = 0x1E70;
        public static readonly uint RCX_DIR_LIST_CNF_CMD = 0x1E71;
        public static readonly uint STATE_DIR_NOT_FOUND = 0x60DB; // 24795
        public static readonly uint STATE_DIR_EMPTY = 0x6194;     // 24980
        public static readonly uint RCX_SYSTEM_CHANNEL = 0xFFFFFFFF;

        /// <summary>
        /// The escaped string is eight characters (SDMMC:, a backslash and a terminating NUL), so
        /// usDirNameLength is 8 and GetPacketBytes appends 8 ASCII bytes after the structure. The
        /// constructor reads this static field, so changing it changes later packets.
        /// </summary>
        public static string dirName = "SDMMC:\\\0";

        private RCX_DIR_LIST_REQ tDirListReq;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DirListPacket()
        {
            tDirListReq = new RCX_DIR_LIST_REQ();

            // Header fields other than length, id and command stay zero; ulId is 1 here and 2 in
            // BackupPacket.
            tDirListReq.tHeader.ulDest = 0x00000000;
            tDirListReq.tHeader.ulSrc = 0x00000000;
            tDirListReq.tHeader.ulSrcId = 0x00000000;
            // The length counts the request data structure and the name after it, not the header:
            // Marshal.SizeOf(tData) plus 8.
            tDirListReq.tHeader.ulLen = (uint)(Marshal.SizeOf(tDirListReq.tData) + dirName.Length);
            tDirListReq.tHeader.ulId = 1;
            tDirListReq.tHeader.ulSta = 0x00000000;
            tDirListReq.tHeader.ulCmd = RCX_DIR_LIST_REQ_CMD;
            tDirListReq.tHeader.ulExt = 0x00000000;
            tDirListReq.tHeader.ulRout = 0x00000000;
            tDirListReq.tData.ulChannelNo = RCX_SYSTEM_CHANNEL;
            tDirListReq.tData.usDirNameLength = (ushort)dirName.Length;
        }

        /// <summary>
        /// The request structure is marshalled into a temporary unmanaged block of Marshal.SizeOf
        /// bytes and copied back into a managed array, so the bytes follow the structure's
        /// marshalling layout.
        /// </summary>
        private byte[] GetPacketStructBytes()
        {
            int nDataSize = Marshal.SizeOf(tDirListReq);

            byte[] Buffer = new byte[nDataSize];

            IntPtr pTemp = Marshal.AllocHGlobal(nDataSize);

            Marshal.StructureToPtr(tDirListReq, pTemp, true);
            Marshal.Copy(pTemp, Buffer, 0, nDataSize);
            Marshal.FreeHGlobal(pTemp);

            return Buffer;
        }

        /// <summary>
        /// The buffer size uses the name's character count, which equals its byte count because
        /// ASCII encodes one byte per character.
        /// </summary>
        public byte[] GetPacketBytes()
        {
            byte[] temp = GetPacketStructBytes();

            byte[] Buffer = new byte[temp.Length + dirName.Length];
            temp.CopyTo(Buffer, 0);

            ASCIIEncoding ascii = new ASCIIEncoding();
            ascii.GetBytes(dirName).CopyTo(Buffer, temp.Length);

            return Buffer;
        }
    }

    /// <summary>
    /// BackupPacket contains packet information about backup request.
    /// </summary>
    public class BackupPacket
    {
        /// <summary>
        /// Timeout for the backup request, thirty times the directory-list value.
        /// </summary>
        public static readonly uint timeout = 300000;
        public static readonly uint RCX_BACKUP_REQ_CMD = 0x1F50;
        /// <summary>
        /// Fifteen characters with the NUL terminator (SDMMC:, a backslash, BACKUP, a backslash,
        /// NUL); this count becomes ulLen.
        /// </summary>
        public static string backupPoint = "SDMMC:\\BACKUP\\\0";

        private TLR_PACKET_HEADER tHeader;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BackupPacket()
        {
            tHeader = new TLR_PACKET_HEADER();

            tHeader.ulDest = 0x00000000;
            tHeader.ulSrc = 0x00000000;
            tHeader.ulSrcId = 0x00000000;
            // With no data structure after the header, the length is just the path: 15.
            tHeader.ulLen = (uint)(backupPoint.Length);
            tHeader.ulId = 2;
            tHeader.ulSta = 0x00000000;
            tHeader.ulCmd = RCX_BACKUP_REQ_CMD;
            tHeader.ulExt = 0x00000000;
            tHeader.ulRout = 0x00000000;
        }

        private byte[] GetHeaderBytes()
        {
            int nDataSize = Marshal.SizeOf(tHeader);

            byte[] Buffer = new byte[nDataSize];

            IntPtr pTemp = Marshal.AllocHGlobal(nDataSize);

            Marshal.StructureToPtr(tHeader, pTemp, true);
            Marshal.Copy(pTemp, Buffer, 0, nDataSize);
            Marshal.FreeHGlobal(pTemp);

            return Buffer;
        }

        /// <summary>
        /// Header bytes followed by the 15 ASCII path bytes.
        /// </summary>
        public byte[] GetPacketBytes()
        {
            byte[] temp = GetHeaderBytes();

            byte[] Buffer = new byte[temp.Length + backupPoint.Length];
            temp.CopyTo(Buffer, 0);

            ASCIIEncoding ascii = new ASCIIEncoding();
            ascii.GetBytes(backupPoint).CopyTo(Buffer, temp.Length);

            return Buffer;
        }

    }

    /// <summary>
    /// IniFile contains a function which create binary data of initialization file
    /// </summary>
    public static class IniFile
    {
        /// <summary>
        /// NUL-terminated target name that ProcessWriteToSDCard passes to RCX.DownloadFile.
        /// </summary>
        public static string iniFileName = "SDMMC:/StartUp.ini\0";

        /// <summary>
        /// Returns the ASCII bytes of a four-line INI text with CRLF endings and no NUL terminator;
        /// RestorePoint names SDMMC:/backup, the folder that BackupPacket's request names with
        /// backslashes and upper case.
        /// </summary>
        public static byte[] GenerateIniFile()
        {
            string iniString = "[Global]\r\n" +
                            "Notify=0\r\n" +
                            "Restore=fwspecific\r\n" +
                            "RestorePoint=SDMMC:/backup\r\n";

            ASCIIEncoding ascii = new ASCIIEncoding();
            return ascii.GetBytes(iniString);
        }
    }

    /// <summary>
    /// Processes contains some methods of processing.
    /// </summary>
    public static class Processes
    {
        /// <summary>
        /// Any package received during the download flags the store as failed, as does a failed
        /// DownloadFile.
        /// </summary>
        public static bool ProcessStore(byte[] data, string deviceAssignment, EventHandler<ProgressEventArgs> progressEventHandler = null)
        {
            // Starts true, so only a failed download or a received package can clear it.
            bool ret = true;

            // Create socket
            ODMMailboxSocket socket_store = new ODMMailboxSocket("task_store", deviceAssignment, 0);
            // Create RCX object
            RCX rcx = new RCX(socket_store, IntPtr.Zero, 0, 0x0000063C);
            // Progress callbacks, if given, are attached before the download starts.
            if (progressEventHandler != null)
            {
                rcx.ProgressEvent += progressEventHandler;
            }

            using (rcx)
            {
                // Register event handler
                rcx.ReceivePackageEvent += (s, e) =>
                {
                    ret = false;
                };

                // DownloadFile is called first so it always runs, and ret is read after it, so a
                // package that arrived during the download still makes the result false.
                ret = rcx.DownloadFile(ZipHelper._packageName, data) && ret;
            }
            if (progressEventHandler != null)
            {
                rcx.ProgressEvent -= progressEventHandler;
            }

            return ret;
        }

        /// <summary>
        /// Uploads the file named by ZipHelper._packageName from the device and returns the stream
        /// UploadFile produced, which may be null; the RCX is disposed before the return.
        /// </summary>
        public static Stream ProcessRestore(string deviceAssignment, EventHandler<ProgressEventArgs> progressEventHandler = null)
        {
            // Create socket
            ODMMailboxSocket socket_restore = new ODMMailboxSocket("task_restore", deviceAssignment, 0);
            // Create RCX object
            RCX rcx_restore = new RCX(socket_restore, IntPtr.Zero, 0, 0x0000063C);

            Stream s = null;
            if (progressEventHandler != null)
            {
                rcx_restore.ProgressEvent += progressEventHandler;
            }
            using (rcx_restore)
            {
                s = rcx_restore.UploadFile(ZipHelper._packageName);
                if (s != null)
                {
                    var x = s.Length;
                }
            }
            if (progressEventHandler != null)
            {
                rcx_restore.ProgressEvent -= progressEventHandler;
            }

            return s;
        }

        /// <summary>
        /// Check and return if SD card is inserted.
        /// </summary>
        /// <param name="deviceAssignment">ip address of device</param>
        /// <returns></returns>
        public static bool CheckSDCardAvailable(string deviceAssignment, ILoggerFacade log = null)
        {
            bool ret = false;
            // Starts as a null pointer, so the FreeHGlobal in the finally block does nothing when
            // no buffer was allocated.
            IntPtr pData = new IntPtr(0);

            ODMMailboxSocket socket_CheckSdCard = new ODMMailboxSocket("check_SD_card", deviceAssignment, 0);
            try
            {
                using (socket_CheckSdCard)
                {
                    // An unopened socket shows an error box and returns false; the finally block
                    // still closes the socket and frees pData.
                    if (!socket_CheckSdCard.Open())
                    {
                        MessageBox.Show(
                            "The connection to selected device can not be established!\n" +
                            " Please check the device assignment!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        socket_CheckSdCard.Dispose();
                        return false;
                    }

                    DirListPacket package = new DirListPacket();

                    // get data
                    Array sendArray = Array.CreateInstance(typeof(byte), 0);
                    // TransferPacket sends these DirListPacket bytes and fills recArray with the
                    // reply.
                    sendArray = package.GetPacketBytes();

                    Array recArray = Array.CreateInstance(typeof(byte), 0);

                    // Send packet and get response
                    socket_CheckSdCard.TransferPacket(ref sendArray, out recArray, DirListPacket.timeout);

                    // convert array to byte[]
                    byte[] recData = new byte[recArray.Length];
                    // Buffer.BlockCopy copies raw bytes, so recArray must hold a primitive element
                    // type.
                    Buffer.BlockCopy(recArray, 0, recData, 0, recArray.Length);

                    TLR_PACKET_HEADER structure = new TLR_PACKET_HEADER();
                    // Creates a block of memory large enough for the TLR_PACKET_HEADER structure
                    int nDataSize = Marshal.SizeOf(structure);
                    // Only the header's bytes of the reply are parsed; a reply shorter than the
                    // header makes Marshal.Copy throw, and the catch turns that into false.
                    pData = Marshal.AllocHGlobal(nDataSize);
                    // Copies bytes from the receice array (managed) to an array (unmanaged)
                    Marshal.Copy(recData, 0, pData, nDataSize);
                    // Marshals data from an array (unmanaged) to a pointer
                    structure = (TLR_PACKET_HEADER)Marshal.PtrToStructure(pData, structure.GetType());

                    // check SD card
                    if (DirListPacket.STATE_DIR_EMPTY == structure.ulSta ||
                        0 == structure.ulSta)
                    {
                        // Status 0 or STATE_DIR_EMPTY counts as a card being present;
                        // STATE_DIR_NOT_FOUND and every other status leave false.
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ret = false;
                if (log != null)
                {
                    log.Log(ex.Message, Category.Exception, Priority.Medium);
                }
            }
            finally
            {
                socket_CheckSdCard.Close();
                Marshal.FreeHGlobal(pData);
            }

            return ret;
        }

        /// <summary>
        /// Check the connection status between device & device assignment
        /// </summary>
        /// <param name="deviceAssignment"></param>
        /// <returns></returns>
        public static bool CheckConnection(string deviceAssignment, ILoggerFacade log = null)
        {
            Boolean ret = false;

            // Create the send socket
            ODMMailboxSocket socket_CheckConnect = new ODMMailboxSocket("task_connect", deviceAssignment, 0);
            try
            {
                using (socket_CheckConnect)
                {
                    // Open the socket
                    if (socket_CheckConnect.Open())
                    {
                        // True only when Open succeeds; an exception from Open is logged and
                        // leaves false.
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.Log(ex.Message, Category.Exception, Priority.Medium);
                }
            }
            socket_CheckConnect.Close();

            return ret;
        }

        /// <summary>
        /// Process of writing to SD card.
        /// </summary>
        /// <param name="deviceAssignment">ip adress of device</param>
        /// <returns></returns>
        public static bool ProcessWriteToSDCard(string deviceAssignment, ILoggerFacade log = null)
        {
            bool ret = false;
            IntPtr pData = new IntPtr(0);

            ODMMailboxSocket mailboxSocket_WriteToSd = new ODMMailboxSocket("write_to_SD_card", deviceAssignment, 0);
            try
            {
                using (mailboxSocket_WriteToSd)
                {
                    // Open socket
                    if (!mailboxSocket_WriteToSd.Open())
                    {
                        MessageBox.Show(
                            "The connection to selected device can not be established!\n" +
                            " Please check the device assignment!", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        mailboxSocket_WriteToSd.Dispose();
                        return false;
                    }

                    // Backup request sent with the longer timeout; the status in its reply header
                    // decides whether StartUp.ini is written.
                    BackupPacket package = new BackupPacket();

                    // get data
                    Array sendArray = Array.CreateInstance(typeof(byte), 0);
                    sendArray = package.GetPacketBytes();

                    Array recArray = Array.CreateInstance(typeof(byte), 0);

                    // Send packet and get response
                    mailboxSocket_WriteToSd.TransferPacket(ref sendArray, out recArray, BackupPacket.timeout);

                    // convert array to byte[]
                    byte[] recData = new byte[recArray.Length];
                    Buffer.BlockCopy(recArray, 0, recData, 0, recArray.Length);

                    TLR_PACKET_HEADER structure = new TLR_PACKET_HEADER();
                    // Creates a block of memory large enough for the TLR_PACKET_HEADER structure
                    int nDataSize = Marshal.SizeOf(structure);
                    pData = Marshal.AllocHGlobal(nDataSize);
                    // Copies bytes from the receice array (managed) to an array (unmanaged)
                    Marshal.Copy(recData, 0, pData, nDataSize);
                    // Marshals data from an array (unmanaged) to a pointer
                    structure = (TLR_PACKET_HEADER)Marshal.PtrToStructure(pData, structure.GetType());

                    // Close socket
                    mailboxSocket_WriteToSd.Close();

                    // Only a successful backup is followed by writing StartUp.ini; the download
                    // result, and any package received during it, decide the return value.
                    if (0 == structure.ulSta)
                    {
                        ret = true;

                        // create RCX object
                        using (RCX rcx = new RCX(mailboxSocket_WriteToSd, IntPtr.Zero, 0, 0x0000063C))
                        {
                            // Register event handler
                            rcx.ReceivePackageEvent += (s, e) =>
                            {
                                ret = false;
                            };

                            // As in ProcessStore, DownloadFile runs before ret is read, so
                            // packages received during the download count.
                            ret = rcx.DownloadFile(IniFile.iniFileName, IniFile.GenerateIniFile()) && ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.Log(ex.Message, Category.Exception, Priority.High);
                }

                // Any exception, including one from a short reply, yields false; it is logged at
                // high priority when a logger is given.
                ret = false;
            }
            finally
            {
                // free memory of marshal data
                Marshal.FreeHGlobal(pData);
                mailboxSocket_WriteToSd.Close();
            }

            return ret;
        }
    }
}
