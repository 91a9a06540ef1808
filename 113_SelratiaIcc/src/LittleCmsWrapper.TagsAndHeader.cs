/*
 * Declares platform-invoke bindings that let managed code call lcms2 functions which inspect and
 * edit an ICC profile's tags and header fields and map between colour-space notations. No managed
 * state is kept: every member forwards its arguments straight to the native library named by the
 * constant below, and the profile handle each call takes comes from lcms2 itself. SetLastError =
 * true lets callers read the native error code right after a call through
 * Marshal.GetLastPInvokeError.
 */
using System.Runtime.InteropServices;

namespace Selratia.Icc;

/// <summary>
/// GENERATED — DO NOT MODIFY
/// Source: include/lcms2.h
/// 
/// This file contains [LibraryImport] declarations for lcms2 API functions.
/// </summary>
public static unsafe partial class LittleCmsWrapper
{
    /// <summary>
    /// The runtime probes platform-specific forms of this bare name, such as lcms2.dll or
    /// liblcms2.so, so the native binary must be on the load path under one of them.
    /// </summary>
    const string DllName = "lcms2";

    // ========================
    // AUTO-GENERATED DECLARATIONS
    // ========================

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern nuint cmsCreateProfilePlaceholder(nuint ContextID);

    /// <summary>
    /// Returns the context pointer stored in the profile, which is the same kind of value passed as
    /// ContextID when a profile is created.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern nuint* cmsGetProfileContextID(nuint* hProfile);

    /// <summary>
    /// The count bounds the zero-based index accepted by cmsGetTagSignature, so valid indices run
    /// from 0 to count minus one.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern int cmsGetTagCount(nuint* hProfile);

    /// <summary>
    /// Enumerating tags means calling cmsGetTagCount first and then this once per index, for
    /// example indices 0 to 9 for a count of 10.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsTagSignature cmsGetTagSignature(nuint* hProfile, uint n);

    /// <summary>
    /// The uint carries a C boolean, where nonzero means the signature is present in the profile.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsIsTag(nuint* hProfile, cmsTagSignature sig);

    /// <summary>
    /// The returned pointer refers to a parsed structure whose layout depends on the tag signature,
    /// and lcms2 keeps owning that memory through the profile.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void* cmsReadTag(nuint hProfile, cmsTagSignature sig);

    /// <summary>
    /// Both overloads pass the same native argument and differ only in whether the caller holds the
    /// data address as an integer or as a pointer; a null data argument makes lcms2 remove the tag.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsWriteTag(nuint hProfile, cmsTagSignature sig, nuint data);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsWriteTag(nuint hProfile, cmsTagSignature sig, void* data);

    /// <summary>
    /// After linking, sig shares the stored data of dest instead of holding its own copy.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsLinkTag(nuint* hProfile, cmsTagSignature sig, cmsTagSignature dest);

    /// <summary>
    /// Reports which signature sig is linked to, giving zero when it has no link.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsTagSignature cmsTagLinkedTo(nuint* hProfile, cmsTagSignature sig);

    /// <summary>
    /// A call with a null Buffer returns the tag's raw size, so callers can first ask for the size
    /// N, allocate N bytes, and then call again with that buffer and N.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern int cmsReadRawTag(nuint* hProfile, cmsTagSignature sig, void* Buffer, uint BufferSize);

    /// <summary>
    /// Size gives the byte count read from data, and the bytes are stored without being parsed.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsWriteRawTag(nuint* hProfile, cmsTagSignature sig, void* data, uint Size);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsGetHeaderFlags(nuint* hProfile);

    /// <summary>
    /// Flags points to one 64-bit value that receives the header's device attributes.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsGetHeaderAttributes(nuint* hProfile, ulong* Flags);

    /// <summary>
    /// ProfileID must point to at least 16 writable bytes, the size of the ICC header profile ID
    /// field.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsGetHeaderProfileID(nuint* hProfile, byte* ProfileID);

    /// <summary>
    /// Dest receives a C struct tm, so the memory it points to must be at least that large, and a
    /// nonzero result means the date was written.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsGetHeaderCreationDateTime(nuint* hProfile, nuint* Dest);

