/*
 * Declares the Little CMS operations the ICC code calls, over wrapped profile, transform,
 * tone-curve, pipeline and stage handles. Typical use creates profiles, builds a transform between
 * two of them, runs colours through it and then deletes the transform and closes the profiles;
 * pipelines are assembled from stages and written into a profile as tags.
 */
using Selratia.Icc.Abstractions.Dtos;
using Selratia.Icc.Abstractions.Enums;

namespace Selratia.Icc.Abstractions.Interfaces;

/// <summary>
/// Colour management through Little CMS: profiles, transforms, tone curves, pipelines and tags.
/// </summary>
public interface ILcms
{
    bool CmsCloseProfile(ICmsHProfile hProfile);
    ICmsHProfile CmsCreate_sRGBProfile();
    ICmsHProfile CmsCreateLab4Profile();
    ICmsHProfile CmsCreateLab4Profile(float tempK);
    ICmsHProfile CmsCreateLab4Profile(StandardIlluminantTemperature illuminant);
    ICmsHProfile CmsCreateProfilePlaceholder();

    ICmsHTransform CmsCreateTransform(ICmsHProfile inputProfileI, ICmsHProfile outputProfileI, RenderingIntent intent);
    /// <summary>
    /// The result is handed back through the out array that the method assigns.
    /// </summary>
    void CmsDoTransform(ICmsHTransform hTransformI, double[] inColor, out double[] outColor);
    void CmsDeleteTransform(ICmsHTransform hTransform);

    /// <summary>
    /// kl, kc and kh are the CIEDE2000 weighting factors for lightness, chroma and hue; 1, 1, 1
    /// gives the standard formula.
    /// </summary>
    double CmsCie2000DeltaE(double[] var1, double[] var2, double kl, double kc, double kh);
    void CmsFloat2LabEncoded(out ushort[] wLab, double[] fLab);

    void CmsSetColorSpace(ICmsHProfile hProfile, CmsColorSpaceSignature sig);
    void CmsSetDeviceClass(ICmsHProfile hProfile, CmsProfileClassSignature sig);
    void CmsSetPcs(ICmsHProfile hProfile, CmsColorSpaceSignature pcs);
    void CmsSetPCS(ICmsHProfile hProfile, CmsColorSpaceSignature pcs);

    CmsToneCurve CmsBuildGamma(double gamma);
    CmsToneCurve CmsBuildTabulatedToneCurveFloat(float[] values);
    float CmsEvalToneCurveFloat(CmsToneCurve toneCurve, float evalPoint);

    CmsPipeline CmsPipelineAlloc(uint inputChannels, uint outputChannels);
    void CmsPipelineInsertStage(CmsPipeline pipe, CmsStageLoc loc, CmsStage stage);
    void CmsPipelineFree(CmsPipeline pipeline);
    /// <summary>
    /// The table holds outputChan values for each of nGridPoints^inputChan grid nodes: 17 points, 3
    /// in and 3 out need 17^3 × 3 = 14739 floats.
    /// </summary>
    CmsStage CmsStageAllocCLutFloat(uint nGridPoints, uint inputChan, uint outputChan, float[] table);
    CmsStage CmsStageAllocCLutFloat(uint nGridPoints, uint inputChan, uint outputChan);
    CmsStage CmsStageAllocIdentityCurves(uint nChannels);
    CmsStage CmsStageAllocToneCurves(CmsToneCurve[] toneCurves);
    /// <summary>
    /// In Little CMS the matrix has one row per output and one column per input channel, with one
    /// offset per row.
    /// </summary>
    CmsStage CmsStageAllocMatrix(int numRows, int numColumns, double[,] matrix, double[] offset);

    bool CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsCIEXYZ cmsCieXYZ);
    void CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsPipeline pipeline);
    void CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsToneCurve toneCurve);
    void CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature sig, CmsCIEXYZ[] cmsCieXYZ);
    bool CmsWriteTag(ICmsHProfile hProfile, CmsTagSignature signature, string str);

    /// <summary>
    /// Reads an XYZ tag; returns false, with a zero value, when the profile has no such tag.
    /// </summary>
    bool CmsReadTag(ICmsHProfile hProfile, CmsTagSignature sig, out CmsCIEXYZ value);
}
