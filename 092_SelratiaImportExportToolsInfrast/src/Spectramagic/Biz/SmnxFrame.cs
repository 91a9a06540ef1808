/*
 * Holds the values of the frame section: the file version, list window placement, split and tab
 * settings, grid and search grid sizes, and a further block of short and int values from Tag to
 * Rgbquad. Setting FileVersion also parses it into Version, so code can compare versions through
 * Version instead of the text.
 */
using System;

namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxFrame
{
    private string fileVersion;
    /// <summary>
    /// Setting the text always replaces Version as well: "3.1" gives 3.1, while null, "3" (the
    /// parser needs at least major and minor) or "abc" all fall back to 0.0 instead of throwing.
    /// </summary>
    public string FileVersion
    {
        get => this.fileVersion;
        set
        {
            this.fileVersion = value;
            try
            {
                // Throwing for null sends it through the same fallback as malformed text.
                Version = new Version(fileVersion ?? throw new NullReferenceException());
            }
            catch
            {
                // Any parse failure, including a component too large for an int, yields 0.0, so
                // Version is never left at an older value after a failed set.
                Version = new Version(0, 0);
            }
        }
    }

    /// <summary>
    /// Null until FileVersion is first set; assigning Version directly doesn't update FileVersion,
    /// so the two can diverge.
    /// </summary>
    public Version Version { get; set; }
    public short ShowListWindow { get; set; }
    public short ListWindowStyle { get; set; }
    public int WindowLeftPosition { get; set; }
    public int ListWindowTopPosition { get; set; }
    public int ListWindowWidth { get; set; }
    public int ListWindowsHeight { get; set; }
    public int SplitXPosition { get; set; }
    public int SplitYPosition { get; set; }
    public int CanvasWindowsTabCount { get; set; }
    public int TabCountValue { get; set; }
    public int TabViewType { get; set; }
    public string TabViewString { get; set; }
    public int CurrentTabValue { get; set; }
    public short GridListWidthSize { get; set; }
    public short GridListWidthData { get; set; }
    public short GridListHeightSize { get; set; }
    public short GridListHeightData { get; set; }
    public short GridCategoryWidthSize { get; set; }
    public short GridCategoryWidthData { get; set; }
    public short GridCategoryHeightSize { get; set; }
    public short GridCategoryHeightData { get; set; }
    public short SearchGridWidthSize { get; set; }
    public short SearchGridWidthData { get; set; }
    public short SearchGridHeightSize { get; set; }
    public short SearchGridHeightData { get; set; }
    public int Tag { get; set; }
    public short Bm { get; set; }
    public int Nr90058 { get; set; }
    public short Nr0 { get; set; }
    public short Nr01 { get; set; }
    public int OffBits { get; set; }
    public int Size { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public short Planes1 { get; set; }
    public short BitCount32 { get; set; }
    public int Compression0 { get; set; }
    public int SizeImage { get; set; }
    public int XPelsPerMeter { get; set; }
    public int YPelsPerMeter { get; set; }
    public int ClrUsed { get; set; }
    public int ClrImportant { get; set; }
    public int Rgbquad { get; set; }
}
