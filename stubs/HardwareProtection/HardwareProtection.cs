// Stand-in for the hardware protection (the dongle whose serial ModuleLicense.CheckSerial binds a code to).
// No key can be attached here: as with a key that is not attached, there is no serial.
namespace GalviDex.Base
{
    public static class HardwareProtection
    {
        /// <summary>
        /// False and an empty serial: no key is attached.
        /// </summary>
        public static bool GetSerialNo(out string serial)
        {
            serial = string.Empty;
            return false;
        }
    }
}
