using System.Drawing;

namespace GalviDex.Base
{
    public static class WTConst
    {
        /// <summary>The back colour of a control whose content (e.g. a note) is not empty.</summary>
        public static readonly Color NotEmptyContentColor = Color.Yellow;
    }
}
