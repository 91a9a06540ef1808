/*
 * Declares P/Invoke entry points into the native lcms2 (Little CMS) library for five kinds of
 * native objects: pipeline stages (colour lookup tables), multi-localized Unicode text (MLU),
 * named colour lists, profile sequence descriptions, and dictionaries. Every object is passed
 * around as a raw native pointer or pointer-sized handle, so ownership stays with the caller. Each
 * object made by an alloc or dup call must be released with the matching free call. A nested
 * object, such as a stage's data or a dictionary's entries, lives only as long as the object that
 * owns it.
 */
namespace Selratia.Icc;

using System.Runtime.InteropServices;
using Selratia.Icc.Abstractions;

public static unsafe partial class LittleCmsWrapper
{
    /// <summary>
    /// Uses the same grid size for every input dimension, so Table must hold nGridPoints^inputChan
    /// * outputChan values; for example 17 points, 3 inputs and 3 outputs need 4913 * 3 = 14739
    /// ushorts. A zero handle means allocation failed.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageAllocCLut16bit(
        nuint ContextID,
        uint nGridPoints,
        uint inputChan,
        uint outputChan,
        ushort* Table);

    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageAllocCLutFloat(
        nuint ContextID,
        uint nGridPoints,
        uint inputChan,
        uint outputChan,
        float* Table);

    /// <summary>
    /// Same native function as the float overload above; the untyped pointer lets callers pass null
    /// without declaring a float buffer.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageAllocCLutFloat(
        nuint ContextID,
        uint nGridPoints,
        uint inputChan,
        uint outputChan,
        void* nullPointer);

    /// <summary>
    /// clutPoints gives one grid size per input channel, so it needs at least inputChan elements;
    /// with {9, 17, 33} the table has 9 * 17 * 33 = 5049 nodes, each holding outputChan values.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageAllocCLut16bitGranular(
        nuint ContextID,
        [MarshalAs(UnmanagedType.LPArray)] uint[] clutPoints,
        uint inputChan,
        uint outputChan,
        ushort* Table);

    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageAllocCLutFloatGranular(
        nuint ContextID,
        [MarshalAs(UnmanagedType.LPArray)] uint[] clutPoints,
        uint inputChan,
        uint outputChan,
        float* Table);

    /// <summary>
    /// The copy belongs to the caller and is independent of the source stage; release it with
    /// cmsStageFree.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageDup(
        nuint mpe);

    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsStageFree(
        nuint mpe);

    /// <summary>
    /// Walks the stages of a pipeline in order; a zero result marks the last stage.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsStageNext(
        nuint mpe);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsStageInputChannels(
        nuint mpe);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsStageOutputChannels(
        nuint mpe);

    [DllImport("lcms2", SetLastError = true)]
    public static extern cmsStageSignature cmsStageType(
        nuint mpe);

    /// <summary>
    /// Points into memory owned by the stage, valid only while the stage lives; its layout depends
    /// on the kind reported by cmsStageType.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern void* cmsStageData(
        nuint mpe);

    /// <summary>
    /// The delegate is marshalled as a native function pointer and is called once per grid node;
    /// Cargo is handed unchanged to every call, so it can carry caller state through the sampling.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsStageSampleCLut16bit(
        nuint mpe,
        [MarshalAs(UnmanagedType.FunctionPtr)] cmsSAMPLER16 Sampler,
        void* Cargo,
        uint dwFlags);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsStageSampleCLutFloat(
        nuint mpe,
        [MarshalAs(UnmanagedType.FunctionPtr)] cmsSAMPLERFLOAT Sampler,
        void* Cargo,
        uint dwFlags);

    /// <summary>
    /// The returned pointer owns native memory; release it, and any copy from cmsMLUdup, with
    /// cmsMLUfree.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint* cmsMLUalloc(
        nuint ContextID,
        uint nItems);

    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsMLUfree(
        nuint* mlu);

    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint* cmsMLUdup(
        nuint* mlu);

    /// <summary>
    /// Language and country codes are marshalled as fixed arrays of three elements.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsMLUsetASCII(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        string ASCIIString);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsMLUsetWide(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* WideString);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsMLUgetASCII(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        sbyte* Buffer,
        uint BufferSize);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsMLUgetWide(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* Buffer,
        uint BufferSize);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsMLUgetTranslation(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        sbyte* ObtainedLanguage,
        sbyte* ObtainedCountry);

    /// <summary>
    /// n sets the initial capacity and ColorantCount the number of device values stored per colour;
    /// release the list with cmsFreeNamedColorList.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint cmsAllocNamedColorList(
        nuint ContextID,
        uint n,
        uint ColorantCount,
        byte* Prefix,
        byte* Suffix);

    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsFreeNamedColorList(
        nuint* v);

    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint* cmsDupNamedColorList(
        nuint* v);

    /// <summary>
    /// PCS carries the three PCS values for the colour, and Colorant carries up to ColorantCount
    /// device values.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsAppendNamedColor(
        nuint v,
        byte* Name,
        [MarshalAs(UnmanagedType.LPArray)] ushort[] PCS,
        [MarshalAs(UnmanagedType.LPArray)] ushort[] Colorant);

    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsNamedColorCount(
        nuint* v);

    /// <summary>
    /// The signed int return leaves room for a negative result when no colour matches Name.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern int cmsNamedColorIndex(
        nuint* v,
        string Name);

    /// <summary>
    /// Writes the fields of the colour at index nColor into the supplied buffers; each buffer must
    /// be large enough for the field it receives.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern uint cmsNamedColorInfo(
        nuint* NamedColorList,
        uint nColor,
        sbyte* Name,
        sbyte* Prefix,
        sbyte* Suffix,
        ushort* PCS,
        ushort* Colorant);

    /// <summary>
    /// The returned list belongs to the transform and is not freed separately.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern nuint* cmsGetNamedColorList(
        nuint* xform);

    /// <summary>
    /// Returns a typed cmsSEQ pointer, so managed code can read the sequence's fields directly;
    /// release it with cmsFreeProfileSequenceDescription.
    /// </summary>
    [DllImport("lcms2", SetLastError = true)]
    public static extern cmsSEQ* cmsAllocProfileSequenceDescription(
        nuint* ContextID,
        uint n);

    [DllImport("lcms2", SetLastError = true)]
    public static extern cmsSEQ* cmsDupProfileSequenceDescription(
        cmsSEQ* pseq);

    [DllImport("lcms2", SetLastError = true)]
    public static extern void cmsFreeProfileSequenceDescription(
        cmsSEQ* pseq);

    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern nuint* cmsDictAlloc(
        nuint* ContextID);

    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern void cmsDictFree(
        nuint* hDict);

    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern nuint* cmsDictDup(
        nuint* hDict);

    /// <summary>
    /// Name and Value are passed as raw char pointers, so the strings must stay pinned or otherwise
    /// fixed in memory for the duration of the call.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern uint cmsDictAddEntry(
        nuint* hDict,
        char* Name,
        char* Value,
        nuint* DisplayName,
        nuint* DisplayValue);

    /// <summary>
    /// Entries belong to the dictionary and become invalid after cmsDictFree; iterate by calling
    /// cmsDictNextEntry until it returns null.
    /// </summary>
    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsDICTentry* cmsDictGetEntryList(
        nuint* hDict);

    [DllImport("lcms2", SetLastError = true, CharSet = CharSet.Ansi)]
    public static extern cmsDICTentry* cmsDictNextEntry(
        cmsDICTentry* e);
}
