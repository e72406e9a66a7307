/*
 * COM interop declaration of the control's main dispatch interface: stock appearance properties, a
 * VARIANT value, URL and config strings, and calls to show its window, load data, run, export to
 * the clipboard, and query its state. Each member has InternalCall with MethodCodeType.Runtime, so
 * it has no managed body, and each call goes to the COM object by the DispId given. isDirty and
 * markAsChanged work as a pair: one reads the changed state and the other sets or clears it.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace WTCOMPLib
{
    [ComVisible(true), ComImport, TypeLibType((short) 4160), Guid("4AE14D32-CF0E-11D3-88A5-C2FF83000000")]
    public interface IWTComp
    {
        /// <summary>
        /// DispId -501 is the standard OLE BackColor stock property; the colour crosses as a uint
        /// OLE_COLOR.
        /// </summary>
        [DispId(-501), ComAliasName("stdole.OLE_COLOR")]
        uint BackColor { [return: ComAliasName("stdole.OLE_COLOR")] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12), DispId(-501)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12), DispId(-501)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        /// <summary>
        /// DispId -502 is the standard BackStyle stock property.
        /// </summary>
        [DispId(-502)]
        int BackStyle { [DispId(-502), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12), DispId(-502)] [param: In] set; }
        /// <summary>
        /// DispId -514 is the standard Enabled stock property.
        /// </summary>
        [DispId(-514)]
        bool Enabled { [DispId(-514), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-514)] [param: In] set; }
        /// <summary>
        /// Reads and writes the control's value as a VARIANT, so any automation type can be passed.
        /// </summary>
        [DispId(1)]
        object value { [return: MarshalAs(UnmanagedType.Struct)] [DispId(1), TypeLibFunc((short) 60), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1), TypeLibFunc((short) 60)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        /// <summary>
        /// modal is optional; when it is omitted, a missing VARIANT is sent and the control decides
        /// the mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void showMainWindow([In, Optional, MarshalAs(UnmanagedType.Struct)] object modal);
        /// <summary>
        /// Passes the data as a VARIANT, so a byte array or another automation type can be given.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void putBLOB([In, MarshalAs(UnmanagedType.Struct)] object data);
        [TypeLibFunc((short) 64), DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void run([In, MarshalAs(UnmanagedType.Struct)] object data);
        [DispId(500)]
        string URL { [return: MarshalAs(UnmanagedType.BStr)] [DispId(500), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(500)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(501)]
        string config { [return: MarshalAs(UnmanagedType.BStr)] [DispId(501), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(501), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// typeID selects which handle is returned; the result comes back as a VARIANT.
        /// </summary>
        [DispId(0x3e8), TypeLibFunc((short) 64), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getHandle([In] int typeID);
        /// <summary>
        /// tag is optional and is sent as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3e9)]
        void exportClipboard([In, Optional, MarshalAs(UnmanagedType.Struct)] object tag);
        /// <summary>
        /// Reports the state that markAsChanged sets.
        /// </summary>
        [DispId(0x3ea), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool isDirty();
        /// <summary>
        /// Passing false clears the changed state that isDirty reads.
        /// </summary>
        [DispId(0x3eb), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void markAsChanged([In] bool changed);
        [DispId(0x3ec), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool isDrawing();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3ed)]
        bool isPicture();
    }
}
