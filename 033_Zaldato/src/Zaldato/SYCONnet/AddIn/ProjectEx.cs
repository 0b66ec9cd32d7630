/*
 * Represents an open project by its full file name, which ApplicationEx.OpenProject sets through
 * SetProjectFullName right after construction. Path and Name are derived from that name, and
 * Application and Parent both return the owning ApplicationEx.
 */
using System;
using System.IO;

namespace Zaldato.SYCONnet.AddIn
{
    public class ProjectEx : ADELib.Project
    {
        private ApplicationEx m_ApplicaionEx = null;
        private string m_ProjectFullName;

        public ProjectEx(ApplicationEx application)
        {
            m_ApplicaionEx = application;
        }

        /// <summary>
        /// Call this before Path or Name is read. If no name has been set, Path throws from
        /// Path.GetFullPath, while Name returns null.
        /// </summary>
        public void SetProjectFullName(string projectFullName)
        {
            m_ProjectFullName = projectFullName;
        }

        
        #region IAdeProject Members

        public object IconClose
        {
            get { throw new NotImplementedException(); }
        }

        public ADELib.Pous Pous
        {
            get { throw new NotImplementedException(); }
        }

        public ADELib.Hardware Hardware
        {
            get { throw new NotImplementedException(); }
        }

        public string Path
        {
            // A relative name is resolved against the current directory before the folder is
            // taken, e.g. "proj\net.spj" under "D:\work" gives "D:\work\proj".
            get { return System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(this.m_ProjectFullName)); }
        }

        public ADELib.Application Application
        {
            get { return m_ApplicaionEx; }
        }

        public string GetInstancePathForPou(string PouName)
        {
            throw new NotImplementedException();
        }

        public object IconOpen
        {
            get { throw new NotImplementedException(); }
        }

        public string FullName
        {
            get { return m_ProjectFullName; }
        }

        public bool Close(ADELib.AdeConfirmRule ConfirmSave)
        {
            return true;
        }

        public string Name
        {
            // Returns only the file name with its extension, e.g. "net.spj" for
            // "D:\work\proj\net.spj", without touching the file system.
            get { return System.IO.Path.GetFileName(m_ProjectFullName); }
        }

        public ADELib.DataTypes DataTypes
        {
            get { throw new NotImplementedException(); }
        }

        public ADELib.Properties Properties
        {
            get { throw new NotImplementedException(); }
        }

        public ADELib.Application Parent
        {
            get { return m_ApplicaionEx; }
        }

        #endregion




    }
}
