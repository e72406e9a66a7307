/*
 * COM interop declaration of an action object. Its kind is set with type and read with getType,
 * its attributes are written and read by name with set and get, and run and help carry it out with
 * a context argument. Each call goes to the COM object by DispId, and every value crosses as a
 * VARIANT, so any automation type can be passed.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WTCOMPLib
{
    [ComVisible(true), ComImport, Guid("17E7F473-795F-4E36-8E0B-0AEF28223D50"), TypeLibType((short) 4160)]
    public interface IWTComp_Action
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void type([In, MarshalAs(UnmanagedType.Struct)] object actionType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getType();
        /// <summary>
        /// The @ only escapes the identifier; the member is still called set, and it stores value
        /// under attributeName.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void @set([In, MarshalAs(UnmanagedType.BStr)] string attributeName, [In, MarshalAs(UnmanagedType.Struct)] object value);
        /// <summary>
        /// Returns the value stored under attributeName as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object @get([In, MarshalAs(UnmanagedType.BStr)] string attributeName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void help([In, Optional, MarshalAs(UnmanagedType.Struct)] object type);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void run([In, MarshalAs(UnmanagedType.Struct)] object context);
        /// <summary>
        /// Unlike the other parameters, context has no In attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 64), DispId(7)]
        void callBackFromAnotherProcess([MarshalAs(UnmanagedType.Struct)] object context);
    }
}
