using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Packaging;
using System.Windows;

namespace Zaldato.CAL.TargetDevice.Utils
{
    /// <summary>
    /// Contains static methods for packing and unpacking according platform.config.xml file.
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// Represents the name of a package.
        /// </summary>
        public static readonly string _packageName = "Config.zip";

        /// <summary>
        /// This content type will be assigned to all parts within the package.
        /// </summary>
        public const string PackageRelationshipType =
            @"http://schemas.microsoft.com/opc/2006/sample/document";

        /// <summary>
        /// Pack solution.
        /// </summary>
        /// <param name="solutionFullPath">Specified root directory path.</param>
        /// <param name="packageName">Target .zip file.</param>
        /// <param name="fWithRootFolder">Indicates, whether package' content is branched from the root folder.</param>
        /// <returns>Package creation result.</returns>
        /// <remarks>Should include the subdirectories of the packed folder.</remarks>
        public static bool CreateSolutionPackage(string solutionFullPath, string packageName, bool fWithRootFolder = false)
        {
            bool fResult = true;

            // The path is split on the platform separator and the second-to-last segment is taken
            // as the solution folder name, so the path needs at least one directory above the
            // file; for "C:\Work\Sol\Sol.psftsln" this yields "Sol".
            string[] nameArray = solutionFullPath.Split(Path.DirectorySeparatorChar);
            int count = nameArray.Length;
            string solutionDirName = string.Format("{0}", nameArray[count - 2]);
            string pathWithoutSolFolderName = Path.GetDirectoryName(solutionFullPath);

            // pathWithoutSolFolderName is the solution folder itself: the entry paths start right
            // after it, or, with the root folder kept, the folder name length earlier, so that they
            // begin with the folder name.
            int startDirNameLen = fWithRootFolder ? solutionDirName.Length : 0;
            
            // FileMode.Create overwrites an existing package file of the same name rather than
            // appending parts to it.
            Package rootPackage = Package.Open(packageName, FileMode.Create);
            try
            {
                // The entry name is the tail of the full path that starts at the computed offset,
                // and it is then turned into a relative part URI.
                string localSolFilePath = solutionFullPath.Substring(pathWithoutSolFolderName.Length - startDirNameLen);
                fResult &= ZipHelper.CreateFilePackagePartByPath(solutionFullPath, localSolFilePath, rootPackage) != null;

                // The files of the subfolders are packed at every depth; the solution folder's own
                // files apart from the solution file are not added here.
                string[] dirsInProjectFolder = Directory.GetDirectories(Path.GetDirectoryName(solutionFullPath));

                foreach (string dirPath in dirsInProjectFolder)
                {
                    string[] files = Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories);
                    foreach (string filePath in files)
                    {
                        localSolFilePath = filePath.Substring(pathWithoutSolFolderName.Length - startDirNameLen);
                        fResult &= ZipHelper.CreateFilePackagePartByPath(filePath, localSolFilePath, rootPackage) != null;
                    }
                }
            }
            finally
            {
                // Closing the package flushes the parts and relationships to disk, so this must
                // run even when adding a part throws.
                if (rootPackage != null)
                {
                    rootPackage.Close();
                }
            }

