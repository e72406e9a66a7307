/*
 * COM interop declaration of the ADOX user interface, which extends _User25 with a Properties
 * getter and a ParentCatalog setter. Every member has InternalCall with MethodCodeType.Runtime, so
 * it has no managed body and each call goes to the COM object. ComImport vtable slots follow
 * declaration order, so the three inherited methods are declared again first, with the same
 * DispIds, before the new members.
 */
using Microsoft.VisualBasic;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ADOX
{
    [DefaultMember("Name"), Guid("00000627-0000-0010-8000-00AA006D2EA4"), ComImport, ComVisible(true), TypeLibType((short) 4288)]
    public interface _User : _User25
    {
        /// <summary>
        /// Returns the rights this user holds on the object called Name of the given ObjectType;
        /// the object arguments cross as VARIANTs.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        RightsEnum GetPermissions([In, MarshalAs(UnmanagedType.Struct)] object Name, [In] ADOX.ObjectTypeEnum ObjectType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ObjectTypeId);
        /// <summary>
        /// Grants, revokes or sets Rights as chosen by Action; when Inherit is omitted,
        /// adInheritNone is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        void SetPermissions([In, MarshalAs(UnmanagedType.Struct)] object Name, [In] ADOX.ObjectTypeEnum ObjectType, [In] ADOX.ActionEnum Action, [In] ADOX.RightsEnum Rights, [In, Optional, DefaultParameterValue(InheritTypeEnum.adInheritNone)] ADOX.InheritTypeEnum Inherit, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ObjectTypeId);
        /// <summary>
        /// Both passwords are marshalled as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void ChangePassword([In, MarshalAs(UnmanagedType.BStr)] string OldPassword, [In, MarshalAs(UnmanagedType.BStr)] string NewPassword);

        /// <summary>
        /// The getter hands back a COM interface pointer wrapped as ADOX.Properties.
        /// </summary>
        [DispId(6)]
        ADOX.Properties Properties { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)] get; }

        /// <summary>
        /// SpecialName marks this as a by-value property put (DispId 7), which links the user to a
        /// Catalog; no getter is declared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(7)]
        void let_ParentCatalog([In, MarshalAs(UnmanagedType.Interface)] ADOX.Catalog ppvObject);
    }
}
