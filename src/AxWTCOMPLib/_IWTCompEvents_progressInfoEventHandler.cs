/*
 * Delegate signature for handlers of the COM control's progressInfo event, which receive the
 * sender and event data.
 */
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WTCOMPLib;

namespace AxWTCOMPLib
{
    [ComVisible(true)]
    public delegate void _IWTCompEvents_progressInfoEventHandler(object sender, _IWTCompEvents_progressInfoEvent e);
}
