/*
 * Maps a row of table PartPics, keyed by its ID column, holding one picture as a byte array.
 */
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// A part picture of table PartPics.
    /// </summary>
    [DBTable("PartPics", "ID", KeyName = "ID")]
    public class PartPic : WTEntity
    {
        /// <summary>
        /// ID reads and writes the inherited Nr, so both name the one key.
        /// </summary>
        public int ID
        {
            get { return NrAsInt; }
            set { NrAsInt = value; }
        }

        [DBFieldBLOB]
        public byte[] PicDetail { get; set; }

        public PartPic() { }

        public PartPic(WTDataProvider wtdp, long id) : base(wtdp, id) { }
    }
}
