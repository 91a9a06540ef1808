using System.Runtime.InteropServices;

namespace Selratia.Icc;

public static partial class LittleCmsWrapper
{
    // cmsBool  CMSEXPORT        cmsCIECAM02Forward(cmsHANDLE hModel, const cmsCIEXYZ* pIn, cmsJCh* pOut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial void cmsCIECAM02Forward(nuint* hModel, cmsCIEXYZ* pIn, cmsJCh* pOut);

    // cmsBool  CMSEXPORT        cmsCIECAM02Reverse(cmsHANDLE hModel, const cmsJCh* pIn, cmsCIEXYZ* pOut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial void cmsCIECAM02Reverse(nuint* hModel, cmsJCh* pIn, cmsCIEXYZ* pOut);

    // cmsToneCurve*     CMSEXPORT cmsBuildSegmentedToneCurve(cmsContext ContextID,
    //                                                 cmsUInt32Number nSegments,
    //                                               const cmsCurveSegment Segments[]);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsBuildSegmentedToneCurve(nuint* ContextID, int nSegments, cmsCurveSegment[] Segments);

    // cmsToneCurve*     CMSEXPORT cmsBuildParametricToneCurve(cmsContext ContextID, cmsInt32Number Type, const cmsFloat64Number Params[]);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsBuildParametricToneCurve(nuint ContextID, int Type, double[] Params);

    // cmsToneCurve*               CMSEXPORT cmsBuildGamma(cmsContext ContextID, cmsFloat64Number Gamma);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsBuildGamma(nuint ContextID, double Gamma);

    // cmsToneCurve*     CMSEXPORT cmsBuildTabulatedToneCurve16(cmsContext ContextID, cmsUInt32Number nEntries, const cmsUInt16Number values[]);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsBuildTabulatedToneCurve16(nuint* ContextID, int nEntries, ushort[] values);

    // cmsToneCurve*     CMSEXPORT cmsBuildTabulatedToneCurveFloat(cmsContext ContextID, cmsUInt32Number nEntries, const cmsFloat32Number values[]);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsBuildTabulatedToneCurveFloat(nuint* ContextID, uint nEntries, float[] values);

    // void                CMSEXPORT cmsFreeToneCurve(cmsToneCurve* Curve);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsFreeToneCurve(nuint Curve);

    // void                CMSEXPORT cmsFreeToneCurveTriple(cmsToneCurve* Curve[3]);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial void cmsFreeToneCurveTriple(nuint[] Curve);

    // cmsToneCurve*     CMSEXPORT cmsDupToneCurve(const cmsToneCurve* Src);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsDupToneCurve(nuint Src);

    // cmsToneCurve*    CMSEXPORT cmsReverseToneCurve(const cmsToneCurve* InGamma);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsReverseToneCurve(nuint InGamma);

    // cmsToneCurve*     CMSEXPORT cmsReverseToneCurveEx(cmsInt32Number nResultSamples, const cmsToneCurve* InGamma);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsReverseToneCurveEx(int nResultSamples, nuint InGamma);

    // cmsToneCurve* CMSEXPORT cmsJoinToneCurve(cmsContext ContextID,
    //                                                   const cmsToneCurve* X,
    //                                                   const cmsToneCurve* Y, cmsUInt32Number nPoints);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsJoinToneCurve(nuint* ContextID, nuint X, nuint Y, uint nPoints);

    // cmsBool  CMSEXPORT cmsSmoothToneCurve(cmsToneCurve* tab, cmsFloat64Number lambda);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsSmoothToneCurve(nuint Tab, double lambda);

    // cmsFloat32Number CMSEXPORT cmsEvalToneCurveFloat(const cmsToneCurve* Curve, cmsFloat32Number v);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial float cmsEvalToneCurveFloat(nuint Curve, float v);

    // cmsUInt16Number CMSEXPORT cmsEvalToneCurve16(const cmsToneCurve* Curve, cmsUInt16Number v);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial ushort cmsEvalToneCurve16(nuint Curve, ushort v);

    // cmsBool     CMSEXPORT cmsIsToneCurveMultisegment(const cmsToneCurve* InGamma);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsIsToneCurveMultisegment(nuint InGamma);

    // CMSAPI cmsBool    CMSEXPORT    cmsIsToneCurveLinear(const cmsToneCurve* Curve);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsIsToneCurveLinear(nuint Curve);

    // cmsBool      CMSEXPORT cmsIsToneCurveMonotonic(const cmsToneCurve* t);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsIsToneCurveMonotonic(nuint t);

    // cmsBool      CMSEXPORT cmsIsToneCurveDescending(const cmsToneCurve* t);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsIsToneCurveDescending(nuint t);

    // cmsInt32Number CMSEXPORT cmsGetToneCurveParametricType(const cmsToneCurve* t);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial int cmsGetToneCurveParametricType(nuint t);

