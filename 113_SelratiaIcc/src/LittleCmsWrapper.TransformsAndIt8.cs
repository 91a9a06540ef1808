using System.Runtime.InteropServices;

namespace Selratia.Icc;

#pragma warning disable IDE1006 // Naming Style
/// <summary>
/// A wrapper class for interacting with the Little CMS (lcms2)
/// </summary>
public static partial class LittleCmsWrapper
{
    /// <summary>
    /// cmsCreateBCHSWabstractProfile - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateBCHSWabstractProfile",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsCreateBCHSWabstractProfile(
        int nLUTPoints,
        double Bright,
        double Contrast,
        double Hue,
        double Saturation,
        int TempSrc,
        int TempDest);

    /// <summary>
    /// cmsCreateNULLProfileTHR - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateNULLProfileTHR",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsCreateNULLProfileTHR(nuint* ContextID);

    /// <summary>
    /// cmsCreateNULLProfile - A special virtual profile for special purposes.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateNULLProfile",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern nuint cmsCreateNULLProfile();

    /// <summary>
    /// cmsTransform2DeviceLink - Converts a transform into a device link profile.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsTransform2DeviceLink",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsTransform2DeviceLink(
        nuint* hTransform,
        double Version,
        uint dwFlags);

    /// <summary>
    /// cmsGetSupportedIntents - Utility for getting intent text description.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetSupportedIntents",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsGetSupportedIntents(
        uint nMax,
        uint* Codes,
        sbyte** Descriptions);

    /// <summary>
    /// Representa un cmsFLAGS_GRIDPOINTS.
    /// </summary>
    public static uint cmsFLAGS_GRIDPOINTS(uint n)
    {
        return (n & 0xFFu) << cmsMAXCHANNELS;
    }

    /// <summary>
    /// cmsCreateTransformTHR - Transforms gets colors from Input to Output space. If Input or Output are marked as floating point, then cmsDoTransform behaves as if all buffers were RAW 0..1.0 cell contents.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateTransformTHR",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint cmsCreateTransformTHR(
        nuint* ContextID,
        nuint* Input,
        uint InputFormat,
        nuint* Output,
        uint OutputFormat,
        uint Intent,
        uint dwFlags);

    /// <summary>
    /// cmsCreateTransform - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateTransform",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern nuint cmsCreateTransform(
        nuint Input,
        uint InputFormat,
        nuint Output,
        uint OutputFormat,
        uint Intent,
        uint dwFlags);

    /// <summary>
    /// cmsCreateProofingTransformTHR - This is just like cmsCreateTransform, but supporting cmsFLAGS_SOFTPROOFING/cmsFLAGS_GAMUTCHECK.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateProofingTransformTHR",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint cmsCreateProofingTransformTHR(
        nuint* ContextID,
        nuint* Input,
        uint InputFormat,
        nuint* Output,
        uint OutputFormat,
        nuint* Proofing,
        uint Intent,
        uint ProofingIntent,
        uint dwFlags);

    /// <summary>
    /// cmsCreateProofingTransform - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateProofingTransform",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern nuint cmsCreateProofingTransform(
        nuint Input,
        uint InputFormat,
        nuint Output,
        uint OutputFormat,
        nuint Proofing,
        uint Intent,
        uint ProofingIntent,
        uint dwFlags);

    /// <summary>
    /// cmsCreateMultiprofileTransformTHR - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateMultiprofileTransformTHR",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint cmsCreateMultiprofileTransformTHR(
        nuint* ContextID,
        nuint*[] hProfiles,
        uint nProfiles,
        uint InputFormat,
        uint OutputFormat,
        uint Intent,
        uint dwFlags);

    /// <summary>
    /// cmsCreateMultiprofileTransform - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateMultiprofileTransform",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint cmsCreateMultiprofileTransform(
        nuint*[] hProfiles,
        uint nProfiles,
        uint InputFormat,
        uint OutputFormat,
        uint Intent,
        uint dwFlags);

    /// <summary>
    /// cmsCreateExtendedTransform - More complex but flexible transform creation.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsCreateExtendedTransform",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsCreateExtendedTransform(
        nuint* ContextID,
        uint nProfiles,
        nuint*[] hProfiles,
        uint[] BPC,
        uint[] Intents,
        double[] AdaptationStates,
        nuint* hGamutProfile,
        uint nGamutPCSposition,
        uint InputFormat,
        uint OutputFormat,
        uint dwFlags);

    /// <summary>
    /// cmsDeleteTransform - Remove a transform object.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsDeleteTransform",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern void cmsDeleteTransform(nuint hTransform);

    /// <summary>
    /// cmsDoTransform - Transform a bitmap line by line. Number of pixels is same than size.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsDoTransform",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern void cmsDoTransform(
        nuint Transform,
        void* InputBuffer,
        void* OutputBuffer,
        uint Size);

    /// <summary>
    /// cmsDoTransformStride - Transform a bitmap by lines, allowing to skip bytes at the end of each line. This is handy on video for example, where there are extra bytes at the end of each row
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsDoTransformStride",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern void cmsDoTransformStride(
        nuint* Transform,
        void* InputBuffer,
        void* OutputBuffer,
        uint Size,
        uint Stride);

    /// <summary>
    /// cmsSetAlarmCodes - Set alarm codes for out of gamut conditions. Use these constants to construct the marking color.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsSetAlarmCodes",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern void cmsSetAlarmCodes(
        ushort[] NewAlarm);

    /// <summary>
    /// cmsGetAlarmCodes - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetAlarmCodes",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern void cmsGetAlarmCodes(
        ushort[] NewAlarm);

    /// <summary>
    /// cmsSetAdaptationState - Sets the global adaptation state.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsSetAdaptationState",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern double cmsSetAdaptationState(double d);

    /// <summary>
    /// cmsGetTransformContextID - Retrieve context ID.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetTransformContextID",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsGetTransformContextID(nuint* hTransform);

    /// <summary>
    /// cmsGetTransformInputFormat - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetTransformInputFormat",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern uint cmsGetTransformInputFormat(nuint hTransform);

    /// <summary>
    /// cmsGetTransformOutputFormat - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetTransformOutputFormat",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static extern uint cmsGetTransformOutputFormat(nuint hTransform);

    /// <summary>
    /// cmsChangeBuffersFormat - Can be used when the input changes but the format is the same.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsChangeBuffersFormat",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsChangeBuffersFormat(
        nuint* hTransform,
        uint InputFormat,
        uint OutputFormat);

    /// <summary>
    /// cmsGetPostScriptColorResource - Writes the PostScript color resource of the given type for the given profile to an IO handler. Operates in the given context.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetPostScriptColorResource",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsGetPostScriptColorResource(
        nuint* ContextID,
        cmsPSResourceType Type,
        nuint* hProfile,
        uint Intent,
        uint dwFlags,
        nuint* io);

    /// <summary>
    /// cmsGetPostScriptCSA - Get CSA by using ASCII output. Returns the number of bytes that can be written, including a terminator. Buffer can be NULL, in which case, only length is computed.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetPostScriptCSA",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsGetPostScriptCSA(
        nuint* ContextID,
        nuint* hProfile,
        uint Intent,
        uint dwFlags,
        void* Buffer,
        uint dwBufferLen);

    /// <summary>
    /// cmsGetPostScriptCRD - Returns the PostScript color rendering dictionary for the given profile.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsGetPostScriptCRD",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsGetPostScriptCRD(
        nuint* ContextID,
        nuint* hProfile,
        uint Intent,
        uint dwFlags,
        void* Buffer,
        uint dwBufferLen);

    /// <summary>
    /// cmsIT8Alloc - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8Alloc",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsIT8Alloc(nuint* ContextID);

    /// <summary>
    /// cmsIT8Free - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8Free",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern void cmsIT8Free(nuint* hIT8);

    /// <summary>
    /// cmsIT8TableCount - Get how many tabled does contain current sheet.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8TableCount",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8TableCount(nuint* hIT8);

    /// <summary>
    /// cmsIT8SetTable - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetTable",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern int cmsIT8SetTable(nuint* hIT8, uint nTable);

    /// <summary>
    /// cmsIT8LoadFromFile - Loads a whole IT8 sheet.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8LoadFromFile",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsIT8LoadFromFile(nuint* ContextID, string cFileName);

    /// <summary>
    /// cmsIT8LoadFromMem - Load IT8 from memory block.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8LoadFromMem",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsIT8LoadFromMem(nuint* ContextID, void* Ptr, uint len);

    /// <summary>
    /// cmsIT8LoadFromIOhandler - Load from a generic IO handler.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8LoadFromIOhandler",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern nuint* cmsIT8LoadFromIOhandler(nuint* ContextID, nuint* io);

    /// <summary>
    /// cmsIT8SaveToFile - Saves whole in-memory CGATS to a external file.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SaveToFile",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SaveToFile(nuint* hIT8, string cFileName);

    /// <summary>
    /// cmsIT8SaveToMem - Saves whole in-memory CGATS to a memory block. @return TRUE on success false on error
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SaveToMem",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SaveToMem(
        nuint* hIT8,
        void* MemPtr,
        uint* BytesNeeded);

    /// <summary>
    /// cmsIT8GetSheetType - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8GetSheetType",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern sbyte* cmsIT8GetSheetType(nuint* hIT8);

    /// <summary>
    /// cmsIT8SetSheetType - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetSheetType",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetSheetType(nuint* hIT8, string Type);

    /// <summary>
    /// cmsIT8SetComment - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetComment",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetComment(nuint* hIT8, string cComment);

    /// <summary>
    /// cmsIT8SetPropertyStr - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetPropertyStr",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetPropertyStr(nuint* hIT8, string cProp, string Str);

    /// <summary>
    /// cmsIT8SetPropertyDbl - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetPropertyDbl",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetPropertyDbl(
        nuint* hIT8,
        string cProp,
        double Val);

    /// <summary>
    /// cmsIT8SetPropertyHex - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetPropertyHex",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetPropertyHex(nuint* hIT8, string cProp, uint Val);

    /// <summary>
    /// cmsIT8SetPropertyMulti - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetPropertyMulti",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetPropertyMulti(
        nuint* hIT8,
        string Key,
        string SubKey,
        string Buffer);

    /// <summary>
    /// cmsIT8SetPropertyUncooked - Bypass declarar inline en clases static.
    /// </summary>
    [DllImport(
        "lcms2",
        EntryPoint = "cmsIT8SetPropertyUncooked",
        SetLastError = true,
        CharSet = CharSet.Ansi)
    ]
    public static unsafe extern uint cmsIT8SetPropertyUncooked(nuint* hIT8, string Key, string Buffer);
}
#pragma warning restore IDE1006 // Naming Style
