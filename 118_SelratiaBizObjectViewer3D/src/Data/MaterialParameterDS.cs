using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Biz.ObjectViewer3D.Data
{
    /// <summary>
    /// Hand-kept part of the typed DataSet: a material is saved as the set's XML, deflated and
    /// Base64-encoded by the program's stream compressor, and read back from that text.
    /// </summary>
    public partial class MaterialParameterDS
    {
        private static IStreamCompressor StreamCompressor => ServiceLocator.ObjectFactory.Create<IStreamCompressor>();

        public string GetCompressedData()
        {
            return StreamCompressor.Compress(this);
        }

        public static MaterialParameterDS FromData(string data)
        {
            return StreamCompressor.DeCompressToDataSet<MaterialParameterDS>(data);
        }
    }
}
