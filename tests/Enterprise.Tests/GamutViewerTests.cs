using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using CIELab3D.ConvexHull;
using OpenTK.GLControl;
using Selratia.Biz.GamutViewer3D;
using Selratia.Mosaic.CIELab3D;
using Xunit;

namespace Enterprise.Tests
{
    public class GamutViewerTests
    {
        // A gamut is built on the 3D engine as the gamut viewer's controller builds it (hull at alpha
        // 100, points in the plain colour) and its point cloud is replaced in one go, as
        // UpdateCollection does. The gamut reports the Lab extremes of the cloud, which are the
        // corners of the hull the engine triangulates from that cloud, and its info string.
        [Fact]
        public void GamutOverLabPoints_ReportsTheHullsLabExtremes()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Without a GL context (the control's Init has not run) the engine keeps the hull
                // and clouds the gamut registers and builds them once Init runs.
                var engine = new Engine(new GLControl());
                var gamut = new Gamut(engine, Color.FromArgb(100, Color.Orange), Color.Orange);
                var changed = new List<string>();
                gamut.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

                // The corners of L 30..70, a -20..25, b -10..40 and two samples inside.
                var corners = (from l in new[] { 30f, 70f } from a in new[] { -20f, 25f } from b in new[] { -10f, 40f }
                               select new VertexV3F(l, a, b)).ToList();
                var points = corners.Concat(new[] { new VertexV3F(50, 0, 10), new VertexV3F(45, 5, 20) }).ToList();
                gamut.VertexCollectionPoints.ReplaceRange(points);

                Assert.Equal(new[] { 70f, 25f, 40f, 30f, -20f, -10f },
                             new[] { gamut.MaxL, gamut.MaxA, gamut.MaxB, gamut.MinL, gamut.MinA, gamut.MinB });
                Assert.Equal("Max L:\t70.00\tMin L:\t30.00" + Environment.NewLine +
                             "Max A:\t25.00\tMin A:\t-20.00" + Environment.NewLine +
                             "Max B:\t40.00\tMin B:\t-10.00", gamut.LabMinMaxInfoString);
                Assert.Contains("LabMinMaxInfoString", changed);

                // The hull over the gamut's cloud is spanned by the eight corners alone.
                var hullVertices = ConvexHull.GetTriangulatedHull(VertexV3F.ToArray(gamut.VertexCollectionPoints))
                                             .SelectMany(t => new[] { t.v1, t.v2, t.v3 }).Distinct().ToList();
                Assert.Equal(8, hullVertices.Count);
                Assert.All(corners, c => Assert.Contains(c, hullVertices));

                gamut.Dispose();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
