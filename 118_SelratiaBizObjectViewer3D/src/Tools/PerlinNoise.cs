/*
 * Produces a grayscale bitmap of tiling value noise. A seeded grid of random values in [-1, 1),
 * one per pixel, is sampled for each octave by blending neighbouring cells bilinearly, wrapping at
 * the edges. Each octave doubles the frequency and multiplies the amplitude by persistance. The
 * sum is clamped to [-1, 1], mapped to 0..255, and then limited to [minRgbValue, maxRgbValue].
 */
using System;
using System.Drawing;

namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public static class PerlinNoise
    {

        public static Bitmap Generate(int width, int height, int maxRgbValue, int minRgbValue, float frequency,
            float amplitude, float persistance, int octaves, int seed)
        {
            var retVal = new Bitmap(width, height);
            var noise = GenerateNoise(seed, width, height);
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    var value = GetValue(x, y, width, height, frequency, amplitude, persistance, octaves, noise);
                    // For example, a summed value of 0.2 gives (0.2*0.5+0.5)*255 = 153 before the
                    // min and max clamp.
                    var grayValue = MathFunctions.Clamp((int)((value * 0.5f + 0.5f) * 255.0f), minRgbValue,
                        maxRgbValue);
                    retVal.SetPixel(x, y, Color.FromArgb(grayValue, grayValue, grayValue));
                }
            }
            return retVal;
        }

        private static float GetValue(int x, int y, int width, int height,
            float frequency, float amplitude, float persistance, int octaves, float[,] noise)
        {
            var value = 0.0f;

            for (var i = 0; i < octaves; i++)
            {
                value += GetSmoothNoise(x * frequency, y * frequency, width, height, noise) * amplitude;
                frequency *= 2.0f;
                amplitude *= persistance;
            }

            value = MathFunctions.Clamp(value, -1.0f, 1.0f);
            return value;
        }

        private static float GetSmoothNoise(float x, float y, int width, int height, float[,] noise)
        {
            // (x1, y1) is the truncated cell and (x2, y2) the cell before it, both wrapped modulo
            // the size. For example, with x = 10.3 and width 8, x1 = 2 gets weight 0.3 and x2 = 1
            // gets weight 0.7.
            var deltaX = x - (int)x;
            var deltaY = y - (int)y;
            var x1 = (((int)x + width) % width);
            var y1 = (((int)y + height) % height);
            var x2 = (((int)x + width - 1) % width);
            var y2 = (((int)y + height - 1) % height);

            var value = 0.0f;
            value += deltaX * deltaY * noise[x1, y1];
            value += deltaX * (1.0f - deltaY) * noise[x1, y2];
            value += (1.0f - deltaX) * deltaY * noise[x2, y1];
            value += (1.0f - deltaX) * (1.0f - deltaY) * noise[x2, y2];
            return value;
        }

        private static float[,] GenerateNoise(int seed, int width, int height)
        {
            var noise = new float[width, height];
            // A fixed seed fixes the grid, so the same seed and parameters give the same bitmap.
            var rnd = new Random(seed);
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    noise[x, y] = ((float)rnd.NextDouble() - 0.5f) * 2.0f;

                }
            }
            return noise;
        }
    }
}
