// Stand-in for the hardware protection (the machine's hardware id or dongle serial that
// ModuleLicense.CheckSerial binds a code to). Here the id is the operating system's machine id:
// /etc/machine-id on Linux, the MachineGuid of the registry on Windows.
using System.IO;
using Microsoft.Win32;

namespace GalviDex.Base
{
    public static class HardwareProtection
    {
        /// <summary>
        /// False (and an empty serial) when the machine has no id.
        /// </summary>
        public static bool GetSerialNo(out string serial)
        {
            serial = File.Exists("/etc/machine-id")
                ? File.ReadAllText("/etc/machine-id").Trim()
                : Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography", "MachineGuid", null) as string;
            serial = serial ?? string.Empty;
            return serial.Length > 0;
        }
    }
}
