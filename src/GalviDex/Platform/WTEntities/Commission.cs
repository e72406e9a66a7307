/*
 * Maps one row of the Commissions table, whose state is stored as a short number in the column
 * State. New instances get a generated caption of a prefix, a hyphen and a three-digit counter,
 * found by scanning captions already in the table. The related address is created lazily from
 * AddressNr and cached in _Address, and the AddressNr setter clears that cache. MarkAsDone closes
 * a commission and writes the change straight to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("", "ID", TableName = "Commissions", KeyName = "Nr")]
    public class Commission : WTEntity, ITempSettingBound
    {
        #region members
        private string _Caption;
        private string _Subject;
        private int? _AddressNr;
        private string _Text;
        private DateTime? _DateStart;
        private DateTime? _DateEnd;
        private Int16 _StateNr;
        #endregion
        #region optims
        /// <summary>
        /// A cache for Address that the AddressNr setter resets to null whenever the number
        /// changes.
        /// </summary>
        public AddressType _Address;
        #endregion
        #region constructors
        /// <summary>
        /// Initialisiert eine neue Instanz der Commissions-Klasse.
        /// </summary>
        public Commission()
            : base() { }

        /// <summary>
        /// Initialisiert eine neue Instanz der Commissions-Klasse.
        /// </summary>
        /// <param name="wtdp">Der WTDataProvider</param>
        private Commission(WTDataProvider wtdp = null)
            : base(wtdp)
        { }
        #endregion
        /// <summary>
        /// Builds an unsaved instance with a start time of now. Computing the caption queries the
        /// database unless the caller's path avoids it.
        /// </summary>
        public static Commission GetNewInstance(string defaultCaption = null, int? addressNr = null, CommissionStates commissionState = CommissionStates.Active)
        {
            var result = new Commission
            {
                Caption = GetNewDefaultCaption(defaultCaption),
                DateStart = DateTime.Now,
                AddressNr = addressNr,
                CommissionState = commissionState,
            };
            return result;
        }
        public static string GetNewDefaultCaption(string defaultCaption = null, IEnumerable<string> existingCaptions = null)
        {
            const int COUNTER_DIGITS = 3; //"123"
            WTDataProvider wtdp = WTDataProvider.GetDefaultInstance();
            Int32 counter = 1;
            // Reads the Caption column size from database metadata so that the prefix plus the
            // counter fits the column.
            var prop = new FieldProperties(wtdp, "Commissions", "Caption");
            int captionSize = prop.ColumnSize;
            // Left keeps room for the hyphen and three digits. For example, a column size of 20
            // leaves 16 characters for the prefix, and the caption is at most 20 long. Without a
            // prefix, the current date in yyyy-MM-dd form is used.
            defaultCaption = (defaultCaption ?? String.Format("{0:yyyy-MM-dd}", DateTime.Now)).Left(captionSize - COUNTER_DIGITS - 1) + "-";
            // Callers can pass known captions and skip the query. Otherwise, every caption
            // starting with the prefix is read.
            existingCaptions = existingCaptions ?? (from dr in wtdp.OpenDataTable(
                    "SELECT Caption FROM Commissions WHERE Caption LIKE '" + defaultCaption.Replace("'", "''") + "%' ORDER BY Caption DESC").AsEnumerable() select dr[0].ToString());
            // Materialises the sequence once, because it is enumerated by both Any and the counter
            // query.
            var existingCaptionsList = existingCaptions as IList<string> ?? existingCaptions.ToList();
            if (existingCaptionsList.Any())
            {
                try
                {
                    // Only captions whose text after the prefix ends in three digits count. For
                    // example, "X-004" and "X-012" give a maximum of 12, so the counter becomes
                    // 13. If none qualify, Max throws InvalidOperationException, which is caught,
                    // and the counter stays 1.
                    counter = (from c in existingCaptionsList where c.StartsWith(defaultCaption) &&
                                   Regex.IsMatch(c.Substring(defaultCaption.Length), "[0-9]{"+COUNTER_DIGITS+"}$")
                               select Convert.ToInt32(c.Right(COUNTER_DIGITS))).Max();
                    counter++;
                }
                catch (InvalidOperationException) { }
            }
            // Pads the counter to three digits. Values above 999 simply print longer.
            return String.Format("{0}{1:000}", defaultCaption, counter);
        }
        #region properties
        [DBFieldString(DefaultValue=null)]
        public string Caption
        {
            set
            {
                if (_Caption != value)
                {
                    _Caption = value;
                    this.OnPropertyChanged("Caption");
                }
            }
            get { return _Caption; }
        }
        [DBFieldString(DefaultValue = null)]
        public string Subject
        {
            set
            {
                if (_Subject != value)
                {
                    _Subject = value;
                    this.OnPropertyChanged("Subject");
                }
            }
            get { return _Subject; }
        }
        [DBFieldInt(DefaultValue = null)]
        public int? AddressNr
        {
            set
            {
                if (_AddressNr != value)
                {
                    _AddressNr = value;
                    // Dropping the cached address makes the next Address read build one for the
                    // new number.
                    _Address = null;
                    this.OnPropertyChanged("AddressNr");
                }
            }
            get { return _AddressNr; }
        }
        /// <summary>
        /// The bracketed name is used as the column name in place of the property name.
        /// </summary>
        [DBFieldString(DefaultValue = null, DBFieldName="[Text]")]
        public string Text
        {
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    this.OnPropertyChanged("Text");
                }
            }
            get { return _Text; }
        }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateStart
        {
            set
            {
                if (_DateStart != value)
                {
                    _DateStart = value;
                    this.OnPropertyChanged("DateStart");
                }
            }
            get { return _DateStart; }
        }
        [DBFieldDateTime(DefaultValue = null)]
        public DateTime? DateEnd
        {
            set
            {
                if (_DateEnd != value)
                {
                    _DateEnd = value;
                    this.OnPropertyChanged("DateEnd");
                }
            }
            get { return _DateEnd; }
        }
        /// <summary>
        /// Ruft den numerischen Identifikator des Namens des Status des Vorgangs ab bzw. legt ihn fest.
        /// </summary>
        [DBFieldShort(DBFieldName="State")]
        public Int16 StateNr
        {
            set
            {
                if (_StateNr != value)
                {
                    _StateNr = value;
                    OnPropertyChanged("StateNr");
                }
            }
            get { return _StateNr; }
        }
        /// <summary>
        /// Ruf den Status des Vorgangs ab bzw. legt ihn fest.
        /// </summary>
        public CommissionStates CommissionState
        {
            // An enum view over StateNr. Setting it raises the notification under StateNr.
            set { StateNr = (Int16)value; }
            get { return (CommissionStates)StateNr; }
        }
        #endregion
        #region related objects
        /// <summary>
        /// Returns null while AddressNr is null. Otherwise it creates the address once and calls
        /// FillData on every read, so each access reloads it.
        /// </summary>
        public AddressType Address
        {
            get
            {
                if (_Address == null && AddressNr != null)
                {
                    _Address = new AddressType(WTDP, (int)AddressNr);
                }
                if (_Address != null)
                {
                    _Address.FillData();
                }
                return _Address;
            }
        }
        /// <summary>
        /// Sets the state to Done and the end time to now, then persists at once via DBUpdate.
        /// </summary>
        public void MarkAsDone()
        {
            this.CommissionState = CommissionStates.Done;
            this.DateEnd = DateTime.Now;
            this.DBUpdate();
        }
        #endregion
        /// <summary>
        /// Gibt den Namen für die Sitzungsvariable für den Objektschlüssel dieser Instanz zurück.
        /// </summary>
        /// <returns>Der Name der Sitzungsvariable</returns>
        public string SettingName()
        {
            return "ActiveCommissionNr";
        }
    }
}
