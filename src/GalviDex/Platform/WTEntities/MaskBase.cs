/*
 * Maps a Masks row to a MaskBase entity with Nr, Code and Text. FillDataFromSource sets Nr and
 * Code itself and hands Text to the virtual ReplaceDataFromCatalog. A subclass can change where
 * Text comes from and still keep the key fields. Description joins number and code for display.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using GalviDex.Base;
using GalviDex.Platform;
using GalviDex.Platform.WTEntities;

namespace GalviDex.Platform.WTEntities
{
    [GalviDex.Base.DBTable("Masks", "ID", KeyName = "Nr")]
    public class MaskBase : WTDataBoundWithNumNoAutoKey
    {
        [GalviDex.Base.DBFieldInt(Autonumber = true)]
        public int Nr { get; set; }
        [GalviDex.Base.DBFieldString(DBFieldName="[Text]")]
        public string Text { get; set; }
        [GalviDex.Base.DBFieldString]
        public string Code { get; set; }

        public string Description
        {
            // Nr 12 and Code "A1" give "12; A1".
            get { return string.Format("{0}; {1}", Nr, Code); }
        }

        public MaskBase()
            : base()
        { }
        public MaskBase(WTDataProvider _wtdp, int _activeNr)
            : base(_wtdp)
        { Nr = _activeNr; }

        public override void FillDataFromSource(DataRow dr)
        {
            #region Own
            this.Nr = WTDataProvider.GetFieldValue<int>(dr, "Nr");
            this.Code = WTDataProvider.GetFieldValue<string>(dr, "Code");
            // Nr and Code are set before this call, so an override already sees them.
            ReplaceDataFromCatalog(dr);
            #endregion
        }

        public virtual void ReplaceDataFromCatalog(DataRow dr)
        {
            // The DataRow column is looked up as "Text", without the brackets used in the
            // attribute.
            this.Text = WTDataProvider.GetFieldValue<string>(dr, "Text");
        }
    }
}