            return fResult;
        }

        /// <summary>
        /// Creates the memory stream, which contains the created zip content of the at the specified paths located files, optionally including the local folder as root folder.
        /// </summary>
        /// <param name="rootFile">Full pathname including filename of a .psftsln file, which represents the root file.</param>
        /// <param name="filesToPack">List of files to pack, which are not in the main solution folder.</param>
        /// <param name="filesSpecialFolder">Name of an additional target folder, if two files with same filename are addressed to the solution target folder.</param>
        /// <param name="fWithRootFolder">Indicates, whether the package' content is branched from the solution root folder.</param>
        /// <returns>Memory stream, which represents the created zip content.</returns>
        public static MemoryStream CreateZipStream(string rootFile, string[] filesToPack, string filesSpecialFolder = ("Temp"), bool fWithRootFolder = false)
        {
            // the .psftsln file name
            string solutionFilename = Path.GetFileNameWithoutExtension(rootFile);

            string solutionFolder = Path.GetDirectoryName(rootFile);

            List<string> filesList = new List<string>(filesToPack);
            // The root file goes first, so it is packed before the additional files.
            filesList.Insert(0, rootFile);

            MemoryStream stream = new MemoryStream();
            // The using block disposes the memory stream as well as the package, so the caller
            // gets back a closed stream; only members such as ToArray remain usable on it.
            using (stream)
            using (Package rootPackage = Package.Open(stream, FileMode.Create))
            {
                foreach (string filePath in filesList)
                {
                    // Paths that do not exist are skipped without any notice.
                    if (File.Exists(filePath))
                    {
                        string localFilePath = string.Empty;
                        // With the root folder kept, every entry is placed under a folder named
                        // after the solution file, not after its directory.
                        if (fWithRootFolder)
                        {
                            localFilePath = Path.Combine(Path.DirectorySeparatorChar.ToString(), solutionFilename);
                        }

                        // This is a plain substring test, so a file in a sibling folder whose path
                        // contains the solution folder path as a prefix is also mapped relative to
                        // it.
                        if (filePath.Contains(solutionFolder))
                        {
                            localFilePath = filePath.Replace(solutionFolder, localFilePath);
                        }
                        else if (filePath.Contains(filesSpecialFolder))
                        {
                            localFilePath = Path.Combine(localFilePath, filesSpecialFolder, Path.GetFileName(filePath));
                        }
                        else
                        {
                            localFilePath = Path.Combine(localFilePath, Path.GetFileName(filePath));
                        }

                        CreateFilePackagePartByPath(filePath, localFilePath, rootPackage);
                    }
                }
            }

            return stream;
        }

        private static void CopyStream(Stream source, Stream target)
        {
            const int bufSize = 0x1000;
            byte[] buf = new byte[bufSize];
            int bytesRead = 0;
            // Copies in 4 KB chunks until Read returns 0; neither stream is rewound or flushed
            // here.
            while ((bytesRead = source.Read(buf, 0, bufSize)) > 0)
                target.Write(buf, 0, bytesRead);
        }


        /// <summary>
        /// Creates a package part for packing.
        /// </summary>
        /// <param name="fileFullPath">Full file name with path of the file to be stored as a file part in the container.</param>
        /// <param name="fileRelPath">Relative path of the target directory.</param>
        /// <param name="rootPackage">Package object, represents the result package.</param>
        /// <returns>Package part object.</returns>
        /// <remarks>Represents a part in the package.</remarks>
        public static PackagePart CreateFilePackagePartByPath(string fileFullPath, string fileRelPath, Package rootPackage)
        {
            PackagePart part = null;
            try
            {
                // CreatePartUri requires a relative URI; an entry name that is not a valid part
                // name throws, and the catch below turns it into a null result.
                Uri partUriDocument = PackUriHelper.CreatePartUri(new Uri(fileRelPath, UriKind.Relative));
                // Creating a part with a URI that already exists throws as well, so a duplicate
                // name drops the later file and returns null.
                part = rootPackage.CreatePart(partUriDocument, "text/plain");

                using (FileStream fileStream = new FileStream(fileFullPath, FileMode.Open, FileAccess.Read))
                {
                    CopyStream(fileStream, part.GetStream());
                }
                // Extraction finds parts only through this relationship type, so a part without it
                // is stored but never extracted.
                rootPackage.CreateRelationship(
                part.Uri,
                TargetMode.Internal,
                PackageRelationshipType);
            }
            catch (Exception)
            {
                part = null;
            }
            // Returns null when the part, its copy or its relationship failed.
            return part;
        }

        /// <summary>
        /// Creates a package part for packing.
        /// </summary>
        /// <param name="fileStream">Stream, which contains the file to be stored as a file part in the container.</param>
        /// <param name="fileRelPath">Relative path of the target directory.</param>
        /// <param name="rootPackage">Package object, represents the result package.</param>
        /// <returns>Package part object.</returns>
        /// <remarks>Represents a part in the package.</remarks>
        public static PackagePart CreateFilePackagePartByStream(Stream fileStream, string fileRelPath, Package rootPackage)
        {
            PackagePart part = null;
            // Null input returns null instead of throwing.
            if (fileStream == null || rootPackage == null)
            {
                return part;
            }

            Uri partUriDocument = PackUriHelper.CreatePartUri(new Uri(fileRelPath, UriKind.Relative));
            part = rootPackage.CreatePart(partUriDocument, "text/plain");

            // The stream is read from its current position, so the caller must rewind it first.
            CopyStream(fileStream, part.GetStream());

            rootPackage.CreateRelationship(
            part.Uri,
            TargetMode.Internal,
            PackageRelationshipType);

            return part;
        }

        /// <summary>
        /// Extracts a solution from a file.
        /// </summary>
        /// <param name="zipFullPath">Path of file to extract.</param>
        /// <param name="targetDirectory">Target directory path.</param>
        /// <returns>Full path of the solution.</returns>
        /// <remarks>Proceeds the complete extraction.</remarks>
        public static string ExtractSolutionPackage(string zipFullPath, string targetDirectory)
        {
            string permanentFullFilePath = string.Empty;
            bool fExtractRequired = true;
            if (zipFullPath.Length > 0)
            {
                // Package.Open throws on a missing or invalid file rather than returning null, so
                // the null branch below is only a fallback.
                using (Package container = Package.Open(zipFullPath, FileMode.Open, FileAccess.Read))
                {
                    if (container == null)
                    {
                        MessageBox.Show("An error occured while extracting of '" + Path.GetFileName(zipFullPath) + "'",
                                                         "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return string.Empty;
                    }
                    List<Uri> fileUriList = new List<Uri>();
                    foreach (PackageRelationship relationship in container.GetRelationshipsByType(PackageRelationshipType))
                    {
                        fileUriList.Add(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri));
                    }

                    foreach (Uri partUri in fileUriList)
                    {
                        // The part URI escapes a name with spaces or other such characters; the
                        // check uses the file's own name.
                        string localFilePath = Path.Combine(targetDirectory, Uri.UnescapeDataString(partUri.ToString()).TrimStart('/'));

                        if (File.Exists(localFilePath))
                        {
                            MessageBoxResult result = MessageBox.Show("Destination folder already contains a Solution!\nWould you like to replace the existing Solution?",
                                                                                                        "Confirm Solution Replacement", MessageBoxButton.YesNo, MessageBoxImage.Question);
                            // The first existing file decides for the whole package: Yes extracts
                            // everything and overwrites, No extracts nothing.
                            if (result == MessageBoxResult.Yes)
                            {
                                break;
                            }
                            else
                            {
                                fExtractRequired = false;
                                break;
                            }
                        }
                    }

                    if (fExtractRequired)
                    {
                        foreach (Uri partUri in fileUriList)
                        {
                            PackagePart part = container.GetPart(partUri);
                            // Parts that fail to extract are skipped silently; only the solution
                            // file path is reported back.
                            if (ExtractPart(part, targetDirectory))
                            {
                                // If several .psftsln parts are present, the last one extracted
                                // wins.
                                if (partUri.ToString().Contains(".psftsln"))
                                {
                                    permanentFullFilePath = Path.Combine(targetDirectory, Uri.UnescapeDataString(partUri.ToString()).TrimStart('/'));
                                }
                            }
                        }
                    }
                }
            }
            return permanentFullFilePath;
        }

        /// <summary>
        /// Extracts a solution from a byte array.
        /// </summary>
        /// <param name="zipData">Byte array to extract.</param>
        /// <param name="targetDirectory">Target directory path.</param>
        /// <returns>Full path of the solution.</returns>
        /// <remarks>Proceeds the complete extraction.</remarks>
        public static string ExtractSolutionPackageFromByteArray(byte[] zipData, string targetDirectory)
        {
            string permanentFullFilePath = string.Empty;
            // A null array throws here; only an empty array gets the dialog.
            if (zipData.Length == 0)
            {
                MessageBox.Show("An error occured while extracting:\nthe data to extract is empty!",
                                                 "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return string.Empty;
            }
            using (Stream stream = new MemoryStream(zipData))
            {
                permanentFullFilePath = ExtractSolutionPackageFromStream(stream, targetDirectory);
            }
            return permanentFullFilePath;
        }

        /// <summary>
        /// Determines if a directory contains a solution.
        /// </summary>
        /// <param name="zipStream">Zip data.</param>
        /// <param name="targetDirectory">Target directory.</param>
        /// <returns>Determination result.</returns>
        public static bool DirectoryHasSolutionFiles(Stream zipStream, string targetDirectory)
        {
            bool fResult = false;

            // Package.Open throws on invalid data instead of returning false.
            using (Package container = Package.Open(zipStream, FileMode.Open))
            {
                if (container != null)
                {
                    List<Uri> fileUriList = new List<Uri>();
                    foreach (PackageRelationship relationship in container.GetRelationshipsByType(PackageRelationshipType))
                    {
                        fileUriList.Add(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri));
                    }

                    foreach (Uri partUri in fileUriList)
                    {
                        string localFilePath = Path.Combine(targetDirectory, Uri.UnescapeDataString(partUri.ToString()).TrimStart('/'));

                        if (File.Exists(localFilePath))
                        {
                            fResult = true;
                            break;
                        }
                    }
                }
            }
            return fResult;
        }
        
        /// <summary>
        /// Returns false for unreadable data. Opening in FileMode.Open may need a writable stream,
        /// and the package is disposed afterwards, so the caller must rewind the stream before
        /// reusing it.
        /// </summary>
        public static bool CheckPackageStream(Stream zipStream)
        {
            bool fResult = true;
            
            try
            {
                using (Package container = Package.Open(zipStream, FileMode.Open))
                {
                    if (container == null)
                    {
                        fResult = false;
                    }
                }
            }
            catch (Exception)
            {
                fResult = false;
            }
            return fResult;
            
        }

        /// <summary>
        /// Extracts a solution from a stream.
        /// </summary>
        /// <param name="zipStream">Stream to extract.</param>
        /// <param name="targetDirectory">Target directory path.</param>
        /// <returns>Full path of the solution.</returns>
        /// <remarks>Proceeds the complete extraction.</remarks>
        public static string ExtractSolutionPackageFromStream(Stream zipStream, string targetDirectory)
        {
            bool fExtractRequired = true;
            string permanentFullFilePath = string.Empty;
            // Unlike the file-based variant, this overwrites existing files without asking;
            // callers use DirectoryHasSolutionFiles to ask first.
            using (Package container = Package.Open(zipStream, FileMode.Open))
            {
                if (container == null)
                {
                    MessageBox.Show("The packed data can not be extracted!",
                                                     "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return string.Empty;
                }

                List<Uri> fileUriList = new List<Uri>();
                foreach (PackageRelationship relationship in container.GetRelationshipsByType(PackageRelationshipType))
                {
                    fileUriList.Add(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri));
                }

                if (fExtractRequired)
                {
                    foreach (Uri partUri in fileUriList)
                    {
                        PackagePart part = container.GetPart(partUri);
                        if (ExtractPart(part, targetDirectory))
                        {
                            if (partUri.ToString().Contains(".psftsln"))
                            {
                                permanentFullFilePath = Path.Combine(targetDirectory, Uri.UnescapeDataString(partUri.ToString()).TrimStart('/'));
                            }
                        }
                    }
                }
            }

            return permanentFullFilePath;
        }

        /// <summary>
        /// Extracts part from package part.
        /// </summary>
        /// <param name="packagePart">Package part object.</param>
        /// <param name="targetDirectory">Target directory.</param>
        /// <returns>Extraction result.</returns>
        private static bool ExtractPart(PackagePart packagePart, string targetDirectory)
        {
            if (packagePart == null)
            {
                return false;
            }
            bool fExtractionSuccessful = true;
            // The part URI always begins with "/", so it is appended to the target directory
            // directly; the directory must be an absolute path for the absolute Uri below.
            string localFilePath = targetDirectory + packagePart.Uri.ToString();
            Uri resultFile = new Uri(localFilePath, UriKind.Absolute);

            try
            {
                // Refuses any part whose resolved path leaves the target directory, for example
                // through ".." segments.
                if (!IsInsideDirectory(resultFile.LocalPath, targetDirectory))
                {
                    return false;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(resultFile.LocalPath));
                using (FileStream fileStream = new FileStream(resultFile.LocalPath, FileMode.Create))
                {
                    CopyStream(packagePart.GetStream(), fileStream);
                }
            }
            catch (Exception)
            {
                fExtractionSuccessful = false;
            }
            return fExtractionSuccessful;
        }

        private static bool IsInsideDirectory(string filePath, string directory)
        {
            // A trailing separator is added so that a sibling such as "C:\Target2" does not match
            // the base "C:\Target".
            string basePath = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                              + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public static Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is not disposed, because disposing it would also close the returned
            // stream. It uses UTF-8 without a BOM.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
