/*
 * Parses a product setup reply into an M3ApProductSetup. Fixed fields come first, then a spectrum
 * whose length comes from the caller's SpectrumFormat. Four XYZ triples and two light values
 * follow, and last comes a counted list of tile views. Each parser call moves Offset on, so the
 * order of reads must match the instrument's layout exactly.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using TelbeTro.Services;
using TelbeTro.Tuples;
using System.Text;

namespace TelbeTro
{
    internal class ProductSetupM3ApParameter : M3ApBaseParameter
    {
        public ProductSetupM3ApParameter(byte[] bytes, SpectrumFormat spectrumFormat) : base(bytes)
        {
            var setupIndex = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            var setupLabel = M3ApCommandParser.StringItem(Ascii, ref Offset);
            var productStandardType = M3ApStandardType.FromCode((byte)M3ApCommandParser.ByteItem(Ascii, ref Offset));
            var apertureSize = (byte)M3ApCommandParser.ByteItem(Ascii, ref Offset);
            var sampleBackingDefaultState = M3ApCommandParser.BooleanItem(Ascii, ref Offset);

            // Reads exactly ValuesCount values; a SpectrumFormat that does not match the
            // instrument shifts every later field.
            var fourSpectra = M3ApCommandParser.SingleItems(Ascii, spectrumFormat.ValuesCount, ref Offset);

            var xYzBlack = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var xYzWhite = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var xYzRed = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var xYzGreen = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var casLight = M3ApCommandParser.SingleItem(Ascii, ref Offset);
            var customLight = M3ApCommandParser.SingleItem(Ascii, ref Offset);
            // The tile count comes before the tiles, and zero yields an empty list. Each tile
            // takes nine reads, so two tiles take eighteen.
            var miniScanEzTileCount = M3ApCommandParser.NibbleItem(Ascii, ref Offset);
            var miniScanEzData = new List<MiniScanEzDataView>();
            for (int i = 0; i < miniScanEzTileCount; i++)
            {
                // Each tile is read in this order: number, visibility, viewing mode, light source,
                // color scale, color index, shade block, then upper and lower tolerance.
                var tileNumber = (byte)M3ApCommandParser.NibbleItem(Ascii, ref Offset);
                var isTileVisible = M3ApCommandParser.BooleanItem(Ascii, ref Offset);
                var viewingMode = M3ApDisplayType.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
                var lightSource = M3ApIllumObs.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
                var colorScale = M3ApColorScale.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
                var colorIndex = M3ApColorIndex.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
                var shadeBlock = M3ApShadeBlocks.FromNum(M3ApCommandParser.NibbleItem(Ascii, ref Offset));
                
                var upperTolerance = M3ApCommandParser.SingleItem(Ascii, ref Offset);
                var lowerTolerance = M3ApCommandParser.SingleItem(Ascii, ref Offset);

                var tileData = new MiniScanEzDataView(
                    tileNumber,
                    isTileVisible,
                    viewingMode,
                    lightSource,
                    colorScale,
                    colorIndex,
                    shadeBlock,
                    upperTolerance,
                    lowerTolerance);
                miniScanEzData.Add(tileData);

            }

            var productSetupData = new M3ApProductSetup(
                setupIndex,
                setupLabel,
                productStandardType,
                apertureSize,
                sampleBackingDefaultState,
                fourSpectra,
                xYzBlack,
                xYzWhite,
                xYzRed,
                xYzGreen,
                casLight,
                customLight,
                miniScanEzData);
            ProductSetup = productSetupData;
        }

        public M3ApProductSetup ProductSetup { get; }
    }
}
