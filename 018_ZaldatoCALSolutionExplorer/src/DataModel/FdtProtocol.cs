/*
 * Holds one FDT protocol's display name and its list of root DtmInfo entries, each identified by
 * the pair ProgramId and DeviceName. The constructor picks the display name from the protocol
 * UUID. The lookup, add, get and remove methods all scan RootDtmInfos in order and stop at the
 * first entry matching that pair. They therefore rely on each pair appearing once in the list,
 * which AddDtmInfo keeps.
 */
using System.Collections.Generic;
using Zaldato.CAL.Infrastructure;

namespace Zaldato.CAL.SolutionExplorer.DataModel
{
  public class FdtProtocol
  {
    #region members
    private List<DtmInfo> rootDtmInfos = new List<DtmInfo>();        
    #endregion

    #region constructors
    /// <summary>
    /// UUIDs compare case-insensitively, and DPV0 and DPV1 both give PROFIBUS. A UUID that matches
    /// none of the branches leaves DisplayName null.
    /// </summary>
    public FdtProtocol(string uuid)
    {
      if (string.Equals(uuid, FdtUuids.ProfibusDPV0, System.StringComparison.OrdinalIgnoreCase)
        || string.Equals(uuid, FdtUuids.ProfibusDPV1, System.StringComparison.OrdinalIgnoreCase)
        )
        this.DisplayName = "PROFIBUS";

      else if (string.Equals(uuid, FdtUuids.ASi, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "AS-i";

      else if (string.Equals(uuid, FdtUuids.CANopen, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "CANopen";

      else if (string.Equals(uuid, FdtUuids.DeviceNet, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "DeviceNet";

      else if (string.Equals(uuid, FdtUuids.EtherCAT, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "EtherCAT";

      else if (string.Equals(uuid, FdtUuids.EthernetIP, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "EtherNet/IP";

      else if (string.Equals(uuid, FdtUuids.Hart, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "Hart";

      else if (string.Equals(uuid, FdtUuids.ProfinetIO, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "PROFINET IO";

      else if (string.Equals(uuid, FdtUuids.SercosIII, System.StringComparison.OrdinalIgnoreCase))
        this.DisplayName = "SERCOS III";
    }      
    #endregion

    #region properties
    public string DisplayName { get; set; }
    
    /// <summary>
    /// Returns the live list, so callers can change it directly. Assigning a new list swaps the
    /// reference that every method below scans.
    /// </summary>
    public List<DtmInfo> RootDtmInfos
    {
      get { return rootDtmInfos; }
      set
      {
        if (rootDtmInfos != value)
        {
          rootDtmInfos = value;
        }
      }
    }
    #endregion

    #region public member methods
    public bool HasDtmInfo(string programId, string deviceName)
    {      
      return RootDtmInfos.Exists(x => (x.ProgramId == programId && x.DeviceName == deviceName));
    }

    /// <summary>
    /// Returns true only if the list changed, and a null argument returns false. If an entry with
    /// the same pair exists, replace false keeps the old entry and returns false. Replace true
    /// overwrites it at the same index and returns true. A new pair is appended.
    /// </summary>
    public bool AddDtmInfo(DtmInfo dtmInfo, bool replace = false)
    {
      bool added = false;
      if (dtmInfo != null)
      {
        bool exists = false;
        for (int i = 0; i < RootDtmInfos.Count; i++)
        {
          if (RootDtmInfos[i].ProgramId == dtmInfo.ProgramId && RootDtmInfos[i].DeviceName == dtmInfo.DeviceName)
          {
            exists = true;
            if (replace == true)
            {
              RootDtmInfos[i] = dtmInfo;
              added = true;
            }              
            break;
          }
        }

        if (exists == false)
        {
          RootDtmInfos.Add(dtmInfo);
          added = true;
        }
      }
      return added;
    }

    /// <summary>
    /// Returns the first entry matching both values, or null when none matches.
    /// </summary>
    public DtmInfo GetDtmInfo(string programId, string deviceName)
    {
      DtmInfo currentDtmInfo = null;
     
      for (int i = 0; i < RootDtmInfos.Count; i++)
      {
        if (RootDtmInfos[i].ProgramId == programId && RootDtmInfos[i].DeviceName == deviceName)
        {
          currentDtmInfo = RootDtmInfos[i];
          break;
        }
      }
      
      return currentDtmInfo;
    }

    /// <summary>
    /// Removes only the first match. Breaking right after RemoveAt also stops the loop from reading
    /// entries that shifted down under the index.
    /// </summary>
    public bool RemoveDtmInfo(string programId, string deviceName)
    {
      bool removed = false;
      for (int i = 0; i < RootDtmInfos.Count; i++)
      {
        if (RootDtmInfos[i].ProgramId == programId && RootDtmInfos[i].DeviceName == deviceName)
        {
          RootDtmInfos.RemoveAt(i);
          removed = true;
          break;
        }
      }
      return removed;
    }
    #endregion
  }
}
