/*
 * GetInstance creates one shared object on its first call. That object holds public mutable fields
 * for tool matching and group dependence, which other code reads and writes directly.
 * IsGroupSelectable is true only while GroupDependence is null or empty.
 */
namespace GalviDex.Base
{
    public class Variables
    {
        private static Variables Instance;
        public static Variables GetInstance()
        {
            if (Instance == null)
            {
                Instance = new Variables();
            }
            return Instance;
        }

        public string GroupDependence = null;
        public bool ToolMatchNone = false;
        public long? ToolMachineMatch = null;
        public bool ToolMatchFirst = false;
        public bool ToolDirectionC = false;
        /// <summary>
        /// The M group has one slot with a mode and a size. The C group has three slots, each with
        /// a mode, a min and a max.
        /// </summary>
        public int? ToolMatchM1 = null;
        public short ToolMatchMMode1 = 0;
        public float ToolMatchSize1 = 0;
        public int? ToolMatchC1 = null;
        public short ToolMatchCMode1 = 0;
        public float ToolMatchCMin1 = 0;
        public float ToolMatchCMax1 = 0;
        public int? ToolMatchC2 = null;
        public short ToolMatchCMode2 = 0;
        public float ToolMatchCMin2 = 0;
        public float ToolMatchCMax2 = 0;
        public int? ToolMatchC3 = null;
        public short ToolMatchCMode3 = 0;
        public float ToolMatchCMin3 = 0;
        public float ToolMatchCMax3 = 0;

        public long? ToolNewPartID = null;


        public bool IsGroupSelectable()
        {
            return string.IsNullOrEmpty(GroupDependence);
        }
    }
}
