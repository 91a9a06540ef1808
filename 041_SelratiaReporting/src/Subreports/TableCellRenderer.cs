using Selratia.Domain.Abstractions.Factory;
using C5.Interfaces;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Reporting.Subreports
{
    /// <summary>
    /// Table cell renderer.
    /// </summary>
    public class TableCellRenderer : XRTableCell
    {
        private readonly int preferredWidth;

        /// <summary>
        /// Constructor that defaults to string cell type.
        /// </summary>
        /// <param name="value">The value to render.</param>
        /// <param name="font">Font to use.</param>
        public TableCellRenderer(
            string value,
            Font font) : this(value, font, CellType.STRING)
        {
        }

        /// <summary>
        /// Constructor without default colors.
        /// </summary>
        /// <param name="value">The value to render.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="cellType">Specifies type of cell.</param>
        public TableCellRenderer(
            string value,
            Font font,
            CellType cellType) : this(value, font, cellType, Color.Empty, Color.Empty)
        {
        }

        /// <summary>
        /// Full constructor with no default data bindings.
        /// </summary>
        /// <param name="value">The value to render.</param>
        /// <param name="font">Font to use.</param>
        /// <param name="cellType">Specifies type of cell.</param>
        /// <param name="background">Background color.</param>
        /// <param name="foreground">Foreground color.</param>
        public TableCellRenderer(
            string value,
            Font font,
            CellType cellType,
            Color background,
            Color foreground)
        {
            // Sizing is managed by TableRenderer through the Width and Height setters below.
            CanGrow = false;

            // Set default style with these parameters
            if (background != Color.Empty)
            {
                BackColor = background;
            }

            if (foreground != Color.Empty)
            {
                ForeColor = foreground;
            }

            // A colour preview shows a picture box of the swatch instead of text, so Text, Font
            // and padding stay unset.
            if (cellType == CellType.COLOR_PREVIEW)
            {
                var devExpressHelper =
                        ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();

                var image = devExpressHelper.GetColorPreviewImage(value, 20, 20);

                var pb = new XRPictureBox();
                pb.Sizing = ImageSizeMode.StretchImage;
                pb.Image = image;
                pb.Borders = BorderSide.None;

                Controls.Add(pb);
                // Matches the 20 by 20 swatch image requested above.
                preferredWidth = 20;
            }
            else
            {
                // Set the text
                Text = value;
                // LineCount counts newline characters, so text with line breaks is rendered
                // multiline.
                if (LineCount > 1)
                {
                    Multiline = true;
                }

                Font = font;

                TextAlignment = TextAlignment.MiddleLeft;
                Padding = new PaddingInfo(5f, 5f, 0f, 0f, 96f);
                // Width at the given font before any shrinking; used by TableRenderer to size auto
                // columns.
                preferredWidth = TextRenderer.MeasureText(value, font).Width;
            }
        }

        /// <summary>
        /// Gets the preferred width of the text cell.
        /// </summary>
        public int PreferredWidth => preferredWidth;

        /// <summary>
        /// Sets the width of the cell.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int Width
        {
            set
            {
                base.Width = value;

                var found = false;
                var text = Text;
                // Drops one point at a time until the text fits or the font height reaches 6, so
                // very long text may still overflow.
                while (!found && Font.Height > 6)
                {
                    // Keep sizing down font until it fits in width
                    if (TextRenderer.MeasureText(text, Font).Width > value)
                    {
                        Font = new DXFont(Font.Name, Font.SizeInPoints - 1, Font.Style);
                    }
                    else
                    {
                        found = true;
                    }
                }

                // Apply the width to the nested controls
                foreach (XRControl c in Controls)
                {
                    // Keeps a swatch picture box as wide as the cell.
                    c.Width = value;
                }
            }
        }

        /// <summary>
        /// Gets the number of lines in the text.
        /// </summary>
        public int LineCount => Text.Split('\n').Length;

        /// <summary>
        /// Sets the height of the cell
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int Height
        {
            set
            {
                base.Height = value;

                foreach (XRControl c in Controls)
                {
                    c.Height = value;
                }
            }
        }

        /// <summary>
        /// Sets the size of the cell.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Size Size
        {
            set
            {
                base.Size = value;

                foreach (XRControl c in Controls)
                {
                    c.Size = value;
                }
            }
        }
    }
}
