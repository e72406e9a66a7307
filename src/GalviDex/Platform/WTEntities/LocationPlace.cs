/*
 * Maps one row of the LocationPlaces table: a place inside the location named by LocationId, with
 * three integer dimensions, a name, and default tool and duplo numbers. ID is auto-numbered and
 * stored in the base Nr.
 */
using System;
using System.Data.Common;
using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    [DBTable("LocationPlaces", "ID")]
    public class LocationPlace : WTEntity
    {
        #region database fields
        [DBFieldLong(Autonumber = true)]
        public long ID { get { return Nr; } set { Nr = value; } }

        [DBFieldLong]
        public long LocationId
        {
            get { return _LocationId; }
            set
            {
                // Unlike the setters in Job, the setters here have no equality check, so every
                // assignment raises PropertyChanged, even with an unchanged value.
                _LocationId = value;
                OnPropertyChanged("LocationId");
            }
        }
        private long _LocationId;

        [DBFieldInt]
        public int Dim1 { get { return _Dim1; } set { _Dim1 = value; OnPropertyChanged("Dim1"); } }
        private int _Dim1;

        [DBFieldInt]
        public int Dim2 { get { return _Dim2; } set { _Dim2 = value; OnPropertyChanged("Dim2"); } }
        private int _Dim2;

        [DBFieldInt]
        public int Dim3 { get { return _Dim3; } set { _Dim3 = value; OnPropertyChanged("Dim3"); } }
        private int _Dim3;

        [DBFieldString]
        public string Name { get { return _Name; } set { _Name = value; OnPropertyChanged("Name"); } }
        private string _Name;

        [DBFieldLong]
        public long DefTool { get { return _DefTool; } set { _DefTool = value; OnPropertyChanged("DefTool"); } }
        private long _DefTool;

        [DBFieldLong]
        public long DefDuploNr { get { return _DefDuploNr; } set { _DefDuploNr = value; OnPropertyChanged("DefDuploNr"); } }
        private long _DefDuploNr;
        #endregion

        #region konstruktoren
        public LocationPlace()
            : base(null, 0)
        { }

        public LocationPlace(GalviDex.Base.WTDataProvider _wtdp, long _activeNr)
            : base(_wtdp, _activeNr)
        { }
        #endregion

        public override string ToString()
        {
            // Lists the key, the owning location, the name and both default numbers, but not the
            // dimensions.
            return String.Format("{0} instance: Id={1}, LocationId='{2}', Name={3}, DefTool={4}, DefDuplo={5} ...", GetType().Name, ID, LocationId, Name, DefTool, DefDuploNr);
        }
    }
}
