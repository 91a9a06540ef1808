/*
 * Brand item response for colour-quality use, adding a list of image details to the inherited
 * brand item fields. One constructor unpacks an existing item response, and the other takes every
 * field directly.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class BrandItemDetailsForCqDpo : BrandItemResponseDpo, IBrandItemDetailsResponseForCqDto
{
    /// <summary>
    /// Reads each property of the given item, mapping DirectParentBrandOid into the directBrandOid
    /// slot, and forwards them with the images to the full constructor, so both construction paths
    /// set the same state.
    /// </summary>
    public BrandItemDetailsForCqDpo(
        BrandItemResponseDpo brandItem,
        IList<IBrandItemImageDetailsForCqDto> images)
        : this(brandItem.Oid, brandItem.Id, brandItem.Name, brandItem.Description, brandItem.Status,
            brandItem.DirectParentBrandOid, brandItem.CreatedAt, brandItem.CqJobTemplateOids, 
            brandItem.StandardOids, brandItem.RootBrandOid, brandItem.Properties, images) { }

    /// <summary>
    /// Passes the eleven item fields to the base constructor in its order, then assigns Images from
    /// the argument.
    /// </summary>
    public BrandItemDetailsForCqDpo(
        Guid oid,
        string id,
        string name,
        string description,
        string status,
        Guid directBrandOid,
        DateTime createdAt,
        ISet<Guid> cqJobTemplateOids,
        ISet<Guid> standardOids,
        Guid rootBrandOid,
        IReadOnlyCollection<ICustomPropertyResponseDto> properties,
        IList<IBrandItemImageDetailsForCqDto> images
    ) : base(
            oid, id, name, description, status, directBrandOid,
            createdAt, cqJobTemplateOids, standardOids, rootBrandOid, properties
        ) =>
        Images = images;

    /// <summary>
    /// Holds the caller's list itself, so later additions or removals through IList show up here.
    /// </summary>
    public IList<IBrandItemImageDetailsForCqDto> Images { get; }
}
