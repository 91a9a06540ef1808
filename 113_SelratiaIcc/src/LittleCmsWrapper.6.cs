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
    /// The runtime probes for this name with platform prefixes and suffixes, such as lcms2.dll or
    /// liblcms2.so. Because every import sets SetLastError, read Marshal.GetLastPInvokeError right
    /// after a call, before another P/Invoke overwrites it.
    /// </summary>
    const string DllName = "lcms2";

    // ========================
    // AUTO-GENERATED DECLARATIONS
    // ========================

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nuint cmsCreateProfilePlaceholder(nuint ContextID);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nuint* cmsGetProfileContextID(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial int cmsGetTagCount(nuint* hProfile);

    /// <summary>
    /// n is a zero-based index below cmsGetTagCount.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsTagSignature cmsGetTagSignature(nuint* hProfile, uint n);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsIsTag(nuint* hProfile, cmsTagSignature sig);

    /// <summary>
    /// The returned pointer belongs to the profile and stays valid only while the profile is open.
    /// Never free it. It is null when the tag is absent or cannot be read.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void* cmsReadTag(nuint hProfile, cmsTagSignature sig);

    /// <summary>
    /// Passing null data deletes the tag instead of writing it. Otherwise the library serializes
    /// the pointed-to structure into the profile.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsWriteTag(nuint hProfile, cmsTagSignature sig, nuint data);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsWriteTag(nuint hProfile, cmsTagSignature sig, void* data);

    /// <summary>
    /// After linking, reading sig returns the data of dest rather than a copy of its own.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsLinkTag(nuint* hProfile, cmsTagSignature sig, cmsTagSignature dest);

    /// <summary>
    /// Zero means sig is not linked to another tag.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsTagSignature cmsTagLinkedTo(nuint* hProfile, cmsTagSignature sig);

    /// <summary>
    /// With Buffer null the call only reports the tag's size, so read in two calls: a size of 120
    /// means allocate 120 bytes, then call again with BufferSize 120. Zero means failure.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial int cmsReadRawTag(nuint* hProfile, cmsTagSignature sig, void* Buffer, uint BufferSize);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsWriteRawTag(nuint* hProfile, cmsTagSignature sig, void* data, uint Size);

    /// <summary>
    /// Bit 0x1 marks an embedded profile, and bit 0x2 limits use to embedded data.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsGetHeaderFlags(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsGetHeaderAttributes(nuint* hProfile, ulong* Flags);

    /// <summary>
    /// ProfileID is the 16-byte header ID, so the buffer must hold at least 16 bytes.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsGetHeaderProfileID(nuint* hProfile, byte* ProfileID);

    /// <summary>
    /// Nonzero means the header date was decoded into Dest.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsGetHeaderCreationDateTime(nuint* hProfile, nuint* Dest);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsGetHeaderRenderingIntent(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetHeaderFlags(nuint* hProfile, uint Flags);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsGetHeaderManufacturer(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetHeaderManufacturer(nuint* hProfile, uint manufacturer);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsGetHeaderModel(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetHeaderModel(nuint* hProfile, uint model);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetHeaderAttributes(nuint* hProfile, ulong Flags);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetHeaderProfileID(nuint* hProfile, byte* ProfileID);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetHeaderRenderingIntent(nuint* hProfile, uint RenderingIntent);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsColorSpaceSignature cmsGetPCS(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetPCS(nuint hProfile, cmsColorSpaceSignature pcs);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsColorSpaceSignature cmsGetColorSpace(nuint hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetColorSpace(nuint hProfile, cmsColorSpaceSignature sig);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsProfileClassSignature cmsGetDeviceClass(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetDeviceClass(nuint hProfile, cmsProfileClassSignature sig);

    /// <summary>
    /// The version is a decimal, and its encoded form packs major and minor digits into the high
    /// bytes. Setting 4.3 gives cmsGetEncodedICCversion 0x04300000.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetProfileVersion(nuint* hProfile, double Version);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial double cmsGetProfileVersion(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsGetEncodedICCversion(nuint* hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsSetEncodedICCversion(nuint* hProfile, uint Version);

    /// <summary>
    /// Intent is 0 to 3 (perceptual, relative colorimetric, saturation, absolute colorimetric).
    /// UsedDirection is 0 for input, 1 for output and 2 for proof.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsIsIntentSupported(nuint* hProfile, uint Intent, uint UsedDirection);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsIsMatrixShaper(nuint hProfile);

    [LibraryImport(DllName, SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsIsCLUT(nuint* hProfile, uint Intent, uint UsedDirection);

    /// <summary>
    /// Maps between the library's PT_ pixel-type notation and ICC signatures, in opposite
    /// directions. Zero means no mapping.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true)]
    public static partial cmsColorSpaceSignature _cmsICCcolorSpace(int OurNotation);

    [LibraryImport(DllName, SetLastError = true)]
    public static partial int _cmsLCMScolorSpace(cmsColorSpaceSignature ProfileSpace);

    /// <summary>
    /// RGB gives 3 and CMYK gives 4.
    /// </summary>
    [LibraryImport(DllName, SetLastError = true)]
    public static partial uint cmsChannelsOf(cmsColorSpaceSignature ColorSpace);

    // SKIPPED: _cmsChannelsOf - Parameter has complex type (type: void*)

    [LibraryImport(DllName, SetLastError = true)]
    public static partial uint cmsFormatterForColorspaceOfProfile(nuint hProfile, uint nBytes, uint lIsFloat);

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
