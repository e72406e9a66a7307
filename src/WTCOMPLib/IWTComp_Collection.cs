/*
 * COM collection of VARIANT values stored under string keys, with a count, add and clear.
 * GetEnumerator uses DispId -4, the standard new-enumerator id, and a custom marshaler turns the
 * returned IEnumVARIANT into an IEnumerator, so foreach works over the COM collection.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WTCOMPLib
{
    [ComVisible(true), TypeLibType((short) 4288), ComImport, Guid("C8BDDA5E-E1C8-4C17-A587-7BAF4C188163")]
    public interface IWTComp_Collection : IEnumerable
    {
        /// <summary>
        /// The new modifier hides IEnumerable.GetEnumerator, so the call goes through this COM
        /// slot.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [DispId(1)]
        int Count { [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// v is passed by reference, so any change the callee makes to it reaches the caller's
        /// variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void add([MarshalAs(UnmanagedType.BStr)] string key, [MarshalAs(UnmanagedType.Struct)] ref object v);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void clear();
    }
}
