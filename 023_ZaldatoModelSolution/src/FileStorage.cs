/*
 * Maps a solution's storage tree onto the file system. Each FolderStorage holds lists of child
 * folders and files, built recursively from a Description.Folder. Every node finds its disk path
 * by combining its parent's URI with its name. GetFile and GetFolder return the listed entry of
 * that name or add a new one to the list without touching the disk; Create and Delete then act on
 * the disk. Folder deletion goes depth first, last entries first, with progress reported per
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldato.Interfaces;
using System.IO;

namespace Zaldato.Model.Solution
{
  using System.Diagnostics;

  using Zaldato.Model.Solution.Description;

  using File = System.IO.File;

  public class FileStorage : IFileStorage
  {
    string _name;
    /// <summary>
    /// _path is the containing folder. Every operation combines it with Name, so a rename redirects
    /// later calls but does not move the file on disk.
    /// </summary>
    Uri _path;

    internal FileStorage(Uri path, string name)
    {
      _path = path;
      _name = name;
    }
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        this._name = value;
      }
    }

    public Stream GetStream()
    {
      // Append opens or creates the file and positions the stream at its end, so writes through it
      // add to the existing content.
      return GetStream(FileMode.Append);
    }

    public Stream GetStream(FileMode mode)
    {
      return File.Open(Path.Combine(_path.LocalPath, Name), mode);
    }

    public void Create(Stream source, IProgressMonitor monitor)
    {
      // Create makes the file, or empties one that exists, before the copy.
      using (Stream target = File.Create(Path.Combine(_path.LocalPath, Name)))
      {
        CopyStream(source, target);
        target.Flush();
      }
    }

    public void Delete(IProgressMonitor monitor)
    {
      File.Delete(Path.Combine(_path.LocalPath, Name));
    }

    static void CopyStream(Stream source, Stream target)
    {
      byte[] buffer = new byte[4096];
      int count = 0;

      // The source must be seekable; the copy always starts from its beginning, whatever has been
      // read from it before.
      source.Position = 0;
      // Copies in chunks of up to 4096 bytes until Read returns 0.
      while ((count = source.Read(buffer, 0, 4096)) > 0)
      {
        target.Write(buffer, 0, count);
      }
    }
    public bool IsExists
    {
      get
      {
        return File.Exists(Path.Combine(_path.LocalPath, Name));
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
  }
  internal interface IParentPath
  {
    Uri Uri { get; }
  }
  class FolderStorage : IFolderSorage, IParentPath
  {
    string _name;
    /// <summary>
    /// Children receive this folder's URI when they are constructed, so a later rename of this
    /// folder does not change their paths.
    /// </summary>
    Uri _parent;
    List<IFileStorage> _files = new List<IFileStorage>();
    List<IFolderSorage> _foldes = new List<IFolderSorage>();

    public FolderStorage(Uri parent, string name)
    {
      _parent = parent;
      _name = name;
    }
    public FolderStorage(Uri parent, Description.Folder folder)
    {
      _parent = parent;
      _name = folder.Name;

      if (folder.Folders != null)
      {
        foreach (Description.Folder sub in folder.Folders)
        {
          _foldes.Add(new FolderStorage(this.Uri, sub));
        }
      }
      if (folder.Files != null)
      {
        foreach (Description.File file in folder.Files)
        {
          _files.Add(new FileStorage(this.Uri, file.Name));
        }
      }

    }

    
    public IFolderSorage[] Folders
    {
      get
      {
        return _foldes.ToArray();
      }
    }

    public IFileStorage[] Files
    {
      get
      {
        return _files.ToArray();
      }
    }
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        this._name = value;
      }
    }

    public void Create(IProgressMonitor monitor)
    {
      Directory.CreateDirectory(Path.Combine(_parent.LocalPath, Name));
    }

    public void Delete(IProgressMonitor monitor)
    {
      // The work total counts direct children only. Nested folders call BeginTask and Done on the
      // same monitor inside their own Delete.
      monitor.BeginTask("Delete Folders & Files:" + Name, _foldes.Count + _files.Count);
      monitor.SubTask("Delete Folders");
      while (_foldes.Count!=0)
      {
        // Takes the last entry each round and removes it only after its Delete returns, so an
        // entry whose Delete throws stays listed.
        IFolderSorage folder = Folders[_foldes.Count - 1];
        folder.Delete(monitor);
        _foldes.Remove(folder);
        monitor.Worked(1);
      }
      monitor.SubTask("Delete Files");
      while(_files.Count!=0)
      {
        IFileStorage file = _files[_files.Count-1];
        file.Delete(monitor);
        _files.Remove(file);
        monitor.Worked(1);
      }

      // Directory.Delete without recursion needs an empty directory, so it throws if the disk
      // holds entries not in these lists.
      System.IO.Directory.Delete(Uri.LocalPath);
      monitor.Done();
    }
    public IFileStorage GetFile(string name)
    {
      IFileStorage result = null;
      IFileStorage[] ExistingFiles = _files.Where(tmp => tmp.Name == name).ToArray();
      // At most one entry per name is expected. A match is reused; otherwise a new FileStorage is
      // listed, which exists on disk only after its Create.
      Trace.Assert(ExistingFiles.Length <= 1);
      if (ExistingFiles.Length == 1)
      {
        result = ExistingFiles[0];
      }
      else
      {
        result = new FileStorage(Uri, name);
        _files.Add(result);
      }
      return result;
    }

    public IFolderSorage GetFolder(string name)
    {
      IFolderSorage result = null;
      IFolderSorage[] existingFolders = _foldes.Where(tmp => tmp.Name == name).ToArray();
      Trace.Assert(existingFolders.Length <= 1);
      if (existingFolders.Length == 1)
      {
        result = existingFolders[0];
      }
      else
      {
        // The new folder is only listed here; its Create makes the directory.
        result = new FolderStorage(Uri, name);
        _foldes.Add(result);
      }
      return result;
    }

    public Uri Uri
    {
      get
      {
        // Recomputed on every read, so it follows a change of Name.
        return new Uri(Path.Combine(_parent.LocalPath, Name));
      }
    }

    public bool IsExists
    {
      get
      {
        return Directory.Exists(Path.Combine(_parent.LocalPath, Name));
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }
  }

}
