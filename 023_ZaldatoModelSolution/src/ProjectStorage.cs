/*
 * Represents a project as a directory under a parent location, holding a project description file
 * plus cached file and folder storage objects. Paths are recomputed on every access from the
 * parent Uri and the current Name, so after a rename every later call uses the new location.
 * Create writes the directory and an empty serialized folder description. GetFile and GetFolder
 * hand out one cached object per name, Close drops those caches and raises ProjectClosed, and
 * Delete closes before removing the directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldato.Interfaces;
using System.IO;
using System.Xml.Serialization;
using Zaldato.Model.Solution.Description;
using System.Diagnostics;
using File = System.IO.File;

namespace Zaldato.Model.Solution
{
    public class ProjectStorage : IProjectStorage, IParentPath
    {
        string _projectFileName;

        Uri _projectPath;

        /// <summary>
        /// Caches of storage objects already handed out, keyed only by Name; they are emptied by
        /// Close.
        /// </summary>
        List<FileStorage> _files = new List<FileStorage>();
        List<FolderStorage> _foldes = new List<FolderStorage>();

        bool _isOpen;

        internal ProjectStorage(Uri parent, string name)
        {
            _projectPath = parent;
            Name = name;
        }

        public event EventHandler NameChanged;
        public event EventHandler ProjectClosed;


        public IFolderSorage[] Folders
        {
            get { return _foldes.ToArray(); }
        }

        public IFileStorage[] Files
        {
            get { return _files.ToArray(); }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
        }

        public string Name
        {
            get
            {
                return _projectFileName;
            }
            set
            {
                // Setting the same name again is a no-op, so NameChanged fires only on an actual
                // change.
                if (value == _projectFileName)
                    return;
                _projectFileName = value;
                if (NameChanged != null)
                {
                    NameChanged(this, EventArgs.Empty);
                }
            }
        }

        public void Close(IProgressMonitor monitor)
        {
            _isOpen = false;
            // Objects returned earlier stay usable by callers but are no longer tracked, so a
            // later GetFile with the same name builds a new instance.
            _files.Clear();
            _foldes.Clear();

            if (ProjectClosed != null)
                ProjectClosed(this, EventArgs.Empty);
        }

        public void Create(IProgressMonitor monitor)
        {
            Directory.CreateDirectory(ProjDir);

            // The description file sits inside the project directory with the same name: parent
            // C:\sol and Name "App" give C:\sol\App\App.
            using (var xw = File.CreateText(ProjFile))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Zaldato.Model.Solution.Description.Folder));
                xs.Serialize(xw, new Zaldato.Model.Solution.Description.Folder());
            }
        }

        public void Delete(IProgressMonitor monitor)
        {
            // Closing first notifies ProjectClosed listeners and clears the caches before the
            // directory tree is removed recursively.
            Close(monitor);
            Directory.Delete(ProjDir, true);
        }

        public IFileStorage GetFile(string name)
        {
            IFileStorage file;
            var datas = _files.Where(tmp => tmp.Name == name).ToArray<FileStorage>();
            // At most one entry per name is expected, because the only way in is the add below
            // after a failed lookup.
            Trace.Assert(datas.Length <= 1);
            if (datas.Length == 1)
            {
                file = datas[0];
            }
            else
            {
                // New entries are created with the project directory as their parent location.
                var data = new FileStorage(this.Uri, name);
                _files.Add(data);
                file = data;
            }
            return file;
        }

        public IFolderSorage GetFolder(string name)
        {
            IFolderSorage folder;
            var datas = _foldes.Where(tmp => tmp.Name == name).ToArray<IFolderSorage>();
            Trace.Assert(datas.Length <= 1);
            if (datas.Length == 1)
            {
                folder = datas[0];
            }
            else
            {
                FolderStorage data = new FolderStorage(this.Uri, name);
                _foldes.Add(data);
                folder = data;
            }
            return folder;
        }


        public Uri Uri
        {
            get { return new Uri(Path.Combine(_projectPath.LocalPath, Name)); }
        }

        public void Open(IProgressMonitor monitor)
        {
            _isOpen = true;
        }

        private string ProjDir { get { return Uri.LocalPath; } }
        private string ProjFile { get { return Path.Combine(Uri.LocalPath, Name); } }


        #region IResource Members


        public bool IsExists
        {
            // True only when both the directory and the description file that Create writes are
            // present.
            get { return Directory.Exists(ProjDir) && File.Exists(ProjFile); }
        }

        public bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        
    }
}
