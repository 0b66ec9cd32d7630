/*
 * Answers fixed lookups about DTM program IDs. It finds which linked DTMs are excluded for a root
 * DTM, using a catalog parsed from an embedded resource. It tests whether an ID is in a fixed set
 * of master DTMs, and it gives the generic slave DTM and protocol list for a master. The methods
 * share no state, so each call stands alone and they can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;


namespace Zaldato.CAL.SolutionExplorer.DataModel
{
	public class DtmSettings : Zaldato.CAL.Infrastructure.Interface.IDtmSettings
	{
        public List<string> GetBlackDtmProgIDs(string dtmProgID)
        {
            var ret = new List<string>();

            // The resource catalog is parsed again on every call; nothing is cached between calls.
            var rootDtms = new RootDtmCatagory();
            rootDtms.Parse(Properties.Resources.RootDtmCatagory);

            foreach (var i in rootDtms.FdtProtocols)
            {
                var rootDtmInfos = i.RootDtmInfos;
                // This match is case-sensitive, unlike the case-insensitive checks in the other
                // two methods. Within a protocol the first root with that ID wins, and the break
                // below stops at the first protocol that has one, so later duplicates are never
                // read. An unknown ID yields an empty list.
                DtmInfo info = rootDtmInfos.FirstOrDefault(i1 => 0 == string.Compare(i1.ProgramId, dtmProgID));

                if (info != null)
                {
                    foreach (var linkedDtm in info.LinkedDtmInfos)
                    {
                        ret.Add(linkedDtm.ProgramId);
                    }
                    break;
                }
            }

            return ret;
        }

        public bool IsEC1Dtm(string dtmProgID)
        {
            var ret = false;

            // The comparison ignores case against four fixed IDs. A null ID never matches, so the
            // method returns false.
            if(string.Compare(dtmProgID, "BelveVik.PBMstDtm.1", true)==0
                || string.Compare(dtmProgID, "Zaldato.PBMstDtm.1", true)==0
                || string.Compare(dtmProgID, "Zaldato.COMasterDTM.1", true)==0
                || string.Compare(dtmProgID, "Zaldato.DNMDTM.1",true)==0)
            {
                return true;
            }
            
            return ret;
        }

        public bool GetGenericSlaveDtmInfo(string masterDtmProgID, out string slaveDtmProgID, out string slaveDtmProtocols)
        {
            bool ret = false;

            // Both outputs start empty, so an unknown master returns false with empty strings
            // rather than unassigned values.
            slaveDtmProgID = string.Empty;
            slaveDtmProtocols = string.Empty;

            if (string.Compare(masterDtmProgID, "BelveVik.PBMstDtm.1", true) == 0)
            {
                slaveDtmProgID = "BelveVik.GSDDTM.1";
                // The protocol value is two protocol UUIDs joined by a single comma, with no
                // spaces.
                slaveDtmProtocols = Zaldato.CAL.Infrastructure.FdtUuids.ProfibusDPV0 + "," + Zaldato.CAL.Infrastructure.FdtUuids.ProfibusDPV1;
                ret = true;
            }
            else if (string.Compare(masterDtmProgID, "Zaldato.PBMDtmNX.1", true) == 0)
            {
                slaveDtmProgID = "GSDDTM.DTMDev.1";
                slaveDtmProtocols = Zaldato.CAL.Infrastructure.FdtUuids.ProfibusDPV0 + "," + Zaldato.CAL.Infrastructure.FdtUuids.ProfibusDPV1;
                ret = true;
            }

            return ret;
        }
	}
}
