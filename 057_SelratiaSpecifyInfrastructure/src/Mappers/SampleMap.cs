/*
 * Builds a StandardDetail from a persisted Sample entity, copying its scalar fields and turning
 * its related data into detail objects. Tolerances come from running SampleLimitMap.Map over each
 * sample limit in turn and concatenating the results, and measurements come from SpectrumMap. The
 * substrate, folder and custom properties are read from the sample's navigation properties, with
 * null or default values where those are absent.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Specify.Domain.Models.StandardsAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities;

namespace Selratia.Specify.Infrastructure.Mappers;

public static class SampleMap
{
    public static StandardDetail MapDetail(Sample sample)
    {
        var tolerances 
            = new List<Tolerance>();

        // Tolerances keep the order of SampleLimits, with each limit's list appended after the
        // previous one. An exception thrown for any limit stops the whole mapping.
        foreach (var sampleLimit in sample.SampleLimits)
        { 
            tolerances.AddRange(
                SampleLimitMap.Map(sampleLimit));
        }

        // A null Status becomes 0 before the cast to LifeCycleStatusEnum. Substrate is built only
        // when BackingSampleOid has a value; its other fields are null when the backing sample is
        // not loaded, and CreationDate then falls back to DateTime.MinValue. Folder data comes
        // only from the first FolderSamples entry, with Guid.Empty when there is none. A custom
        // property without a PropertyType gets a null label and type id.
        var standardDetail
            = new StandardDetail
            {
                Oid = sample.SampleOid,
                Name = sample.Name,
                Memo = sample.Memo,
                Id = sample.Id,
                ColorPreview = sample.ColorPreview, 
                StatusEnum = (Domain.Enums.LifeCycleStatusEnum)sample.Status.GetValueOrDefault(),
                CieL = sample.L,
                CieA = sample.A,
                CieB = sample.B,
                CieC = sample.C,
                CieH = sample.H,
                Contrast = sample.Contrast,
                CreationDate = sample.CreationDate,
                Substrate = sample.BackingSampleOid is { } substrateOid 
                    ? new SubstrateDetail
                    {
                        Oid = substrateOid,
                        Name = sample.BackingSampleO?.Name,
                        Id = sample.BackingSampleO?.Id,
                        ColorPreview = sample.BackingSampleO?.ColorPreview,
                        CreationDate = sample.BackingSampleO?.CreationDate 
                                       ?? DateTime.MinValue,
                        ModificationDate = sample.BackingSampleO?.ModificationDate 
                    }   
                    : null,
                FulltoneSampleOid = sample.FulltoneSampleOid,
                BreakdownLevel = sample.BreakdownLevel,
                Measurements = sample.SampleSpectrums is not null
                    ? SpectrumMap.PersisterToDetails(sample.SampleSpectrums)
                    : null,
                ModificationDate = sample.ModificationDate,
                Tolerances = tolerances,
                OffsetL = sample.OffsetL,
                OffsetA = sample.OffsetA,
                OffsetB = sample.OffsetB,
                FolderOid = sample.FolderSamples.FirstOrDefault()?.FolderOid ?? Guid.Empty,
                FolderName = sample.FolderSamples.FirstOrDefault()?.FolderO.Name,
                OffsetGloss = sample.OffsetGloss, 
                CustomProperties = sample.Properties.Select(p => new CustomProperty(
                    p.PropertyOid,
                    p.PropertyType?.DefaultLabel,
                    p.PropertyValue,
                    p.PropertyType?.PropertyTypeId)).ToList()
            };

        return standardDetail;
    }
    
    /// <summary>
    /// Lists the same attribute types as SampleLimitMap.IsOneSidedTolerance except
    /// SpotColorToneValueIncrease, so the two methods return different answers for that type.
    /// </summary>
    public static bool IsOneSidedTolerance(AttributeTypeCore attributeType)
    {
        if (attributeType == AttributeTypeCore.DeltaE
            || attributeType == AttributeTypeCore.DeltaECmc
            || attributeType == AttributeTypeCore.DeltaE94DeltaE
            || attributeType == AttributeTypeCore.DeltaE2000DeltaE
            || attributeType == AttributeTypeCore.DeltaEHunterDeltaE
            || attributeType == AttributeTypeCore.DeltaEFmc2
            || attributeType == AttributeTypeCore.DeltaDin6175Part1
            || attributeType == AttributeTypeCore.DeltaDin6175Part2
            || attributeType == AttributeTypeCore.MidToneSpread
            || attributeType == AttributeTypeCore.ToneSpread) 
        { 
            return true;
        }

        return false;
    }
}
