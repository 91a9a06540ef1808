namespace Selratia.Icc;

using System.Runtime.InteropServices;
using Selratia.Icc.Abstractions;

public static unsafe partial class LittleCmsWrapper
{
    /// <summary>
    /// The table holds nGridPoints to the power inputChan, times outputChan values. For example, 33
    /// points, three inputs and four outputs gives 35937 × 4 = 143748. SetLastError makes the
    /// marshaller keep the native error code after each call, which is then read with
    /// Marshal.GetLastPInvokeError.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageAllocCLut16bit(
        nuint ContextID,
        uint nGridPoints,
        uint inputChan,
        uint outputChan,
        ushort* Table);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageAllocCLutFloat(
        nuint ContextID,
        uint nGridPoints,
        uint inputChan,
        uint outputChan,
        float* Table);

    /// <summary>
    /// Same native entry point as the typed overload. Declaring the table as void* only lets
    /// callers pass a null pointer without a typed float pointer.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageAllocCLutFloat(
        nuint ContextID,
        uint nGridPoints,
        uint inputChan,
        uint outputChan,
        void* nullPointer);

    /// <summary>
    /// clutPoints holds one grid size per input channel, so it needs at least inputChan entries.
    /// The table holds the product of those sizes times outputChan values. For example, three
    /// inputs of 17 points with three outputs gives 4913 × 3 = 14739.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageAllocCLut16bitGranular(
        nuint ContextID,
        [MarshalAs(UnmanagedType.LPArray)] uint[] clutPoints,
        uint inputChan,
        uint outputChan,
        ushort* Table);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageAllocCLutFloatGranular(
        nuint ContextID,
        [MarshalAs(UnmanagedType.LPArray)] uint[] clutPoints,
        uint inputChan,
        uint outputChan,
        float* Table);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageDup(
        nuint mpe);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsStageFree(
        nuint mpe);

    /// <summary>
    /// Returns null after the last stage in the chain.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsStageNext(
        nuint mpe);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsStageInputChannels(
        nuint mpe);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsStageOutputChannels(
        nuint mpe);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial cmsStageSignature cmsStageType(
        nuint mpe);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void* cmsStageData(
        nuint mpe);

    /// <summary>
    /// Returns non-zero on success and zero on failure. The sampler runs once per grid node, and a
    /// zero return from it stops the walk.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsStageSampleCLut16bit(
        nuint mpe,
        [MarshalAs(UnmanagedType.FunctionPtr)] cmsSAMPLER16 Sampler,
        void* Cargo,
        uint dwFlags);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsStageSampleCLutFloat(
        nuint mpe,
        [MarshalAs(UnmanagedType.FunctionPtr)] cmsSAMPLERFLOAT Sampler,
        void* Cargo,
        uint dwFlags);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint* cmsMLUalloc(
        nuint ContextID,
        uint nItems);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsMLUfree(
        nuint* mlu);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint* cmsMLUdup(
        nuint* mlu);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsMLUsetASCII(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* ASCIIString);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsMLUsetWide(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* WideString);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsMLUgetASCII(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* Buffer,
        uint BufferSize);

    /// <summary>
    /// Buffer null with size zero returns the byte count needed, terminator included, so a caller
    /// can size the buffer first.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsMLUgetWide(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* Buffer,
        uint BufferSize);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsMLUgetTranslation(
        nuint* mlu,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] LanguageCode,
        [MarshalAs(UnmanagedType.LPArray , SizeConst = 3)] char[] CountryCode,
        char* ObtainedLanguage,
        char* ObtainedCountry);

    /// <summary>
    /// n is only the starting capacity, because appending grows the list.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsAllocNamedColorList(
        nuint ContextID,
        uint n,
        uint ColorantCount,
        byte* Prefix,
        byte* Suffix);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsFreeNamedColorList(
        nuint* v);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint* cmsDupNamedColorList(
        nuint* v);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsAppendNamedColor(
        nuint v,
        byte* Name,
        [MarshalAs(UnmanagedType.LPArray)] ushort[] PCS,
        [MarshalAs(UnmanagedType.LPArray)] ushort[] Colorant);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsNamedColorCount(
        nuint* v);

    /// <summary>
    /// Returns -1 when no entry has that name, which is why this binding returns a signed int.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial int cmsNamedColorIndex(
        nuint* v,
        char* Name);

    /// <summary>
    /// nColor is zero-based and must be below cmsNamedColorCount. Any output pointer may be null to
    /// skip that field.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsNamedColorInfo(
        nuint* NamedColorList,
        uint nColor,
        char* Name,
        char* Prefix,
        char* Suffix,
        ushort* PCS,
        ushort* Colorant);

    /// <summary>
    /// The list belongs to the transform and must not be freed. Returns null when the transform has
    /// none.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint* cmsGetNamedColorList(
        nuint* xform);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial cmsSEQ* cmsAllocProfileSequenceDescription(
        nuint* ContextID,
        uint n);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial cmsSEQ* cmsDupProfileSequenceDescription(
        cmsSEQ* pseq);

    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsFreeProfileSequenceDescription(
        cmsSEQ* pseq);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nuint* cmsDictAlloc(
        nuint* ContextID);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial void cmsDictFree(
        nuint* hDict);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial nuint* cmsDictDup(
        nuint* hDict);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial uint cmsDictAddEntry(
        nuint* hDict,
        char* Name,
        char* Value,
        nuint* DisplayName,
        nuint* DisplayValue);

    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsDICTentry* cmsDictGetEntryList(
        nuint* hDict);

    /// <summary>
    /// Entries form a linked list owned by the dictionary, and null marks the end.
    /// </summary>
    [LibraryImport("lcms2", SetLastError = true, StringMarshalling = StringMarshalling.Utf8)]
    public static partial cmsDICTentry* cmsDictNextEntry(
        cmsDICTentry* e);
}
