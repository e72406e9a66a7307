/*
 * Two groups of flag values. The display flags are distinct powers of two, so they can be combined
 * with OR. The interaction flags reuse 1 and 2, so an OR of both groups can't tell them apart.
 */
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WTCOMPLib
{
    [ComVisible(true)]
    public enum DefaultViewConfig_DisplayFlags
    {
        wtcActiveXDisplay_Zoomed = 1,
        wtcActiveXDisplay_Stretched = 2,
        wtcActiveXDisplay_NoFrame = 4,
        wtcInteraction_NoPopUpMenu = 1,
        wtcInteraction_ChangesNotAllowed = 2
    }
}
