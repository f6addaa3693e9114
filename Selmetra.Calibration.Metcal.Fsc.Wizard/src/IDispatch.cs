using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    /// <summary>
    /// The COM IDispatch interface, as far as Component uses it: the type information of a live
    /// COM object, marshalled to a managed Type so its members can be read by reflection.
    /// </summary>
    [ComImport]
    [Guid("00020400-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDispatch
    {
        void GetTypeInfoCount(out uint count);

        void GetTypeInfo(uint iTInfo, int lcid,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(TypeToTypeInfoMarshaler))] out Type typeInfo);
    }
}
