/*
 * Asks the user for a file name in a save dialog with localized title and filter, and on OK writes
 * the bitmap as PNG after palette reduction by StaticImageConverterWin.
 */
using Selratia.Localization.Abstractions;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace C5.Windows.Utils
{
    public static class PNGSaver
    {
        public static void AskForNameAndSave(Bitmap image)
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                ValidateNames = true,  // Enables a file name validation
                Title = Literals.Instance.GetLiteral("SAVE_IMAGE_TITLE"),
                Filter = Literals.Instance.GetLiteral("SAVE_IMAGE_FILEMASK"),
                FilterIndex = 1,
                DefaultExt = "*.png",
                AddExtension = true,
                CheckPathExists = true
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The converter may return the input bitmap itself, so images with more than 256
                // colors are saved unreduced.
                StaticImageConverterWin.Convert24To8Bit(image).Save(dlg.FileName, ImageFormat.Png);
            }
            dlg.Dispose();
        }
    }
}
