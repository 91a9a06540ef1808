// Stand-in written for this project for DevExpress (DevExpress.Portable): padding as the rich text
// editor's views take it.
namespace DevExpress.Portable;

/// <summary>Padding of a view.</summary>
public struct PortablePadding
{
    public PortablePadding(int left, int top, int right, int bottom)
    {
        Left = left; Top = top; Right = right; Bottom = bottom;
    }

    public int Left { get; }
    public int Top { get; }
    public int Right { get; }
    public int Bottom { get; }

    public System.Windows.Forms.Padding ToPadding() => new System.Windows.Forms.Padding(Left, Top, Right, Bottom);
}
