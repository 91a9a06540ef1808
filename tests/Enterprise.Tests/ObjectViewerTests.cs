using System.IO;
using Selratia.Biz.ObjectViewer3D.Data;
using Selratia.Biz.ObjectViewer3D.Material;
using Xunit;

namespace Enterprise.Tests
{
    public class ObjectViewerTests
    {
        // A material layer is saved as one MaterialParameterDS row in GetParameters order and read
        // back from the set's XML by SetParameters: the values survive unchanged.
        [Fact]
        public void TransparencyParameters_RoundTripThroughMaterialParameterDsXml()
        {
            var saved = new Transparency(true, 0.25f, 0.5) { IndexOfRefraction = 1.5, BeerLambert = true };
            var dataSet = new MaterialParameterDS();
            dataSet.Transparency.Rows.Add(saved.GetParameters());
            var xml = new StringWriter();
            dataSet.WriteXml(xml);

            var read = new MaterialParameterDS();
            read.ReadXml(new StringReader(xml.ToString()));
            var loaded = new Transparency();
            loaded.SetParameters(read.Transparency.Rows[0].ItemArray);

            Assert.Equal(new object[] { true, 0.25, 1.5, true, 0.5 }, loaded.GetParameters());
        }
    }
}
