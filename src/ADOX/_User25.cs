/*
 * Base COM interface for an ADOX user, with permission queries, permission changes and password
 * change. It declares no managed code: the runtime forwards each call to the COM object, by vtable
 * slot or by the DispId shown. _User inherits from it and keeps DispIds 2 to 4, so late-bound
 * calls made through either interface reach the same members.
 */
using Microsoft.VisualBasic;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ADOX
{
    [DefaultMember("Name"), Guid("00000619-0000-0010-8000-00AA006D2EA4"), ComImport, ComVisible(true), TypeLibType((short) 4288)]
    public interface _User25
    {
        /// <summary>
        /// Name and ObjectTypeId are passed as VARIANTs; ObjectTypeId may be omitted.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        RightsEnum GetPermissions([In, MarshalAs(UnmanagedType.Struct)] object Name, [In] ADOX.ObjectTypeEnum ObjectType, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ObjectTypeId);
        /// <summary>
        /// An omitted Inherit argument becomes adInheritNone.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetPermissions([In, MarshalAs(UnmanagedType.Struct)] object Name, [In] ADOX.ObjectTypeEnum ObjectType, [In] ADOX.ActionEnum Action, [In] ADOX.RightsEnum Rights, [In, Optional, DefaultParameterValue(InheritTypeEnum.adInheritNone)] ADOX.InheritTypeEnum Inherit, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ObjectTypeId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void ChangePassword([In, MarshalAs(UnmanagedType.BStr)] string OldPassword, [In, MarshalAs(UnmanagedType.BStr)] string NewPassword);
    }
}
