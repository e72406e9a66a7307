/*
 * Maps an NCObjectTypeVerbs row that links an object type number to a verb number, with a
 * Parameter. GetOTVByObjectTypeAndVerb finds the row with that number pair. It then builds the
 * entity from the row's Nr, or returns null when no row matches.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [GalviDex.Base.DBTable("NCObjectTypeVerbs", "ID", KeyName = "Nr")]
    public class NCObjectTypeVerb : WTEntity
    {
        [GalviDex.Base.DBFieldInt]
        public int NCObjectTypeNr { get; set; }
        [GalviDex.Base.DBFieldInt]
        public int NCObjectVerbNr { get; set; }
        [GalviDex.Base.DBFieldString]
        public string Parameter { get; set; }

        public NCObjectTypeVerb()
            : base()
        { }
        /// <summary>
        /// Nr is not declared here, so it comes from WTEntity and is set after the base constructor
        /// runs.
        /// </summary>
        public NCObjectTypeVerb(WTDataProvider _wtdp, int otvID) : base(_wtdp) { Nr = otvID; }

        public static NCObjectTypeVerb GetOTVByObjectTypeAndVerb(WTDataProvider wtdp, int NCObjectTypeNr, int NCObjectVerbNr)
        {
            // Both values are int, so formatting them into the query text adds only digits and a
            // minus sign.
            using (var ds=wtdp.OpenDataset(
                string.Format("SELECT Nr FROM NCObjectTypeVerbs WHERE NCObjectTypeNr={0} AND NCObjectVerbNr={1}", NCObjectTypeNr, NCObjectVerbNr)
                ))
            {
                if (ds.IsEmpty())
                    return null;
                else
                {
                    // The query selects only Nr, and the entity is then built from that key and
                    // filled through FillData.
                    NCObjectTypeVerb res = new NCObjectTypeVerb(wtdp, ds.GetFieldValue<int>("Nr"));
                    res.FillData(true);
                    return res;
                }
            }
        }
    }
}
