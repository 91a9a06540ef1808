/*
 * Image with pixel dimensions, MIME type and raw bytes, plus per-standard sets of points placed on
 * it.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.BrandAndDesign;

public interface IConvertedImage
{
    Guid Oid { get; }
    string Name { get; }
    int Height { get; }
    int Width { get; }
    string MimeType { get; }
    byte[] ImageBlob { get; }
    IReadOnlyCollection<IConvertedImageStandard> ImageStandards { get; }
}
