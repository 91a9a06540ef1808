using System;
using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    /// <summary>
    /// nBytes is bytes per channel; a nonzero lIsFloat asks for a floating-point format. A zero
    /// return means no formatter matched.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial uint cmsFormatterForPCSOfProfile(UIntPtr* hProfile, uint nBytes, uint lIsFloat);

    /// <summary>
    /// Language and country codes are two-letter codes stored in three-byte arrays ending in zero.
    /// With a null Buffer, the return value is the buffer size needed in bytes.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial uint cmsGetProfileInfo(UIntPtr hProfile, cmsInfoType Info, byte[] LanguageCode, byte[] CountryCode, char* Buffer, uint BufferSize);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial uint cmsGetProfileInfoASCII(UIntPtr* hProfile, cmsInfoType Info, char* LanguageCode, char* CountryCode, char* Buffer, uint BufferSize);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsOpenIOhandlerFromFile(UIntPtr* ContextID, char* FileName, char* AccessMode);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsOpenIOhandlerFromStream(UIntPtr* ContextID, UIntPtr* Stream);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsOpenIOhandlerFromMem(UIntPtr* ContextID, void* Buffer, uint size, char* AccessMode);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsOpenIOhandlerFromNULL(UIntPtr* ContextID);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial uint cmsCloseIOhandler(UIntPtr* io);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial uint cmsMD5computeID(UIntPtr* hProfile);

    /// <summary>
    /// StringMarshalling applies only to string parameters, so these byte arrays go over unchanged
    /// and must already be UTF-8 with a trailing zero byte.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial UIntPtr cmsOpenProfileFromFile([In] byte[] ICCProfile, [In] byte[] sAccess);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial UIntPtr cmsOpenProfileFromFileTHR(UIntPtr* ContextID, char* ICCProfile, char* sAccess);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial UIntPtr cmsOpenProfileFromStream(UIntPtr* ICCProfile, char* sAccess);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static unsafe partial UIntPtr cmsOpenProfileFromStreamTHR(UIntPtr* ContextID, UIntPtr* ICCProfile, char* sAccess);

    /// <summary>
    /// A zero handle means the bytes could not be parsed as a profile. Any other handle must be
    /// released with cmsCloseProfile.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsOpenProfileFromMem")]
    public static unsafe partial UIntPtr cmsOpenProfileFromMem(byte* MemPtr, uint dwSize);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsOpenProfileFromMemTHR")]
    public static unsafe partial UIntPtr cmsOpenProfileFromMemTHR(UIntPtr* ContextID, void* MemPtr, uint dwSize);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsOpenProfileFromIOhandlerTHR")]
    public static unsafe partial UIntPtr cmsOpenProfileFromIOhandlerTHR(UIntPtr* ContextID, UIntPtr* io);

    /// <summary>
    /// Closing the same handle twice, or using it after closing, is undefined on the native side.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsCloseProfile")]
    public static partial uint cmsCloseProfile(UIntPtr hProfile);

    /// <summary>
    /// FileName follows the same rule: UTF-8 bytes ending in a zero byte. A nonzero return means
    /// the profile was written.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToFile")]
    public static unsafe partial uint cmsSaveProfileToFile(UIntPtr hProfile, byte[] FileName);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToStream")]
    public static unsafe partial uint cmsSaveProfileToStream(UIntPtr* hProfile, UIntPtr* Stream);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToMem")]
    public static unsafe partial uint cmsSaveProfileToMem(UIntPtr hProfile, byte* MemPtr, uint* BytesNeeded);

    /// <summary>
    /// This overload shares the native entry point so IntPtr.Zero can be passed as MemPtr; lcms2
    /// then only writes the profile's size to BytesNeeded. Call it once to learn the size, allocate
    /// that many bytes, then call the byte* overload.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToMem")]
    public static unsafe partial uint cmsSaveProfileToMem(UIntPtr hProfile, UIntPtr MemPtr, uint* BytesNeeded);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsSaveProfileToIOhandler")]
    public static unsafe partial uint cmsSaveProfileToIOhandler(UIntPtr* hProfile, UIntPtr* io);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateRGBProfileTHR")]
    public static unsafe partial UIntPtr* cmsCreateRGBProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint, cmsCIExyYTRIPLE* Primaries, UIntPtr[] TransferFunction);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateRGBProfile")]
    public static unsafe partial UIntPtr* cmsCreateRGBProfile(cmsCIExyY* WhitePoint, cmsCIExyYTRIPLE* Primaries, UIntPtr[] TransferFunction);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateGrayProfileTHR")]
    public static unsafe partial UIntPtr* cmsCreateGrayProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint, UIntPtr TransferFunction);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateGrayProfile")]
    public static unsafe partial UIntPtr* cmsCreateGrayProfile(cmsCIExyY* WhitePoint, UIntPtr TransferFunction);

    [LibraryImport("lcms2", SetLastError = true, EntryPoint = "cmsCreateLinearizationDeviceLinkTHR")]
    public static unsafe partial UIntPtr* cmsCreateLinearizationDeviceLinkTHR(UIntPtr* ContextID, cmsColorSpaceSignature ColorSpace, UIntPtr[] TransferFunctions);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateLinearizationDeviceLink(cmsColorSpaceSignature ColorSpace, UIntPtr[] TransferFunctions);

    /// <summary>
    /// Limit is a percentage of total ink; lcms2 clamps it to 0..400.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateInkLimitingDeviceLinkTHR(UIntPtr* ContextID, cmsColorSpaceSignature ColorSpace, double Limit);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateInkLimitingDeviceLink(cmsColorSpaceSignature ColorSpace, double Limit);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateLab2ProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateLab2Profile(cmsCIExyY* WhitePoint);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateLab4ProfileTHR(UIntPtr* ContextID, cmsCIExyY* WhitePoint);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr cmsCreateLab4Profile(cmsCIExyY* WhitePoint);

    /// <summary>
    /// Passing IntPtr.Zero makes lcms2 use its default D50 white point; the other overload needs a
    /// real cmsCIExyY.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial UIntPtr cmsCreateLab4Profile(IntPtr nullPointer);

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateXYZProfileTHR(UIntPtr* ContextID);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial UIntPtr cmsCreateXYZProfile();

    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreate_sRGBProfileTHR(UIntPtr* ContextID);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial UIntPtr cmsCreate_sRGBProfile();

    /// <summary>
    /// TempSrc and TempDest are white-point temperatures in kelvin, and nLUTPoints sets the grid
    /// size per axis.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial UIntPtr* cmsCreateBCHSWabstractProfileTHR(UIntPtr* ContextID, int nLUTPoints, double Bright, double Contrast, double Hue, double Saturation, int TempSrc, int TempDest);
}
