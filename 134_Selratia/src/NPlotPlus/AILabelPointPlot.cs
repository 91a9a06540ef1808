using NPlot;

namespace Selratia.NPlotPlus;

public class AILabelPointPlot : LabelPointPlot, ISelectable
{
    /// <summary>
    /// Holds the first label position seen, so it can be restored when no neighbour pushes the
    /// label.
    /// </summary>
    private LabelPointPlot.LabelPositions? originalLabelPosition;
    private readonly PointPlotGroup pointPlotGroup;

    /// <summary>
    /// Leaves the group null, so Draw does not arrange the label.
    /// </summary>
    public AILabelPointPlot()
    {
    }

    public AILabelPointPlot(Marker marker, PointPlotGroup pointPlotGroup) : base(marker)
    {
        pointPlotGroup.Add(this);
        this.pointPlotGroup = pointPlotGroup;
    }

    public AILabelPointPlot(Marker marker, object baseObj, bool selected, PointPlotGroup pointPlotGroup)
        : base(marker)
    {
        pointPlotGroup.Add(this);
        this.pointPlotGroup = pointPlotGroup;
        // DataObject is set before Selected because the marker swap only happens when a data
        // object exists.
        DataObject = baseObj;
        this.Selected = selected;
    }

    public AILabelPointPlot(Marker marker, object baseObj, bool selected, bool showLabel, PointPlotGroup pointPlotGroup)
        : this(marker, baseObj, selected, pointPlotGroup)
    {
        // None hides the label and also skips auto-arrangement in Draw.
        if(!showLabel)
            LabelTextPosition = LabelPositions.None;
    }

    public void DrawConsiderNeighborhood(System.Drawing.Graphics g, NPlot.PhysicalAxis xAxis, NPlot.PhysicalAxis yAxis)
    {
        if (!originalLabelPosition.HasValue)
            originalLabelPosition = LabelTextPosition;

        // World extent of the visible axis: world units per pixel times pixel length.
        double worldXSize = xAxis.PixelWorldLength * xAxis.PhysicalLength;
        double worldYSize = yAxis.PixelWorldLength * yAxis.PhysicalLength;

        // Compared with squared distances. For a 100 by 40 world view this is 1000, so neighbours
        // within about 31.6 units count.
        double smallArea = worldXSize * worldYSize / 4;

        TextDataAdapter textDataAdapter = new TextDataAdapter(DataSource, DataMember, TextData);
        if (textDataAdapter.Count > 0 && !string.IsNullOrEmpty(textDataAdapter[0]))
        {
            // It would be cooler to provide the proper PointPlot subclass as a type parameter instead of hard coding PointPlot
            // But not sure how to do this in C# the easy way with .cpp syntax.
            PointPlot pointPlot = this;
            PointD worldPoint = new SequenceAdapter(pointPlot.DataSource,
                pointPlot.DataMember,
                pointPlot.OrdinateData,
                pointPlot.AbscissaData)[0];

            PointD g1 = new()
            {
                X = 0,
                Y = 0,
            };

            foreach (PointPlot other in pointPlotGroup.AllPointPlots)
            {
                if (other == this) continue;

                PointD otherPoint = new SequenceAdapter(other.DataSource,
                    other.DataMember,
                    other.OrdinateData,
                    other.AbscissaData)[0];

                double dist = (otherPoint.X - worldPoint.X) * (otherPoint.X - worldPoint.X)
                    + (otherPoint.Y - worldPoint.Y) * (otherPoint.Y - worldPoint.Y);

                // Coincident points are skipped so the division by dist cannot blow up.
                if (dist > 0.001 && dist <= smallArea)
                {
                    // Dividing the offset by the squared distance gives each neighbour a weight of
                    // 1/d, so closer points dominate.
                    g1.X += (otherPoint.X - worldPoint.X) / dist;
                    g1.Y += (otherPoint.Y - worldPoint.Y) / dist;
                }
            }

            if (System.Math.Abs(g1.X) < 0.01 && System.Math.Abs(g1.Y) < 0.01)
                LabelTextPosition = this.originalLabelPosition.Value;
            else
            {
                // The angle of -g1 points away from the neighbours. Adding 382.5 (360 + 22.5)
                // keeps it positive and centres 45° sectors. For example, 0° gives 8.5, floor 8,
                // %8 = 0, and 90° gives 10.5, which becomes 2.
                int dir = ((int) System.Math.Floor(
                    ((System.Math.Atan2(-g1.Y, -g1.X) * 180/System.Math.PI) + 382.5)/45)) % 8;

                LabelTextPosition = (LabelPositions) dir;
            }
        }

        base.Draw(g, xAxis, yAxis);
    }