    // cmsFloat64Number  CMSEXPORT cmsEstimateGamma(const cmsToneCurve* t, cmsFloat64Number Precision);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial double cmsEstimateGamma(nuint t, double Precision);

    // cmsUInt32Number CMSEXPORT cmsGetToneCurveEstimatedTableEntries(const cmsToneCurve* t);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsGetToneCurveEstimatedTableEntries(nuint t);

    // const cmsUInt16Number* CMSEXPORT cmsGetToneCurveEstimatedTable(const cmsToneCurve* t);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial ushort* cmsGetToneCurveEstimatedTable(nuint t);

    // cmsPipeline*     CMSEXPORT cmsPipelineAlloc(cmsContext ContextID, cmsUInt32Number InputChannels, cmsUInt32Number OutputChannels);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsPipelineAlloc(nuint ContextID, uint InputChannels, uint OutputChannels);

    // void             CMSEXPORT cmsPipelineFree(cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsPipelineFree(nuint lut);

    // cmsPipeline*    CMSEXPORT cmsPipelineDup(const cmsPipeline* Orig);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsPipelineDup(nuint Orig);

    // cmsContext       CMSEXPORT cmsGetPipelineContextID(const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint* cmsGetPipelineContextID(nuint lut);

    // cmsUInt32Number  CMSEXPORT cmsPipelineInputChannels(const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsPipelineInputChannels(nuint lut);

    // cmsUInt32Number  CMSEXPORT cmsPipelineOutputChannels(const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsPipelineOutputChannels(nuint lut);

    // cmsUInt32Number  CMSEXPORT cmsPipelineStageCount(const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsPipelineStageCount(nuint lut);

    // cmsStage*        CMSEXPORT cmsPipelineGetPtrToFirstStage(const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsPipelineGetPtrToFirstStage(nuint lut);

    // cmsStage*        CMSEXPORT cmsPipelineGetPtrToLastStage(const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial nuint cmsPipelineGetPtrToLastStage(nuint lut);

    // void CMSEXPORT cmsPipelineEval16(const cmsUInt16Number In[], cmsUInt16Number Out[], const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial void cmsPipelineEval16([In] ushort[] In, [Out] ushort[] Out, nuint lut);

    // void CMSEXPORT cmsPipelineEvalFloat(const cmsFloat32Number In[], cmsFloat32Number Out[], const cmsPipeline* lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial void cmsPipelineEvalFloat([In] float[] In, [Out] float[] Out, nuint lut);

    // cmsBool CMSEXPORT cmsPipelineEvalReverseFloat(const cmsFloat32Number Target[],
    //                                                  cmsFloat32Number Result[],
    //                                                  cmsFloat32Number Hint[],
    //                                                  const cmsPipeline*     lut);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial uint cmsPipelineEvalReverseFloat([In] float[] Target, [Out] float[] Result, [In] float[] Hint, nuint lut);

    // cmsBool CMSEXPORT cmsPipelineCat(cmsPipeline* l1, const cmsPipeline* l2);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsPipelineCat(nuint l1, nuint l2);

    // CMSAPI cmsBool  CMSEXPORT cmsPipelineSetSaveAs8bitsFlag(cmsPipeline* lut, cmsBool On);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial uint cmsPipelineSetSaveAs8bitsFlag(nuint lut, uint On);

    // cmsBool CMSEXPORT cmsPipelineInsertStage(cmsPipeline* lut, cmsStageLoc loc, cmsStage* mpe);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsPipelineInsertStage(nuint lut, cmsStageLoc loc, nuint mpe);

    // CMSAPI void CMSEXPORT cmsPipelineUnlinkStage(cmsPipeline* lut, cmsStageLoc loc, cmsStage** mpe);
    [LibraryImport("lcms2", SetLastError = true)]
    public static partial void cmsPipelineUnlinkStage(nuint lut, cmsStageLoc loc, nuint mpe);

    // cmsStage*   CMSEXPORT cmsStageAllocIdentity(cmsContext ContextID, cmsUInt32Number nChannels);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsStageAllocIdentity(nuint ContextID, uint nChannels);

    // cmsStage*   CMSEXPORT cmsStageAllocToneCurves(cmsContext ContextID, cmsUInt32Number nChannels, cmsToneCurve* const Curves[]);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsStageAllocToneCurves(nuint ContextID, uint nChannels, nuint[] Curves);

    // cmsStage*   CMSEXPORT cmsStageAllocMatrix(cmsContext ContextID, cmsUInt32Number Rows, cmsUInt32Number Cols,
    //                                       const cmsFloat64Number*  Matrix, const cmsFloat64Number* Offset);
    [LibraryImport("lcms2", SetLastError = true)]
    public static unsafe partial nuint cmsStageAllocMatrix(nuint ContextID, uint Rows, uint Cols, double* Matrix, double* Offset);
}
