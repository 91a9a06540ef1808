/*
 * Turns a classic brand, loaded by OID through BrandImpl, into an immutable tree: the brand, one
 * SKU per design row with its properties, images and standards, and per-sample measurement points
 * on each image. ConvertAsync walks the tree top-down through Properties and Skus, which call
 * Images and Standards. Images calls ImageStandards, MeasurementPoints and MeasurementPoint.
 * Artwork pixels are shrunk to fit within 1024 pixels and encoded to bytes. All of this runs
 * synchronously and is returned as an already completed task.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.C15;
using Selratia.Domain.Tuples.BrandAndDesign;
using C5.Interfaces;
using MimeTypeFileEnding = Selratia.Domain.Constants.MimeTypeFileEnding;

namespace C15.Windows.Biz.BrandMigration
{
    public class ClassicBrandToBrandAndDesignConverter : IClassicBrandToBrandAndDesignConverter
    {
        /// <summary>
        /// Builds the whole result before returning, so any exception from loading, casting or
        /// encoding is thrown directly from this call rather than through the returned task.
        /// </summary>
        public Task<IConvertedBrand> ConvertAsync(
            Guid classicBrandOid,
            ClassicBrandConversionSettings classicBrandConversionSettings,
            IProgress<ProgressInformation> progress,
            CancellationToken ct
        )
        {
            var brandImpl = new BrandImpl(classicBrandOid);
            // A null BrandRow is treated as a failed load and stops the conversion before any
            // design is read.
            if (brandImpl.BrandRow == null)
            {
                throw new Exception($"Loading of brand '{classicBrandOid}' failed.");
            }

            var brand = new ConvertedBrand(
                brandImpl.OID,
                brandImpl.Name,
                brandImpl.ID,
                brandImpl.Memo,
                brandImpl.Status,
                brandImpl.Folder.OID,
                Properties(brandImpl.Properties),
                Skus(brandImpl)
            );

            return Task.FromResult<IConvertedBrand>(brand);
        }

        /// <summary>
        /// Keys each property row by PropertyType_ID and turns null values into empty strings;
        /// ToDictionary throws if two rows share a PropertyType_ID.
        /// </summary>
        private Dictionary<string, string> Properties(Selratia.Biz.Interfaces.ICustomPropertyContainer customPropertyContainer)
        {
            return customPropertyContainer.PropertiesDS.Property.ToDictionary(
                i => i.PropertyType_ID,
                i => (!i.IsValueNull() ? i.Value : "")
            );
        }

        /// <summary>
        /// Builds one SKU per design row, in row order, with an empty id and the design state
        /// mapped through BrandLifeCycleStatus.GetStatus.
        /// </summary>
        private List<ConvertedSku> Skus(BrandImpl brandImpl)
        {
            var convertedSkus = new List<ConvertedSku>();
            
            foreach (var designRow in brandImpl.DesignDs.Design)
            {
                var designImpl = new DesignImpl(designRow);
                
                var convertedSku = new ConvertedSku(
                    designRow.Design_OID,
                    designRow.Name,
                    "",
                    designRow.Memo,
                    BrandLifeCycleStatus.GetStatus(designRow.State),
                    Properties(designImpl.CustomProperties),
                    Images(designImpl),
                    Standards(designImpl)
                );
                
                convertedSkus.Add(convertedSku);
            }

            return convertedSkus;
        }

        /// <summary>
        /// Joins the sample OIDs linked directly to the design with those referenced by its artwork
        /// samples. The HashSet keeps a sample used in both places only once, and its enumeration
        /// order is not the source order.
        /// </summary>
        private List<ConvertedStandard> Standards(DesignImpl designImpl)
        {
            var sampleOids = designImpl.Samples.Select(i => i.OID).ToArray();
            
            var sampleOidsFromArtworks = designImpl.Artworks.SelectMany(i => i.ArtworkSamples).Select(j => j.SampleOID).ToArray();
            
            var combinedSampleOids = new HashSet<Guid>(sampleOids);
            combinedSampleOids.UnionWith(sampleOidsFromArtworks);
            
            return combinedSampleOids.Select(i => new ConvertedStandard(i)).ToList();
        }

        /// <summary>
        /// The casts to ArtworkImpl and ColibriImageImpl reach the underlying System.Drawing images
        /// and throw InvalidCastException for any other implementation.
        /// </summary>
        private List<ConvertedImage> Images(DesignImpl designImpl)
        {
            var convertedImages = new List<ConvertedImage>();
            var imageConverter = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IImageConverter>();
            
            foreach (var artwork in designImpl.Artworks)
            {
                var outputImageFormat = ((ArtworkImpl)artwork).Image.RawFormat;
                
                var selratiaImage = artwork.ColibriImage;
                var selratiaImageImage = ((ColibriImageImpl)selratiaImage).Image;
                var resizedImage = ResizeSelratiaImageToMax1024(selratiaImageImage);

                // Bitmaps created in memory report MemoryBmp, which has no file encoder, so they
                // are written as PNG.
                var imageBlob = imageConverter.ImageToByteArray(
                    resizedImage,
                    Equals(outputImageFormat, ImageFormat.MemoryBmp) ? 
                        ImageFormat.Png : 
                        outputImageFormat
                );

                var convertedImage = new ConvertedImage(
                    artwork.OID,
                    GetFileNameWithExtension(artwork),
                    resizedImage.Height,
                    resizedImage.Width,
                    selratiaImage.MimeType,
                    imageBlob,
                    ImageStandards(artwork)
                );
                
                convertedImages.Add(convertedImage);
            }

            return convertedImages;
        }
        
        /// <summary>
        /// Scales by the larger axis ratio, so the longer side becomes 1024 and the aspect ratio is
        /// kept: 4000x2000 gives ratio 3.906 and a size of 1024x512. An image within 1024 on both
        /// sides comes back as the same instance, not a copy.
        /// </summary>
        public static Image ResizeSelratiaImageToMax1024(Image image)
        {
            var width = image.Width;
            var height = image.Height;

            // If the image is already smaller than or equal to the max size, return the original image.
            if (width <= 1024 && height <= 1024) return image;

            // Calculate the resize ratio.
            var ratioX = width * 1.0 / 1024;
            var ratioY = height * 1.0 / 1024;
            var ratio = Math.Max(ratioX, ratioY);

            // Math.Min stops rounding from pushing a side past 1024.
            var newWidth = Convert.ToInt32(Math.Min(width / ratio, 1024));
            var newHeight = Convert.ToInt32(Math.Min(height / ratio, 1024));

            return ResizeImage(image, newWidth, newHeight);
        }
        
        /// <summary>
        /// The caller owns the returned bitmap, and the source image is not disposed here.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes pixels and alpha as they are instead of blending them with the
                // empty bitmap.
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                using (var wrapMode = new ImageAttributes())
                {
                    // TileFlipXY mirrors the edge pixels for the bicubic sampler, which avoids a
                    // faint border along the edges.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }

        /// <summary>
        /// Appends the first extension listed for the artwork's MIME type to its name as it stands;
        /// First throws if that list is empty.
        /// </summary>
        private static string GetFileNameWithExtension(Selratia.Biz.Interfaces.IArtwork artwork)
        {
            var mimeType = MimeTypeFileEnding.TryGetFromMimeType(artwork.ColibriImage.MimeType);
            var fileEnding = mimeType.Extensions.First();
            return artwork.Name + fileEnding;
        }

        private List<ConvertedImageStandard> ImageStandards(Selratia.Biz.Interfaces.IArtwork artwork)
        {
            return artwork.ArtworkSamples.Select(i => new ConvertedImageStandard(i.SampleOID, MeasurementPoints(i))).ToList();
        }

        private List<ConvertedMeasurementPoint> MeasurementPoints(Selratia.Biz.Interfaces.IArtworkSample artworkSample)
        {
            return artworkSample.MeasurementPoints.Select(i => MeasurementPoint(i)).ToList();
        }

        private static ConvertedMeasurementPoint MeasurementPoint(Selratia.Biz.Interfaces.IMeasurementPoint i)
        {
            // Stored coordinates are divided by 100, so an X_Coord of 2550 becomes 25.5.
            var xCoord = i.X_Coord / 100.0;
            var yCoord = i.Y_Coord / 100.0;
            
            return new ConvertedMeasurementPoint(
                xCoord, 
                yCoord, 
                i.Label, 
                i.FullName, 
                i.SortOrder, 
                i.MeasurementPointOID
            );
        }
    }
}