    /// <summary>
    /// The value follows the ICC intent numbering, where 0 is perceptual and 3 is absolute
    /// colorimetric.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsGetHeaderRenderingIntent(nuint* hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetHeaderFlags(nuint* hProfile, uint Flags);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsGetHeaderManufacturer(nuint* hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetHeaderManufacturer(nuint* hProfile, uint manufacturer);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsGetHeaderModel(nuint* hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetHeaderModel(nuint* hProfile, uint model);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetHeaderAttributes(nuint* hProfile, ulong Flags);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetHeaderProfileID(nuint* hProfile, byte* ProfileID);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetHeaderRenderingIntent(nuint* hProfile, uint RenderingIntent);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsColorSpaceSignature cmsGetPCS(nuint* hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetPCS(nuint hProfile, cmsColorSpaceSignature pcs);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsColorSpaceSignature cmsGetColorSpace(nuint hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetColorSpace(nuint hProfile, cmsColorSpaceSignature sig);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsProfileClassSignature cmsGetDeviceClass(nuint* hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetDeviceClass(nuint hProfile, cmsProfileClassSignature sig);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetProfileVersion(nuint* hProfile, double Version);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern double cmsGetProfileVersion(nuint* hProfile);

    /// <summary>
    /// The encoded form packs the version as it appears in the ICC header, so version 4.3 becomes
    /// 0x04300000.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsGetEncodedICCversion(nuint* hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsSetEncodedICCversion(nuint* hProfile, uint Version);

    /// <summary>
    /// UsedDirection selects the lcms2 direction, where 0 is input, 1 is output and 2 is proof.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsIsIntentSupported(nuint* hProfile, uint Intent, uint UsedDirection);

    /// <summary>
    /// A nonzero result means the profile has the tags that lcms2 needs to treat it as matrix plus
    /// curves.
    /// </summary>
    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsIsMatrixShaper(nuint hProfile);

    [DllImport(DllName, SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsIsCLUT(nuint* hProfile, uint Intent, uint UsedDirection);

    /// <summary>
    /// Converts the numeric pixel-type notation used in lcms2 format descriptors into an ICC
    /// colour-space signature, and the next declaration maps the other way.
    /// </summary>
    [DllImport(DllName, SetLastError = true)]
    public static extern cmsColorSpaceSignature _cmsICCcolorSpace(int OurNotation);

    [DllImport(DllName, SetLastError = true)]
    public static extern int _cmsLCMScolorSpace(cmsColorSpaceSignature ProfileSpace);

    /// <summary>
    /// Gives the channel count for a colour space, for example 3 for RGB and 4 for CMYK.
    /// </summary>
    [DllImport(DllName, SetLastError = true)]
    public static extern uint cmsChannelsOf(cmsColorSpaceSignature ColorSpace);

    // SKIPPED: _cmsChannelsOf - Parameter has complex type (type: void*)

    [DllImport(DllName, SetLastError = true)]
    public static extern uint cmsFormatterForColorspaceOfProfile(nuint hProfile, uint nBytes, uint lIsFloat);

    // SKIPPED: cmsFormatterForColorspace - Parameter has complex type (type: void*)

    // SKIPPED: _cmsMAT3isIdentity - Parameter has complex type (type: void*)

    // SKIPPED: _cmsMAT3per - Parameter has complex type (type: void*)

    // SKIPPED: _cmsMAT3inverse - Parameter has complex type (type: void*)

    // SKIPPED: _cmsMAT3solve - Parameter 'b' has complex pointer type (type: void*)

    // SKIPPED: _cmsVEC3init - Parameter has complex type (type: void*)

    // SKIPPED: _cmsVEC3minus - Parameter has complex type (type: void*)

    // SKIPPED: _cmsVEC3cross - Parameter has complex type (type: void*)

    // SKIPPED: _cmsVEC3dot - Parameter has complex type (type: void*)

    // SKIPPED: _cmsVEC3length - Parameter has complex type (type: void*)

    // SKIPPED: _cmsVEC3distance - Parameter has complex type (type: void*)

    // SKIPPED: cmsGetTagTrueType - Parameter 'hProfile' has complex pointer type (type: cmsHPROFILE*)
}
