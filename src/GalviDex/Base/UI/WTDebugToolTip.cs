using System.Windows.Forms;

namespace GalviDex.Base.UI
{
    /// <summary>
    /// A tooltip shown on demand on its parent control at a fixed place.
    /// </summary>
    public class WTDebugToolTip : ToolTip
    {
        public Control ParentControl { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
