namespace GalviDex.Base
{
    /// <summary>A note of a record: its number and its text.</summary>
    public abstract class NoteBase : WTDataBound
    {
        public abstract long Nr { get; set; }

        public abstract string NoteText { get; set; }

        protected NoteBase(WTDataProvider wtdp = null) : base(wtdp) { }
    }
}
