/*
 * Turns brand-item image DTOs into JobTargetImage entities. CreateJobTargetImagesFromDto copies
 * each DTO's bytes, height, width and mapped image type into a new JobTargetImageData, attaches
 * the measurement points built by GetPointsFromDto, then calls CreateNewGuids(true) on the image.
 * GetPointsFromDto groups each standard's measurement points by label. It either merges a group
 * into one point with several coordinates or keeps one point per entry. MapImageType translates
 * the DTO image-type enum and throws on any value it does not list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Abstractions.Shared;
using Selratia.Domain.DbEntities.ColorQualityAggregate; // JobTargetImage, JobTargetImageData, JobTargetImageMeasurementPoint(+Coordinate)
using Selratia.Services.Interfaces;

namespace Selratia.Services.Concerns.BrandAndDesign;

public class BrandItemImageMapper : IBrandItemImageMapper
{
    public IList<JobTargetImage> CreateJobTargetImagesFromDto(IEnumerable<IBrandItemImageDetailsForCqDto> imageDtos)
    {
        // ToList runs the Select at once, so every image is built here and not again on each
        // enumeration of the result.
        return imageDtos.Select(i =>
        {
            var image = new JobTargetImage
            {
                ImageData = new JobTargetImageData
                {
                    Bytes = i.ImageData,
                    Height = i.Height,
                    Width = i.Width,
                    ImageType = MapImageType(i.ImageType)
                }
            };
            // The points are added before CreateNewGuids is called, so that call runs on an image
            // that already holds its data and points.
            image.Points.AddRange(GetPointsFromDto(i.StandardPoints));
            image.CreateNewGuids(true);
            return image;
        }).ToList();
    }


    /// <summary>
    /// Both standardPoints and each standard's MeasurementPoints must be non-null, or the loops
    /// throw. A null X, Y or SortOrder on an entry becomes 0.
    /// </summary>
    public IList<JobTargetImageMeasurementPoint> GetPointsFromDto(IList<IStandardPointsDetailsResponseDto> standardPoints)
    {
        var points = new List<JobTargetImageMeasurementPoint>();
        foreach (var standardPoint in standardPoints)
        {
            // GroupBy keeps labels in the order they first appear, and entries within a group keep
            // their input order.
            var groupedByLabel = standardPoint.MeasurementPoints.GroupBy(mp => mp.Label);

            foreach (var group in groupedByLabel)
            {
                // Example: entries A(sort 2), A(sort 3), B(sort 1). With MeasureAverage true this
                // gives two points: A with two coordinates and SortOrder 2 taken from its first
                // entry, and B with one coordinate. With MeasureAverage false it gives three
                // points, each with one coordinate.
                if (standardPoint.MeasureAverage)
                {
                    var point = new JobTargetImageMeasurementPoint
                    {
                        Id = 0,
                        Label = group.Key,
                        SortOrder = group.FirstOrDefault()?.SortOrder ?? 0,
                        Coordinates = group.Select(p => new JobTargetImageMeasurementPointCoordinate
                        {
                            X = p.X ?? 0,
                            Y = p.Y ?? 0,
                            SortOrder = p.SortOrder ?? 0
                        }).ToList(),
                        StandardOid = standardPoint.StandardOid
                    };
                    points.Add(point);
                }
                else
                {
                    var groupPoints = group.Select(p => new JobTargetImageMeasurementPoint
                    {
                        Id = 0,
                        Label = p.Label,
                        SortOrder = p.SortOrder ?? 0,
                        Coordinates =
                        [
                            new JobTargetImageMeasurementPointCoordinate
                            {
                                X = p.X ?? 0,
                                Y = p.Y ?? 0,
                                SortOrder = p.SortOrder ?? 0
                            }
                        ],
                        StandardOid = standardPoint.StandardOid
                    });
                    points.AddRange(groupPoints);
                }
            }
        }

        // The sort runs over the points of all standards together. OrderBy is stable, so points
        // with equal SortOrder keep the order in which they were built, and entries whose
        // SortOrder was null sort as 0.
        return points.OrderBy(p => p.SortOrder).ToList();
    }


    /// <summary>
    /// Any enum value other than the four listed throws ArgumentOutOfRangeException, with the
    /// offending value attached.
    /// </summary>
    public JobImageType MapImageType(BrandItemImageTypeDtoEnum e)
    {
        return e switch
        {
            BrandItemImageTypeDtoEnum.GrayScale => JobImageType.GrayScale,
            BrandItemImageTypeDtoEnum.LineLayout => JobImageType.LineLayout,
            BrandItemImageTypeDtoEnum.UCR => JobImageType.UCR,
            BrandItemImageTypeDtoEnum.Ink => JobImageType.Ink,
            _ => throw new ArgumentOutOfRangeException(nameof(e), e, null)
        };
    }
}
