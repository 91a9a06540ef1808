/*
 * Shrinks a bitmap to an indexed format when it has few enough colors. It reads 24bpp pixels,
 * collects colors in an IndexedPalette and writes 8-bit palette indices. Images with 16 colors or
 * fewer are repacked into 4bpp, images with more than 256 colors are returned unchanged, and
 * inputs that are already indexed are returned as they are.
 */
using C5.Utils;
using System.Drawing;
using System.Drawing.Imaging;
namespace C5.Windows.Utils
{
    public static class StaticImageConverterWin
    {
        public static unsafe Bitmap Convert24To8Bit(Bitmap inputImage)
        {
            if (inputImage.PixelFormat == PixelFormat.Format8bppIndexed ||
               inputImage.PixelFormat == PixelFormat.Format4bppIndexed ||
               inputImage.PixelFormat == PixelFormat.Format1bppIndexed)
            {
                return inputImage;
            }

            IndexedPalette palette = new IndexedPalette();

            int width = inputImage.Width;
            int height = inputImage.Height;
            Rectangle lockRect = new Rectangle(0, 0, width, height);
            BitmapData lockData = inputImage.LockBits(lockRect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            Bitmap outputImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            BitmapData outputData = outputImage.LockBits(lockRect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            // Scanning stops as soon as the palette passes 256 colors; the partial 8-bit output is
            // then discarded.
            for (int y = 0; (y < height && palette.NumberOfColors <= 256); y++)
            {
                byte* inputLinePtr = (byte*)lockData.Scan0 + y * lockData.Stride;
                byte* putputLinePtr = (byte*)outputData.Scan0 + y * outputData.Stride;
                int inputIndex = 0;

                for (int x = 0; (x < width && palette.NumberOfColors <= 256); x++)
                {
                    // depends on which Bytearrangement is used during 24bppRGB conversion
                    int color = (inputLinePtr[inputIndex + 2] << 16) + *((ushort*)(inputLinePtr + inputIndex));
                    short paletteIndex = palette.AddColor(color);
                    putputLinePtr[x] = (byte)paletteIndex;
                    inputIndex += 3; // for 24btRGB size wise it will always be 3 bytes
                }
            }
            
            inputImage.UnlockBits(lockData);

            Bitmap finalImage;
            if (palette.NumberOfColors > 256) // if full 24bit return as is
            {
                finalImage = inputImage;

            }
            else if (palette.NumberOfColors <= 16) // if less or equal 16 then change format during palette usage 
            {                                      // (method also changes indices to nibles)
                // necessary because their is no method to change the pixelformat
                Bitmap bm16 = new Bitmap(width, height, PixelFormat.Format4bppIndexed);
                BitmapData data16 = bm16.LockBits(lockRect, ImageLockMode.WriteOnly, PixelFormat.Format4bppIndexed);
                for (int j = 0; j < height; j++)
                {
                    byte* bm8LinePtr = (byte*)outputData.Scan0 + j * outputData.Stride;
                    byte* bm4LinePtr = (byte*)data16.Scan0 + j * data16.Stride;
                    // Packs two 8-bit indices per byte, the first in the high nibble. Example:
                    // indices 3 and 10 give (3<<4)+10 = 0x3A. On odd widths the last low nibble is
                    // 0.
                    for (int i = 0; i < width; i = i + 2)
                    {
                        byte first = bm8LinePtr[i];
                        byte second = 0;
                        if (i + 1 < width)
                            second = (bm8LinePtr + i)[1];
                        bm4LinePtr[i / 2] = (byte)((first << 4) + second);
                    }
                }
                bm16.UnlockBits(data16);
                finalImage = bm16;
            }
            else
            {
                finalImage = outputImage;
            }
            // Only indexed results get the palette; the unchanged 24-bit input does not.
            if (palette.NumberOfColors <= 256)
                palette.SetPaletteTo(finalImage);

            // Unlocked only now because the 4bpp repacking reads outputData.
            outputImage.UnlockBits(outputData);

            return finalImage;
        }
    }
}
