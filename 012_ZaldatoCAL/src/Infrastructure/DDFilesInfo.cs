/*
 * Locates and fills the device-description folder for one fieldbus protocol string given at
 * construction. GetCLSID maps the protocol to a COM class id, preferring the id registered for its
 * ProgID. GetDDFolderPath uses that id to read a DDPath value from the local-machine registry, and
 * GetDDFolderName maps the protocol to a subfolder name. ImportDDFiles combines both to copy files
 * from the matching subfolder of a source root into the registered folder and optionally remove
 * the source. Protocol matching is exact and case-sensitive, and GetCLSID and GetDDFolderName
 * return empty strings for an unknown protocol.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Practices.Composite.Logging;
using Microsoft.Win32;

namespace Zaldato.CAL.Infrastructure
{
   public class DDFilesInfo
   {
      /// <summary>
      /// Selects the branch in every switch below; never changed after construction.
      /// </summary>
      private readonly string fdtProtocol;
      /// <summary>
      /// May be null; each log call checks for that first.
      /// </summary>
      private readonly ILoggerFacade logger;

      public DDFilesInfo(string fdtProtocol, ILoggerFacade logger)
      {
         this.fdtProtocol = fdtProtocol;
         this.logger = logger;
      }


      #region Windows interop

      /// <summary>
      /// Returns an HRESULT, 0 on success, and fills pclsid with the class id registered for the
      /// ProgID.
      /// </summary>
      [DllImport("ole32.dll")]
      private static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string lpszProgID, out Guid pclsid);

      #endregion

      public string GetCLSID()
      {
         string CLSid = string.Empty;
         string progId = string.Empty;

         // Each case sets a ProgID for the registry lookup and a hard-coded fallback id; a
         // protocol with no case leaves both empty.
         switch (this.fdtProtocol)
         {
            case "PROFIBUS":
               progId = "GSDDTM.DTMDev.1";
               CLSid = "{C3711D78-FA6D-4A13-9324-21E405613328}";
               break;
            case "AS-i":
               progId = "Zaldato.AS-iSlaveDTM.1";
               CLSid = "{4F08A58B-51FD-4d1b-B1DF-053E32101E60}";
               break;
            case "CANopen":
               progId = "Zaldato.COGenSlaveDTM.1";
               CLSid = "{B0E64518-8D5E-4556-AA8D-83EBCB1C56FF}";
               break;
            case "DeviceNet":
               progId = "ZaldatoDnGenSlave.DNGenSlaveDTM.1";
               CLSid = "{71B6DD94-CE20-4A23-A932-9E210A021001}";
               break;
            case "EtherCAT":
               progId = "Zaldato.ECATGenSlaveDTM.1";
               CLSid = "{C2AA6D28-6DB3-40a6-8636-02F33F83A5C0}";
               break;
            case "EtherNet/IP":
               // With an empty ProgID the lookup below is skipped, so this protocol always returns
               // its hard-coded id.
               progId = "";
               CLSid = "{85BC38CF-8329-427E-B598-AFCB1CA520BD}";
               break;
            case "PROFINET IO":
               progId = "Zaldato.PNIOGenDevDTM2.1";
               CLSid = "{250407BC-0002-4e15-A937-CA9C3973233D}";
               break;
            case "SERCOS III":
               progId = "Zaldato.SIIIGenSlaveDTM.1";
               CLSid = "{58FB9458-5C92-4EF2-8885-D125B1149030}";
               break;
         }

         Guid clsid;
         // The registered id replaces the fallback only when the ProgID is non-empty and the
         // lookup returns 0; any failure keeps the hard-coded string.
         if (progId.Length > 0 && CLSIDFromProgID(progId, out clsid) == 0)
         {
            // Format "B" gives lowercase hex in braces, matching the fallback form apart from
            // letter case; registry key names ignore case, so GetDDFolderPath finds the same key
            // either way.
            CLSid = clsid.ToString("B");
         }

         return CLSid;
      }

      public string GetDDFolderName()
      {
         var ddFolderName = string.Empty;

         // Several protocols share the EDS folder name.
         switch (this.fdtProtocol)
         {
            case "PROFIBUS":
               ddFolderName = "GSD";
               break;
            case "AS-i":
               ddFolderName = "EDS";
               break;
            case "CANopen":
               ddFolderName = "EDS";
               break;
            case "DeviceNet":
               ddFolderName = "EDS";
               break;
            case "EtherCAT":
               ddFolderName = "DDF";
               break;
            case "EtherNet/IP":
               ddFolderName = "EDS";
               break;
            case "PROFINET IO":
               ddFolderName = "GSDML";
               break;
            case "SERCOS III":
               ddFolderName = "SDDML";
               break;
         }
         return ddFolderName;
      }

      public string GetDDFolderPath()
      {
         var ddFolderPath = string.Empty;

         // RegistryView.Default reads the view matching the process bitness, so a 32-bit process
         // sees the redirected 32-bit hive.
         RegistryKey localMachineRegistry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
         var registryPath = string.Format(@"SOFTWARE\Zaldato GmbH\GenericSlaveDTM\{0}", GetCLSID());
         using (RegistryKey key = localMachineRegistry.OpenSubKey(registryPath, false))
         {
            // A missing key or missing DDPath value leaves the result empty instead of throwing.
            if (key != null && key.GetValue("DDPath") != null)
            {
               ddFolderPath = key.GetValue("DDPath").ToString();
            }
         }

         return ddFolderPath;
      }

      /// <summary>
      /// Returns the number of files copied: 0 when the source root, the protocol subfolder or the
      /// registered target folder does not exist, including when DDPath is empty.
      /// </summary>
      public int ImportDDFiles(string sourceRootPath, bool deleteSource = true)
      {
         var successCopyFiles = 0;

         if (Directory.Exists(sourceRootPath))
         {
            var ddFolderPath = GetDDFolderPath();
            var ddFolderName = GetDDFolderName();
            // For an unknown protocol the folder name is empty, and Path.Combine then returns
            // sourceRootPath itself.
            var sourcePathChosedDDType = Path.Combine(sourceRootPath, ddFolderName);
            if (Directory.Exists(sourcePathChosedDDType) && Directory.Exists(ddFolderPath))
            {
               // Lists only files directly in the subfolder; nested folders are not copied.
               var filesList = Directory.GetFiles(sourcePathChosedDDType);
               foreach (var file in filesList)
               {
                  try
                  {
                     // Each copy keeps the file name and overwrites a target file of the same
                     // name.
                     var actualFileName = Path.GetFileName(file);
                     // copy the actual dd files 
                     File.Copy(file, Path.Combine(ddFolderPath, actualFileName), true);
                     // Incremented only after File.Copy returns, so the count matches files
                     // actually written.
                     successCopyFiles++;
                  }
                  catch (Exception e)
                  {
                     // write a log entry,if file copy has failed
                     if (this.logger != null)
                     {
                        // A failed copy is logged and the loop moves on to the next file.
                        this.logger.Log(e.Message, Category.Exception, Priority.High);
                     }

                  }
               }


               // The whole protocol subfolder is deleted only when every copy succeeded, so files
               // that failed to copy stay in the source.
               if (deleteSource && successCopyFiles == filesList.Length)
               {
                  try
                  {
                     // Example: an empty subfolder gives 0 files and 0 copies, the counts match,
                     // and the subfolder is deleted recursively.
                     Directory.Delete(sourcePathChosedDDType, true);
                  }
                  catch (Exception e)
                  {
                     if (this.logger != null)
                     {
                        // A failed delete is only logged; the returned count is unaffected.
                        this.logger.Log(e.Message, Category.Exception, Priority.High);
                     }
                  }
               }
            }
         }


         return successCopyFiles;
      }

   }
}
