/*
 * Immutable record of one converted artwork image: OID, file name with extension, pixel size, MIME
 * type, encoded bytes and linked standards. The byte array is kept as given, so any later change
 * made through another reference to it shows through ImageBlob.
 */
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Windows.Biz.BrandMigration
{
    public class ConvertedImage : IConvertedImage
    {
        public ConvertedImage(
            Guid oid,
            string name,
            int height,
            int width,
            string mimeType,
            byte[] imageBlob,
            IReadOnlyCollection<IConvertedImageStandard> imageStandards)
        {
            Oid = oid;
            Name = name;
            Height = height;
            Width = width;
            MimeType = mimeType;
            ImageBlob = imageBlob;
            ImageStandards = imageStandards;
        }

        public Guid Oid { get; }
        public string Name { get; }
        public int Height { get; }
        public int Width { get; }
        public string MimeType { get; }
        public byte[] ImageBlob { get; }
        public IReadOnlyCollection<IConvertedImageStandard> ImageStandards { get; }
    }
}
