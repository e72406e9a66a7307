/*
 * Declares the COM class behind the ActiveX control as an imported type. Every member is extern
 * with a runtime-supplied body, so the interop layer routes each call to the COM object created
 * for the class Guid. The members mirror what AxWTComp forwards through IWTComp, each tagged with
 * the dispatch id the COM side uses. ComSourceInterfaces names _IWTCompEvents as the interface the
 * object raises its events on.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WTCOMPLib
{
    /// <summary>
    /// The Guid is the same class id that AxWTComp passes to AxHost. With ComImport, constructing
    /// this class asks COM for an instance of that class instead of running managed code. The
    /// ComSourceInterfaces string is a null-terminated list holding one interface name.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("WTCOMPLib._IWTCompEvents\0"), Guid("4AE14D33-CF0E-11D3-88A5-C2FF83000000"), ComImport, TypeLibType((short) 2)]
    public class WTCompClass : IWTComp, WTComp, _IWTCompEvents_Event
    {
        /// <summary>
        /// OLE_COLOR travels as a uint, which AxWTComp converts to and from System.Drawing.Color;
        /// dispatch id -501 matches the one on AxWTComp.BackColor.
        /// </summary>
        [DispId(-501), ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint BackColor { [DispId(-501), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: ComAliasName("stdole.OLE_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 12), DispId(-501)] [param: In, ComAliasName("stdole.OLE_COLOR")] set; }
        [DispId(-502)]
        public virtual extern int BackStyle { [DispId(-502), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(-502), TypeLibFunc((short) 12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        [DispId(-514)]
        public virtual extern bool Enabled { [DispId(-514), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(-514), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
        /// <summary>
        /// MarshalAs Struct marshals the object as a VARIANT in both directions, so value can carry
        /// any type the control accepts.
        /// </summary>
        [DispId(1)]
        public virtual extern object value { [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 60)] [return: MarshalAs(UnmanagedType.Struct)] get; [TypeLibFunc((short) 60), DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        /// <summary>
        /// modal is Optional, which lets AxWTComp.showMainWindow() call it with Type.Missing;
        /// exportClipboard below uses the same arrangement for tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void showMainWindow([In, Optional, MarshalAs(UnmanagedType.Struct)] object modal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void putBLOB([In, MarshalAs(UnmanagedType.Struct)] object data);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4), TypeLibFunc((short) 64)]
        public virtual extern void run([In, MarshalAs(UnmanagedType.Struct)] object data);
        /// <summary>
        /// URL and config cross as BSTR strings, which the marshaler converts to and from .NET
        /// strings.
        /// </summary>
        [DispId(500)]
        public virtual extern string URL { [DispId(500), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(500), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(501)]
        public virtual extern string config { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(501)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(501), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// getHandle returns its result as a VARIANT object; the control decides what that object
        /// holds for a given typeID.
        /// </summary>
        [DispId(0x3e8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 64)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object getHandle([In] int typeID);
        [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void exportClipboard([In, Optional, MarshalAs(UnmanagedType.Struct)] object tag);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3ea)]
        public virtual extern bool isDirty();
        [DispId(0x3eb), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void markAsChanged([In] bool changed);
        [DispId(0x3ec), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool isDrawing();
        [DispId(0x3ed), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool isPicture();
    }
}
