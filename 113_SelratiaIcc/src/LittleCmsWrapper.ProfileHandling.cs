/*
 * Declares P/Invoke bindings into the native Little CMS (lcms2) library for reading profile
 * metadata, building I/O handlers, and opening, saving, closing and synthesizing ICC profiles.
 * Profiles and handlers come back as opaque native handles, typed as UIntPtr or UIntPtr*, which
 * callers pass back into later calls and release with cmsCloseProfile or cmsCloseIOhandler. Every
 * binding sets SetLastError, so Marshal.GetLastWin32Error can be read right after a call.
 * Functions ending in THR take an explicit context handle, while their plain counterparts use the
 * library's default context.
 */
using System;
using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// Returns a pixel-format code for the profile's connection space, where nBytes is the bytes
    /// per channel and a nonzero lIsFloat selects floating point.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsFormatterForPCSOfProfile(UIntPtr* hProfile, uint nBytes, uint lIsFloat);

    /// <summary>
    /// The language and country arrays are passed as pointers to their first element. Text is
    /// written into Buffer as wide characters, limited by BufferSize, and a null Buffer makes the
    /// call return the size needed.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsGetProfileInfo(UIntPtr hProfile, cmsInfoType Info, byte[] LanguageCode, byte[] CountryCode, char* Buffer, uint BufferSize);

    /// <summary>
    /// Same query as cmsGetProfileInfo, but it writes single-byte text into an sbyte buffer and
    /// takes the codes as marshaled strings.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsGetProfileInfoASCII(UIntPtr* hProfile, cmsInfoType Info, string LanguageCode, string CountryCode, sbyte* Buffer, uint BufferSize);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsOpenIOhandlerFromFile(UIntPtr* ContextID, string FileName, string AccessMode);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsOpenIOhandlerFromStream(UIntPtr* ContextID, UIntPtr* Stream);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsOpenIOhandlerFromMem(UIntPtr* ContextID, void* Buffer, uint size, string AccessMode);

    /// <summary>
    /// This handler discards written data while tracking the size, so saving a profile through it
    /// measures that profile without producing output.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsOpenIOhandlerFromNULL(UIntPtr* ContextID);

    /// <summary>
    /// Returns nonzero when the handler closed successfully, and the handle must not be reused
    /// afterwards.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsCloseIOhandler(UIntPtr* io);

    /// <summary>
    /// Computes the profile's MD5 digest and stores it in the ID field of the profile header.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern uint cmsMD5computeID(UIntPtr* hProfile);

    /// <summary>
    /// CharSet applies only to string parameters, so these byte arrays go over unchanged
    /// and must already be UTF-8 with a trailing zero byte.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static unsafe extern UIntPtr cmsOpenProfileFromFile([In] byte[] ICCProfile, [In] byte[] sAccess);

    /// <summary>
    /// Unlike the byte[] overload above, this one marshals string paths as ANSI strings.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static unsafe extern UIntPtr cmsOpenProfileFromFileTHR(UIntPtr* ContextID, string ICCProfile, string sAccess);

    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static unsafe extern UIntPtr cmsOpenProfileFromStream(UIntPtr* ICCProfile, string sAccess);

    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static unsafe extern UIntPtr cmsOpenProfileFromStreamTHR(UIntPtr* ContextID, UIntPtr* ICCProfile, string sAccess);

    /// <summary>
    /// MemPtr must stay fixed for the whole call, and dwSize must be the byte length of the profile
    /// it points to.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsOpenProfileFromMem")]
    public static unsafe extern UIntPtr cmsOpenProfileFromMem(byte* MemPtr, uint dwSize);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsOpenProfileFromMemTHR")]
    public static unsafe extern UIntPtr cmsOpenProfileFromMemTHR(UIntPtr* ContextID, void* MemPtr, uint dwSize);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsOpenProfileFromIOhandlerTHR")]
    public static unsafe extern UIntPtr cmsOpenProfileFromIOhandlerTHR(UIntPtr* ContextID, UIntPtr* io);

    /// <summary>
    /// Returns nonzero on success, and the handle is invalid after the call.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsCloseProfile")]
    public static extern uint cmsCloseProfile(UIntPtr hProfile);

    /// <summary>
    /// No CharSet applies here either, so FileName must already hold encoded bytes ending in a zero
    /// byte.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToFile")]
    public static unsafe extern uint cmsSaveProfileToFile(UIntPtr hProfile, byte[] FileName);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToStream")]
    public static unsafe extern uint cmsSaveProfileToStream(UIntPtr* hProfile, UIntPtr* Stream);

    /// <summary>
    /// Use this overload once the buffer is allocated, with BytesNeeded set to the buffer's
    /// capacity.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToMem")]
    public static unsafe extern uint cmsSaveProfileToMem(UIntPtr hProfile, byte* MemPtr, uint* BytesNeeded);

    /// <summary>
    /// Same entry point, but it takes the buffer as a plain pointer-sized value so UIntPtr.Zero can
    /// be passed. That first call only writes the required size into BytesNeeded, and the caller
    /// then allocates the buffer and calls again.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToMem")]
    public static unsafe extern uint cmsSaveProfileToMem(UIntPtr hProfile, UIntPtr MemPtr, uint* BytesNeeded);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToIOhandler")]
    public static unsafe extern uint cmsSaveProfileToIOhandler(UIntPtr* hProfile, UIntPtr* io);

    /// <summary>
    /// TransferFunction holds three tone-curve handles in red, green, blue order.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateRGBProfileTHR")]
    public static unsafe extern UIntPtr* cmsCreateRGBProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint, cmsCIExyYTRIPLE* Primaries, UIntPtr[] TransferFunction);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateRGBProfile")]
    public static unsafe extern UIntPtr* cmsCreateRGBProfile(cmsCIExyY* WhitePoint, cmsCIExyYTRIPLE* Primaries, UIntPtr[] TransferFunction);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateGrayProfileTHR")]
    public static unsafe extern UIntPtr* cmsCreateGrayProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint, UIntPtr TransferFunction);

    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateGrayProfile")]
    public static unsafe extern UIntPtr* cmsCreateGrayProfile(cmsCIExyY* WhitePoint, UIntPtr TransferFunction);

    /// <summary>
    /// TransferFunctions supplies one tone-curve handle for each channel of ColorSpace.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateLinearizationDeviceLinkTHR")]
    public static unsafe extern UIntPtr* cmsCreateLinearizationDeviceLinkTHR(UIntPtr* ContextID, cmsColorSpaceSignature ColorSpace, UIntPtr[] TransferFunctions);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateLinearizationDeviceLink(cmsColorSpaceSignature ColorSpace, UIntPtr[] TransferFunctions);

    /// <summary>
    /// Limit is the total ink coverage expressed as a percentage.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateInkLimitingDeviceLinkTHR(UIntPtr* ContextID, cmsColorSpaceSignature ColorSpace, double Limit);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateInkLimitingDeviceLink(cmsColorSpaceSignature ColorSpace, double Limit);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateLab2ProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateLab2Profile(cmsCIExyY* WhitePoint);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateLab4ProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr cmsCreateLab4Profile(cmsCIExyY* WhitePoint);

    /// <summary>
    /// Same entry point, typed so callers can pass IntPtr.Zero instead of a white point, which the
    /// library treats as D50.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern UIntPtr cmsCreateLab4Profile(IntPtr nullPointer);

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateXYZProfileTHR(UIntPtr* ContextID);

    [DllImport("lcms2", SetLastError = true)]
    public static extern UIntPtr cmsCreateXYZProfile();

    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreate_sRGBProfileTHR(UIntPtr* ContextID);

    [DllImport("lcms2", SetLastError = true)]
    public static extern UIntPtr cmsCreate_sRGBProfile();

    /// <summary>
    /// nLUTPoints sets the grid size per axis. Bright, Contrast, Hue and Saturation are the
    /// adjustments, and TempSrc and TempDest are white-point temperatures in kelvin.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static unsafe extern UIntPtr* cmsCreateBCHSWabstractProfileTHR(UIntPtr* ContextID, int nLUTPoints, double Bright, double Contrast, double Hue, double Saturation, int TempSrc, int TempDest);
}
