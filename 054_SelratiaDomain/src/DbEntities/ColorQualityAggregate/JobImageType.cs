namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    /// <summary>
    /// All the allowed image types which can be assigned to a <see cref="JobVisibility"/> in order to display a 
    /// job image in a report.
    /// <remarks>
    /// By default we will use Jpeg instead of Jpg, but both are supported technically.
    /// </remarks>
    /// </summary>
    public enum JobImageType
    {
        /// <summary>
        /// Numbers are stored, so keep them fixed; Jpeg and Jpg both denote the same format.
        /// </summary>
        Jpeg = 0,
        Jpg = 1,
        Png = 2,
        Tiff = 3,
        GrayScale, Ink, LineLayout, UCR,
    }
}
