/*
 * Builds the MetaData answer from stored templates, thickness definitions and anilox rollers.
 * Thickness definitions are grouped once by colorant set id. Each template that has a colorant set
 * becomes a ColormatchTemplate with one ThicknessObject per definition of that set. Each
 * ThicknessObject links to the anilox roller whose Oid matches. The private Create overloads
 * follow the path template, then thickness list, then single thickness object.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.DORRORO.Colibri.Biz.Factories;

public class MetaDataFactory(IColibriLoggerSingleton logger) : IMetaDataFactory
{
    /// <summary>
    /// GroupBy yields distinct keys, so ToDictionary cannot throw on duplicates. Output order
    /// follows allTemplates: for 3 templates where one has a null or Guid.Empty colorant set, 2
    /// ColormatchTemplates come back. A template whose set has no definitions is still added, with
    /// an empty ThicknessObjects list.
    /// </summary>
    public MetaData Create(
        IReadOnlyCollection<Result> allTemplates,
        IReadOnlyCollection<ThicknessDefinition> allThicknessDefinitions,
        IReadOnlyCollection<AniloxRoller> aniloxRollers)
    {
        // Empty MetaData object to be filled.
        MetaData metaData = CreateEmpty();

        // Dictionary of all thickness definitions grouped by color set.
        Dictionary<Guid, List<ThicknessDefinition>> thicknessDefinitionsDict = allThicknessDefinitions
            .GroupBy(td => td.ColorantSetOid)
            .ToDictionary(td => td.Key, tds => tds.ToList());

        // Add ColormatchTemplate objects to MetaData object.
        foreach (Result result in allTemplates)
        {
            // 1. Results without a colorant set are not supported.
            if (result.ColorantSetOid is not { } colorantSetOid || colorantSetOid == Guid.Empty)
            {
                logger.DebugFormat("Template '{0}' ({1}) has no ColorantSet. Excluded.", result.Name, result.Oid);
                continue;
            }

            // 2. Get all thickness objects for the ColorantSet of the template.
            List<ThicknessDefinition> thicknessDefinitions = thicknessDefinitionsDict.TryGetValue(
                colorantSetOid,
                out List<ThicknessDefinition>? tdsForResult)
                ? tdsForResult
                : [];

            // 3. Create thickness objects and attach them to the ColormatchTemplate object.
            metaData.ColormatchTemplates.Add(Create(result, thicknessDefinitions, aniloxRollers));
        }

        return metaData;
    }

    /// <summary>
    /// Maps Memo to Comment and Oid to TemplateId, then adds the thickness objects in the order of
    /// the given definitions.
    /// </summary>
    private static ColormatchTemplate Create(
        Result result,
        IReadOnlyCollection<ThicknessDefinition> thicknessDefinitions,
        IReadOnlyCollection<AniloxRoller> aniloxRollers)
    {
        var colormatchTemplate = new ColormatchTemplate
        {
            Comment = result.Memo,
            Name = result.Name,
            TemplateId = result.Oid
        };
        colormatchTemplate.ThicknessObjects.AddRange(Create(thicknessDefinitions, aniloxRollers));
        return colormatchTemplate;
    }

    private static MetaData CreateEmpty() => new();

    private static IReadOnlyList<ThicknessObject> Create(
        IReadOnlyCollection<ThicknessDefinition> thicknessDefinitions,
        IReadOnlyCollection<AniloxRoller> aniloxRollers)
    {
        List<ThicknessObject> thicknessObjects = [];

        foreach (ThicknessDefinition thicknessDefinition in thicknessDefinitions)
        {
            // Each definition scans the roller list linearly. If no roller Oid matches, the roller
            // is null. If several match, the first one wins.
            thicknessObjects.Add(Create(
                thicknessDefinition,
                aniloxRollers.FirstOrDefault(ar => 
                    ar.Oid == thicknessDefinition.AniloxRollerOid)));
        }

        return thicknessObjects;
    }

    /// <summary>
    /// A null RelativeThickness becomes 1.0, and ThicknessUnit is always the Percent XmlId,
    /// "Percent". The unit fields store the short or full display name, not the unit object.
    /// </summary>
    private static ThicknessObject Create(ThicknessDefinition thicknessDefinition, AniloxRoller? aniloxRoller) => new()
    {
        Name = thicknessDefinition.Name,
        CreationDate = thicknessDefinition.CreationDate,
        ModificationDate = thicknessDefinition.ModificationDate,
        Info = thicknessDefinition.Info,
        PlateInfo = thicknessDefinition.PlateInfo,
        PlateThickness = thicknessDefinition.PlateThickness,
        PlateThicknessUnit = thicknessDefinition.PlateThicknessUnit.DisplayNameShort,
        Speed = thicknessDefinition.Speed,
        SpeedUnit = thicknessDefinition.SpeedUnit.DisplayName,
        TapeInfo = thicknessDefinition.TapeInfo,
        Thickness = thicknessDefinition.RelativeThickness ?? 1.0,
        ThicknessUnit =
            Colibri.Domain.Constants.Enumerations.EvmeriaControlThickness.Percent.XmlId,
        AniloxRollerId = aniloxRoller?.Id
    };
}
