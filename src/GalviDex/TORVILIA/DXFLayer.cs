/*
 * Holds one layer's name, color number, flags and handle, read from the LAYER table or created
 * from a layer name that an entity uses.
 */
using System;

//http://www.autodesk.com.au/techpubs/autocad/acad2000/dxf/ltype_symbol_table_dxf_06.htm
namespace GalviDex.TORVILIA
{
    class DXFLayer
    {
        string m_Name;
        long m_ColorNumber;
        long m_Flags;
        string m_Handle; 

        public String name
        {
            get;
            set;
        }

        public float ColorNumber
        {
            get;
            set;
        }

        public float Flags
        {
            get;
            set;
        }

        public string Handle
        {
            get;
            set;
        }
    }
}
