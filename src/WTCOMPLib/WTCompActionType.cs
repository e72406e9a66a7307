/*
 * Action kinds numbered 1 to 17. wtaLast has the same value as wtaExternal and marks the top of
 * the range, so a check from 1 to wtaLast covers every kind.
 */
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WTCOMPLib
{
    [ComVisible(true)]
    public enum WTCompActionType
    {
        wtaDXFImport = 1,
        wtaDXFExport = 2,
        wtaShapeFilter = 3,
        wtaTool = 4,
        wtaConfigIniLoad = 5,
        wtaInformation = 6,
        wtaGeneralConfig = 7,
        wtaImageImport = 8,
        wtaImageExport = 9,
        wtaModule = 10,
        wtaLicense = 11,
        wtaBLOBInfo = 12,
        wtaImageStreamExport = 13,
        wtaClipboard = 14,
        wtaBinaryStream = 15,
        wtaConfig = 0x10,
        wtaExternal = 0x11,
        wtaLast = 0x11
    }
}
