using System.Drawing;

namespace C5.Interfaces
{
    /// <summary>	Interface for the color preview. </summary>
    public interface IDevExpressHelper
    {
        /// <summary>   Executes the draw color preview action. </summary>
        ///
        /// <param name="graphics">     The graphics. </param>
        /// <param name="rectangle">    The rectangle. </param>
        /// <param name="backColor">    The back color. </param>
        /// <param name="colorPreview"> The color preview. </param>
        /// <param name="horizontal">   true to horizontal. </param>
        void DrawColorPreview(Graphics graphics, Rectangle rectangle, Color backColor, string colorPreview, bool horizontal);

        /// <summary>   Gets the colors of preview column. </summary>
        ///
        /// <param name="previewColumn">    The preview column. </param>
        ///
        /// <returns>   The colors of preview column. </returns>
        Color[] GetColorsOfPreviewColumn(string previewColumn);

        /// <summary>   Gets the color preview columns. </summary>
        ///
        /// <param name="colorPreview"> The color preview. </param>
        ///
        /// <returns>   The color preview columns. </returns>
        string[] GetColorPreviewColumns(string colorPreview);

        /// <summary>   Gets the color preview image. </summary>
        ///
        /// <param name="colorPreview"> The color preview. </param>
        /// <param name="width">        The width. </param>
        /// <param name="height">       The height. </param>
        ///
        /// <returns>   The color preview image. </returns>
        Image GetColorPreviewImage(string colorPreview, int width, int height);
    }
}
