using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Services.Interfaces
{

    /// <summary>
    /// Provides methods for mapping brand item image DTOs to domain entities and vice versa.
    /// </summary>
    /// <remarks>Implementations of this interface are responsible for converting between data transfer
    /// objects representing brand item images and their corresponding domain entities. This is typically used in
    /// scenarios involving color quality assessments or image-based assets where metadata such as image type and
    /// measurement points need to be extracted or constructed.</remarks>
    public interface IBrandItemImageMapper
    {
        /// <summary>
        /// Converts a collection of brand item image DTOs into a list of JobTargetImage entities.
        /// </summary>
        /// <remarks>The order of items in the returned list corresponds to the order of the input
        /// collection. This method is typically used to transform external image data into a format suitable for
        /// internal processing or persistence.</remarks>
        /// <param name="imageDtos">A collection of objects that implement IBrandItemImageDetailsForCqDto, representing brand item image details
        /// to be converted.</param>
        /// <returns>An IList<JobTargetImage> containing the converted image entities. The list will be empty if the input
        /// collection is empty.</returns>
        IList<JobTargetImage> CreateJobTargetImagesFromDto(IEnumerable<IBrandItemImageDetailsForCqDto> imageDtos);
        /// <summary>
        /// Retrieves a list of measurement points from the specified collection of IStandardPointsDto objects.
        /// </summary>
        /// <remarks>The order of points in the returned list corresponds to the order in the input
        /// collection. This method does not perform validation on the input data.</remarks>
        /// <param name="standardPoints">The collection of IStandardPointsDto instances to extract measurement points from. Cannot be null.</param>
        /// <returns>An IList<JobTargetImageMeasurementPoint> containing the measurement points derived from the provided standard
        /// points.</returns>
        IList<JobTargetImageMeasurementPoint> GetPointsFromDto(IList<IStandardPointsDetailsResponseDto> standardPoints);

        /// <summary>
        /// Maps an image type enumeration value from the brand and design domain to the corresponding internal job
        /// image type.
        /// </summary>
        /// <param name="e">The image type value from the BrandItemImageTypeDtoEnum enumeration to be mapped.</param>
        /// <returns>A JobImageType value that corresponds to the input image type.</returns>
        JobImageType MapImageType(BrandAndDesign.Abstractions.Shared.BrandItemImageTypeDtoEnum e);
    }
}
