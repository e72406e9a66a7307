// Stands in for the part of the WTComp ActiveX component's type library (WTCOMPLib) that
// src/WTCOMPLib and src/AxWTCOMPLib use and do not hold. Declarations only: the native component
// can't be had and COM does not run under Mono.
using System.Runtime.InteropServices;

namespace WTCOMPLib
{
    /// <summary>
    /// Source interface of progressInfo; its IID is the one _IWTCompEvents_EventProvider.Init asks for.
    /// </summary>
    [ComImport, Guid("4AE14D34-CF0E-11D3-88A5-C2FF83000000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IWTCompEvents
    {
        [DispId(1)]
        void progressInfo(int id, int pos, int total);
    }

    public delegate void _IWTCompEvents_progressInfoEventHandler(int id, int pos, int total);

    /// <summary>
    /// Marker: the given event provider holds progressInfo as plain add_/remove_ methods and the
    /// coclass holds no event, so an interface event would not compile against them.
    /// </summary>
    public interface _IWTCompEvents_Event
    {
    }

    [ComImport, Guid("4AE14D32-CF0E-11D3-88A5-C2FF83000000"), CoClass(typeof(WTCompClass))]
    public interface WTComp : IWTComp, _IWTCompEvents_Event
    {
    }
}
