/*
 * Keeps a solution as an XML file listing project names, with ProjectStorage objects for those
 * projects held in memory. Create sets the solution file path, making a new folder and an empty
 * file when none exists; Open then reads the file and builds one ProjectStorage per entry.
 * GetProject returns a held project, or adds one and rewrites the file from the in-memory list.
 * Close closes each project, empties the list and raises SolutionClosed. The file path is shared
 * by Name, Uri and every read and write, so Create must run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldato.Interfaces;
using System.IO;
using System.Xml.Serialization;
using Unity;

namespace Zaldato.Model.Solution
{
    public class SolutionStorage : ISolutionStorage, IDisposable, IParentPath
    {
        /// <summary>
        /// Stays null until Create sets it; Open rejects a null path, while Name and Uri read it
        /// directly.
        /// </summary>
        Uri _solutionVollPath;

        /// <summary>
        /// Set by Open and cleared by Close; Create leaves it false, so a created solution still
        /// needs Open.
        /// </summary>
        bool _isOpen;
        readonly IUnityContainer container;

        public SolutionStorage(IUnityContainer container)
        {
            this.container = container;
        }

        public event EventHandler NameChanged;
        public event EventHandler SolutionClosed;

        public bool IsOpen
        {
            get { return _isOpen; }
        }

        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(_solutionVollPath.LocalPath); }
        }

        public IProjectStorage[] Projects
        {
            get { return _projects.ToArray(); }
        }

        /// <summary>
        /// Filled by Open and GetProject and emptied by Close; the Projects property hands out an
        /// array copy, so callers cannot change this list.
        /// </summary>
        List<ProjectStorage> _projects = new List<ProjectStorage>();

        public void Close(IProgressMonitor monitor)
        {
            monitor.BeginTask("Close Sollution Storage:" + Name, _projects.Count);

            for (int i = 0; i < _projects.Count;i++ )
            {
                // Each project closes with its own monitor resolved from the container, so its
                // progress does not reach the caller's monitor, which gets one unit per project
                // instead.
                _projects[i].Close(container.Resolve<INullProgressMonitor>());
                monitor.Worked(1);
            }

            _projects.Clear();
            _isOpen = false;

            monitor.Done();

            // The event fires only after the list is cleared and IsOpen is false, so handlers see
            // the closed state.
            if (SolutionClosed != null)
                SolutionClosed(this, EventArgs.Empty);
        }

        public void Create(IProgressMonitor monitor, Uri solutionName)
        {
            // An existing file is adopted without being rewritten; an existing directory at that
            // path is refused, and so is an existing solution file in the new folder below.
            if (File.Exists(solutionName.LocalPath))
            {
                _solutionVollPath = solutionName;
                OnNameChanged();
                return;
            }
            else if (Directory.Exists(solutionName.LocalPath))
            {
                throw new ArgumentException("The project cannot be created because another project already exists in the folder!");
            }

            // Example: C:\work\Foo.sln gives the folder C:\work\Foo and the file
            // C:\work\Foo\Foo.sln.
            string solutionFolder = Path.Combine(Path.GetDirectoryName(solutionName.LocalPath), Path.GetFileNameWithoutExtension(solutionName.LocalPath));
            string file = Path.Combine(solutionFolder, Path.GetFileName(solutionName.LocalPath));

            Directory.CreateDirectory(solutionFolder);

            using (var fs = File.Open(file, FileMode.CreateNew))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Zaldato.Model.Solution.Description.Solution));
                var solution = new Zaldato.Model.Solution.Description.Solution() { Projects = new System.Collections.Generic.List<Zaldato.Model.Solution.Description.Project>() };
                xs.Serialize(fs, solution);
                // The stored path is the file inside the new folder, not the path passed in; Name
                // is unchanged because the file name is the same.
                _solutionVollPath = new Uri(file, UriKind.Absolute);
                OnNameChanged();
            }
        }

        /// <summary>
        /// Lookup uses exact, case-sensitive names over the Projects copy; a missing name creates a
        /// ProjectStorage under the solution's directory and saves the file at once.
        /// </summary>
        public IProjectStorage GetProject(string name)
        {
            IProjectStorage pr;
            var datas = Projects.Where(tmp => tmp.Name == name).ToArray();
            // Two projects with the same name would break the one-or-none lookup, and the
            // assertion reports that case.
            System.Diagnostics.Trace.Assert(datas.Length <= 1);
            if (datas.Length == 1)
            {
                pr = datas[0];
            }
            else
            {
                var data = new ProjectStorage(Uri, name);
                _projects.Add(data);

                // FileMode.Create truncates the file, so the saved list comes only from the
                // in-memory projects, in their order, with just their names.
                using (var fs = File.Open(_solutionVollPath.LocalPath, FileMode.Create))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(Zaldato.Model.Solution.Description.Solution));

                    var solution = new Zaldato.Model.Solution.Description.Solution();

                    _projects.ForEach(delegate(ProjectStorage project)
                    {
                        solution.Projects.Add(new Zaldato.Model.Solution.Description.Project()
                        {
                            Name = project.Name
                        });
                    });

                    xs.Serialize(fs, solution);
                }
                pr = data;
            }
            
            return pr;
        }

        public void Open(IProgressMonitor monitor)
        {
            // The path check runs before the IsOpen check, so Open throws when the file has been
            // removed, even if the solution is already open.
            if (_solutionVollPath == null || File.Exists(_solutionVollPath.LocalPath)==false)
                throw new Exception("Not Solution Name Avalible!");

            // A repeat call returns here, so projects are not added a second time.
            if (IsOpen)
                return;

            using (var fs = File.Open(_solutionVollPath.LocalPath, FileMode.Open))
            {
                XmlSerializer xs = new XmlSerializer(typeof(Zaldato.Model.Solution.Description.Solution));
                var solution = ((Zaldato.Model.Solution.Description.Solution)xs.Deserialize(fs));
                foreach (var pr in solution.Projects)
                {
                    // Each project gets the solution's directory (Uri) as its parent location.
                    _projects.Add(new ProjectStorage(Uri, pr.Name));
                }
            }

            _isOpen = true;
        }

        private void OnNameChanged()
        {
            if (NameChanged != null)
                NameChanged(this, EventArgs.Empty);
        }

        public void Delete(IProgressMonitor monitor)
        {
            throw new NotImplementedException();
        }

        #region IResource Members


        public bool IsExists
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {

        }

        #endregion

        #region IParentPath Members

        /// <summary>
        /// This is the directory holding the solution file; for C:\work\Foo\Foo.sln it is
        /// C:\work\Foo, and projects are created with it.
        /// </summary>
        public Uri Uri
        {
            get { return new Uri(Path.GetDirectoryName(_solutionVollPath.LocalPath), UriKind.Absolute); }
        }

        #endregion
    }
}
