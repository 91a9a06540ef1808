#region USING DIRECTIVES

using Selratia.BusinessObject;

#endregion

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    /// <summary>
    /// Interim implementation before the real COLD resolution modeling work begins
    /// This is working for RGB today but we need an implementation that delivers
    /// display colors for the whole range of resolutions that the ColorantSet
    /// can possibly produce.
    /// </summary>
    public interface IColorPreviewCalculator
    {
        /// <summary>
        /// Clear drops any cached preview colours; Calculate with force set recomputes them even
        /// when they already exist.
        /// </summary>
        void ClearColorPreview(ColorantSetBO colorantset);
        bool CalculateColorPreview(ColorantSetBO colorantset, bool force);
    }
}
