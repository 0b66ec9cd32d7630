/*
 * Exposes CommunicationSetting through the netOPC ODM device assignment interfaces. Getters copy
 * base properties into out parameters, and setters write through base properties, so null
 * handling, dirty tracking and change events stay in one place. Commit, Revert, IsValid, the
 * connection members and server registration have empty bodies. SetAssignment is the only setter
 * that does more than forward.
 */
using netOPCODMDeviceAssignmentLib;
using DTMBaseLib;

namespace Zaldato.CAL.CommunicationSettings
{
    public class CommunicationSettingEx : CommunicationSetting, INetOPCODMDeviceAssignmentEx, INetOPCODMDeviceAssignmentFMT, netOPCODMDeviceAssignment, INetOPCODMDeviceAssignment, IODMV3DeviceAssignmentLocal, IDataAdmin
    {
        public void Commit()
        {
        }

        #region INetOPCODMDeviceAssignment

        public void GetAssignment(out string pbstrAssignment)
        {
            pbstrAssignment = this.Assignment;
        }

        public void GetBrowseDriverFilter(out string pbstrFilter)
        {
            pbstrFilter = this.BrowseDriverFilter;
        }

        public void GetBrowseInfoFilter(out string pbstrFilter)
        {
            pbstrFilter = this.BrowseInfoFilter;
        }

        #endregion
        #region IODMV3DeviceAssignmentLocal

        /// <summary>
        /// Returns the same normalized assignment as GetAssignment.
        /// </summary>
        public string GetLocalAssignment()
        {
            return this.Assignment;
        }

        #endregion

        /// <summary>
        /// This and the following parameterless members have empty bodies and do nothing.
        /// </summary>
        public void IsLocalAssigned()
        {
        }

        public void IsLocalConnected()
        {
        }

        public void IsValid()
        {
        }

        public void RegisterServer(object pCalback)
        {
        }

        public void ReleaseLocalConnection()
        {
        }

        public void RequestLocalConnection()
        {
        }

        public void Revert()
        {
        }

        public void SetAssignment(string bstrAssignment)
        {
            // The comparison uses the raw input, so a "PATH=" prefixed string that normalizes to
            // the current value still reaches CommitAssignment.
            if (this.Assignment != bstrAssignment)
            {
                this.IsDirty = true;
                this.Assignment = bstrAssignment;
                // Runs after the base setter has stored the value and raised AssignmentChanged.
                // The base CommitAssignment is empty, so only an override adds behaviour.
                CommitAssignment();
            }
        }

        public void SetBrowseDriverFilter(string bstrFilter)
        {
            this.BrowseDriverFilter = bstrFilter;
        }

        public void SetBrowseInfoFilter(string bstrFilter)
        {
            this.BrowseInfoFilter = bstrFilter;
        }

        public void UnRegisterServer()
        {
        }

        #region INetOPCODMDeviceAssignmentEx

        public void GetCurrentBrowseInfoFilter(out string pbstrFilter)
        {
            pbstrFilter = this.CurrentBrowseInfoFilter;
        }

        public void SetCurrentBrowseInfoFilter(string bstrFilter)
        {
            // The base setter turns null into an empty string.
            this.CurrentBrowseInfoFilter = bstrFilter;
        }

        #endregion

        #region INetOPCODMDeviceAssignmentFMT
        public void GetDataFMT(out string pbstrDataFMT)
        {
            pbstrDataFMT = this.DataFMT;
        }

        public void SetDataFMT(string bstrDataFMT)
        {
            // The base setter ignores null, so the previous format is kept.
            this.DataFMT = bstrDataFMT;
        }

        #endregion
    }
}
