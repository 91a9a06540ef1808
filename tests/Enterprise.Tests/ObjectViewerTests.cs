/*
 * Three unit tests of the 3D object viewer's material and geometry code. A transparency layer is
 * written to a typed DataSet's XML and read back. A clear-coat BRDF is evaluated through
 * reflection on its non-public spectral method. A triangle's corner normal is set without moving
 * that corner's vertex. Each test builds its own objects, so the tests share no state and need no
 * order.
 */
using System.IO;
using Selratia.Biz.ObjectViewer3D.Data;
using Selratia.Biz.ObjectViewer3D.Material;
using Xunit;
using System;
using System.Reflection;
using Selratia.Biz.ObjectViewer3D.Material.BRDF;
using Selratia.Biz.ObjectViewer3D.Objects.Geometry;

namespace Enterprise.Tests
{
    public class ObjectViewerTests
    {
        // A material layer is saved as one MaterialParameterDS row in GetParameters order and read
        // back from the set's XML by SetParameters: the values survive unchanged.
        [Fact]
        public void TransparencyParameters_RoundTripThroughMaterialParameterDsXml()
        {
            // The expected array at the assertion puts 0.5 last and IndexOfRefraction 1.5 third.
            // The float 0.25f comes back as the double 0.25, which is exact because 0.25 is a
            // power of two.
            var saved = new Transparency(true, 0.25f, 0.5) { IndexOfRefraction = 1.5, BeerLambert = true };
            var dataSet = new MaterialParameterDS();
            // Rows.Add takes the object array as the column values in order, so GetParameters must
            // list them in the table's column order.
            dataSet.Transparency.Rows.Add(saved.GetParameters());
            var xml = new StringWriter();
            // WriteXml without a mode writes the data and no schema; the fresh typed set can still
            // read it because it already defines the columns.
            dataSet.WriteXml(xml);

            var read = new MaterialParameterDS();
            read.ReadXml(new StringReader(xml.ToString()));
            var loaded = new Transparency();
            // ItemArray hands SetParameters the row's values in column order, typed by the typed
            // set's schema.
            loaded.SetParameters(read.Transparency.Rows[0].ItemArray);

            Assert.Equal(new object[] { true, 0.25, 1.5, true, 0.5 }, loaded.GetParameters());
        }

        [Fact]
        public void TheClearCoatOfDurikovicBrdf2ReflectsAndTransmitsAllLight()
        {
            // Without metal and at full paint intensity the value is the coat's R + T, which is 1.
            var spectrum = new double[31];
            for (int i = 0; i < spectrum.Length; i++)
                spectrum[i] = 0.5;
            var brdf = new DurikovicBRDF2(spectrum) { ClearCoat = true, RatioMetal = 0 };
            // The method is non-public, so it is found by name with instance and non-public flags;
            // if the name is not found, Invoke fails on the null.
            var calculate = typeof(DurikovicBRDF2).GetMethod("CalculateSpectralBRDF", BindingFlags.Instance | BindingFlags.NonPublic)!;

            // The four arguments go in the method's parameter order, and the result must equal 1
            // to three decimal places.
            Assert.Equal(1.0, (double)calculate.Invoke(brdf, new object[] { Math.PI / 3, 0.2, 0.0, 1.0 })!, 3);
        }

        [Fact]
        public void SetNormalOfATangentTriangleSetsTheCornersNormalAndKeepsItsPosition()
        {
            var triangle = new TriangleV3Fn3Ft3F(new VertexV3F(0, 0, 0), new VertexV3F(1, 0, 0), new VertexV3F(0, 1, 0));

            // Index 1 is the second corner, so n2 and v2 are checked: the normal becomes (0, 0, 1)
            // and v2 stays at (1, 0, 0).
            triangle.SetNormal(1, new VertexV3F(0, 0, 1));

            Assert.Equal(new[] { 0f, 0f, 1f }, new[] { triangle.n2.Position.X, triangle.n2.Position.Y, triangle.n2.Position.Z });
            Assert.Equal(new[] { 1f, 0f, 0f }, new[] { triangle.v2.Position.X, triangle.v2.Position.Y, triangle.v2.Position.Z });
        }
    }
}
