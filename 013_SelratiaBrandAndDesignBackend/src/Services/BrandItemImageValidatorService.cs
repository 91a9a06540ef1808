/*
 * Checks an uploaded image's content type and file extension, loads it with NetVips, scales it
 * down when its size is not supported, validates the final width and height, and returns a
 * BrandItemImage holding the encoded bytes. TIFF input takes its own path: decoding failures are
 * logged and rethrown as a format-not-supported exception, and the image is re-encoded to PNG in
 * memory before the shared resize and encode steps.
 */
using System;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using System.IO;
using Microsoft.Extensions.Logging;
using NetVips;

namespace Selratia.BrandAndDesign.Backend.Services
{
    public class BrandItemImageValidatorService
    {
        private readonly ILogger<BrandItemImageValidatorService> logger;

        public BrandItemImageValidatorService(
            ILogger<BrandItemImageValidatorService> logger)
        {
            this.logger = logger;
        }
        
        /// <summary>
        /// Validates image file via NetVips
        /// </summary>
        public BrandItemImage EnsureImageFitResolutionConstraints(Guid brandItemOid, string contentType, string fileName, Stream imageStream)
        {
            // The content type is checked before the extension, so either rejection happens before
            // the stream is read.
            if (!BrandItemImageType.IsContentTypeSupported(contentType))
            {
                throw new ImageContentTypeNotSupportedException(contentType);
            }

            var extension = Path.GetExtension(fileName);
            var imageType = BrandItemImageType.FromExtension(extension);
            
            if (imageType == null)
            {
                throw new ExtensionNotSupportedException(extension);
            }

            // In the TIFF branch the type is switched to Png, so the stored bytes and the recorded
            // type describe the converted image rather than the upload.
            if (imageType.IsTiff)
            {
                var image = GetTiffImage(imageStream);
                using var convertedImage = ConvertTiffToPng(image);
                imageType = BrandItemImageType.Png;
                using var thumbnail = ResizeSelratiaImageToMax1024(convertedImage);
                // The check runs on the resized image, so an oversized upload passes as long as
                // scaling brings it within the supported limits.
                ImageDimensionValidator.CheckWidthAndHeight(thumbnail.Width, thumbnail.Height);

                return new BrandItemImage(fileName, thumbnail.Width, thumbnail.Height, imageType, ImageToByteArray(thumbnail, imageType), brandItemOid);
            }
            else
            {
                // Load image from input stream
                using var image = Image.NewFromStream(imageStream);
                using var thumbnail = ResizeSelratiaImageToMax1024(image);
                ImageDimensionValidator.CheckWidthAndHeight(thumbnail.Width, thumbnail.Height);

                return new BrandItemImage(fileName, thumbnail.Width, thumbnail.Height, imageType, ImageToByteArray(thumbnail, imageType), brandItemOid);
            }
        }
        
        private Image GetTiffImage(Stream imageStream)
        {
            try
            {
                return Image.NewFromStream(imageStream);
            }
            catch (Exception ex)
            {
                // Any decoding exception is logged with its cause and then replaced by
                // ImageFormatNotSupportedException, so callers see one format error for every
                // unreadable TIFF.
                logger.LogError(ex, "Could not read the stream as image. This can happen for 6-channel TIFF etc.");
                
                // Re-throw as not supported
                throw new ImageFormatNotSupportedException();
            }
        }
        
        private Image ConvertTiffToPng(Image image)
        {
            using var memoryTarget = Target.NewToMemory();
            
            // write from the image to this target
            image.WriteToTarget(memoryTarget, ".png");
            var blob = memoryTarget.Blob;
            var stream = new MemoryStream(blob);
            var result = Image.NewFromStream(stream);

            return result;
        }

        private byte[] ImageToByteArray(Image image, BrandItemImageType brandItemImageType)
        {
            using var memoryTarget = Target.NewToMemory();
            // The encoder format is chosen from the type's extension, which keeps the blob
            // consistent with the type stored alongside it.
            image.WriteToTarget(memoryTarget, brandItemImageType.Extension);
            var blob = memoryTarget.Blob;
            
            return blob;
        }
        
        /// <summary>
        /// Resize image so that the max width or height = 1024 while keeping aspect ratio
        /// </summary>
        private Image ResizeSelratiaImageToMax1024(Image image)
        {
            var width = image.Width;
            var height = image.Height;
            
            // Images whose dimensions are already supported are returned as the same instance,
            // without resampling.
            if (ImageDimensionValidator.AreWidthAndHeightSupported(width, height))
            {
                return image;
            }

            // The longer side sets the scale: for 4096x2048 the ratios are 4 and 2, so the factor
            // is 0.25 and the result is 1024x512.
            var violatedWidthResolution = width * 1d / 1024d;
            var violatedHeightResolution = height * 1d / 1024d;
            var violatedResolution = Math.Max(violatedWidthResolution, violatedHeightResolution);
            var scaleFactor = 1d / violatedResolution;
            var thumbnail = image.Resize(scaleFactor);

            return thumbnail;
        }
    }
}