    /// <summary>
    /// Draw the AILabelPointPlot, moving the label used so that it does not overlap other label points.
    /// There are eight possible locations for the label (north, north-east, east, etc.).
    /// See LabelTextPosition for the enumerated type that signifies possible label locations.
    /// </summary>
    /// <param name="g">Graphics context to draw the plot on</param>
    /// <param name="xAxis">The physical x axis of the plot</param>
    /// <param name="yAxis">The physical y axis of the plot</param>
    public override void Draw(System.Drawing.Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
    {
        // New feature: group label arrangement support
        if (pointPlotGroup != null && pointPlotGroup.AutoArrangeLabels && LabelTextPosition != LabelPositions.None)
        {
            // The neighbourhood scan costs O(n) per point, so O(n²) per redraw. Larger groups use
            // the cheaper group-centre direction.
            if(pointPlotGroup.AllPointPlots.Count <= 20) // Should be subject to benchmarking but 20 sounds a good limit.
            {
                DrawConsiderNeighborhood(g, xAxis, yAxis);
                return;
            }

            if (!originalLabelPosition.HasValue)
                originalLabelPosition = LabelTextPosition;

            TextDataAdapter textDataAdapter = new TextDataAdapter(DataSource, DataMember, TextData);
            if (textDataAdapter.Count > 0 && !string.IsNullOrEmpty(textDataAdapter[0]))
            {
                // It would be cooler to provide the proper PointPlot subclass as a type parameter instead of hard coding PointPlot
                // But not sure how to do this in C# the easy way with .cpp syntax.
                PointPlot pointPlot = this;
                PointD worldPoint = new SequenceAdapter(pointPlot.DataSource,
                    pointPlot.DataMember,
                    pointPlot.OrdinateData,
                    pointPlot.AbscissaData)[0];

                // The centre is cached in the group and recomputed only after Add or Clear.
                pointPlotGroup.InitCenter();

                PointD center = pointPlotGroup.center;
                double dx = worldPoint.X - center.X;

                // 0.0222222222222 is about 1/45, and the label points away from the group centre.
                int dir = ((int) System.Math.Floor(
                    ((System.Math.Atan2(worldPoint.Y - center.Y, dx) * 180/System.Math.PI) + 382.5) * 0.0222222222222)) % 8;
                LabelTextPosition = (LabelPositions) dir;
            }
        }

        // The actual drawing
        base.Draw(g, xAxis, yAxis);
    }

    public PointD WorldPosition
    {
        get
        {
            // Each plot stands for a single point, its first data element.
            return new SequenceAdapter(DataSource,
                DataMember,
                OrdinateData,
                AbscissaData)[0];
        }
    }


    private bool allowSelection = true;

    public bool AllowSelection
    {
        get { return allowSelection; }
        set { allowSelection = value; }
    }

    private bool selected;
    private NPlot.Marker unselectedMarker;
    public bool Selected
    {
        get { return this.selected; }
        set
        {
            // The marker is swapped only on an actual change, so setting the same value twice does
            // not lose unselectedMarker.
            bool selectionChanged = this.selected != value;
            this.selected = value;

            if (selectionChanged && this.dataObject != null)
            {
                if (this.selected)
                {
                    NPlot.Marker oldMarker = this.Marker;
                    this.Marker = new Marker(Marker.MarkerType.Splus, oldMarker.Size);
                    unselectedMarker = oldMarker;
                }
                else
                {
                    // Revert to prev marker, don't just always use circle
                    Marker curMarker = this.Marker;
                    // Restores the marker from before selection; the fallback keeps the current
                    // size and colour.
                    if (unselectedMarker != null) Marker = unselectedMarker;
                    else Marker = new Marker(Marker.MarkerType.FilledCircle, curMarker.Size, curMarker.Color);
                }
            }
        }
    }

    private object dataObject;
    public object DataObject
    {
        get
        {
            return dataObject;
        }
        set
        {
            dataObject = value;
        }
    }


    public string ToolTipText
    {
        get
        {
            TextDataAdapter tda = new TextDataAdapter(this.DataSource, this.DataMember, this.TextData);
            return tda[0];
        }
        set
        {

        }
    }
}
