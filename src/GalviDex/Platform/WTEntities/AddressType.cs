using GalviDex.Base;

namespace GalviDex.Platform.WTEntities
{
    /// <summary>
    /// An address (supplier, customer) of table Addresses.
    /// </summary>
    [DBTable("Addresses", "Nr")]
    public class AddressType : WTEntity
    {
        [DBFieldString]
        public string Caption { get; set; }

        public AddressType() { }

        public AddressType(WTDataProvider wtdp, int nr) : base(wtdp, nr) { }
    }
}
