/*
 * Static helpers that narrow a ColorQuality query; each takes the IQueryable by ref and reassigns
 * it with one more Where, so callers can chain several filters into a single query that Entity
 * Framework runs only when it is enumerated. Most helpers return without filtering when their
 * criterion is null or blank, so unset search parameters leave the query untouched.
 */
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Framework.SearchUtils;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries;

public class ColorQualityQueries
{
    public static void SearchOlderThanModificationDate(ref IQueryable<ColorQuality> colorQualities, DateTime? date)
    {
        if (date == null)
        {
            return;
        }
        
        // Keeps rows modified on or after the date; the bound is inclusive.
        colorQualities = colorQualities.Where(s => s.ModificationDate >= date);
    }
    
    public static void SearchYoungerThanModificationDate(ref IQueryable<ColorQuality> colorQualities, DateTime? date)
    {
        if (date == null)
        {
            return;
        }
        
        // Inclusive upper bound: keeps rows modified on or before the date.
        colorQualities = colorQualities.Where(s => s.ModificationDate <= date);
    }

    public static void SearchOlderThanCreationDate(ref IQueryable<ColorQuality> colorQualities, DateTime? date)
    {
        if (date == null)
        {
            return;
        }

        colorQualities = colorQualities.Where(s => s.CreationDate >= date);
    }

    public static void SearchYoungerThanCreationDate(ref IQueryable<ColorQuality> colorQualities, DateTime? date)
    {
        if (date == null)
        {
            return;
        }
        
        colorQualities = colorQualities.Where(s => s.CreationDate <= date);
    }
    
    public static void SearchByName(ref IQueryable<ColorQuality> colorQualities, string? name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return;
        }

        var preparedName = Preparation.PrepareSearchString(name);
        // The prepared string is passed to SQL LIKE as the pattern, so its content decides whether
        // this is an exact or partial match.
        colorQualities = colorQualities.Where(job => EF.Functions.Like(job.Name, preparedName));
    }
    
    public static void SearchById(ref IQueryable<ColorQuality> colorQualities, string? id)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return;
        }
        
        var preparedId = Preparation.PrepareSearchString(id);
        colorQualities = colorQualities.Where(job => EF.Functions.Like(job.BusinessId, preparedId));
    }
    
    public static void SearchByStatus(ref IQueryable<ColorQuality> colorQualities, string? status)
    {
        // Only null skips the filter; any other value, blank or not, must equal Status exactly.
        if (status == null)
        {
            return;
        }
        
        colorQualities = colorQualities.Where(o => o.Status == status);
    }
    
    public static void SearchByProperties(ref IQueryable<ColorQuality> colorQualities, IList<PropertySearchParameter>? customProperties)
    {
        if (customProperties == null || customProperties.Count == 0) return;
        // Each entry adds its own Where, so an item must match every given property, each through
        // some property row of the same type.
        foreach (var property in customProperties)
        {
            var preparedCustomPropertyValue = Preparation.PrepareSearchString(property.PropertyValue);
            // The foreach variable and the prepared value are fresh on each pass, so each lambda
            // keeps its own property rather than the last one.
            colorQualities = colorQualities.Where(s => s.Properties.Any(p =>
                p.PropertyTypeId == property.PropertyTypeId && EF.Functions.Like(p.PropertyValue, preparedCustomPropertyValue)));
        }
    }
    
    public static void SearchByGroupAccess(
        ref IQueryable<ColorQuality> colorQualityQueryable, ISet<Guid> selratiaUserGroupOids)
    {
        // The set is checked for null before it is used, unlike the optional criteria above.
        Check.ArgumentNullCheck(selratiaUserGroupOids, nameof(selratiaUserGroupOids), nameof(SearchByGroupAccess));

        // Keeps items whose folder is linked to at least one of the given groups; an empty set
        // keeps nothing.
        colorQualityQueryable = colorQualityQueryable
            .Where(c => c.Folder.UserGroupFolder.Any(ugf => selratiaUserGroupOids.Contains(ugf.ColibriUserGroupOid)));
    }
    
    public static void SearchByColorQualityTemplateOidAndClassicDesignOid(ref IQueryable<ColorQuality> colorQualities, Guid colorQualityTemplateOid, Guid brandItemOid)
    {
        // Template rows are excluded, and the brand item id is compared with ClassicDesignOid.
        colorQualities = colorQualities.Where(cq => cq.ColorQualityTemplateOid == colorQualityTemplateOid
                                                    && cq.ClassicDesignOid == brandItemOid
                                                    && !cq.IsTemplate);
    }
    
    public static void SearchByColorQualityTemplateOidsAndBrandItemOids(ref IQueryable<ColorQuality> colorQualities, ISet<Guid> colorQualityTemplateOids, ISet<Guid> brandItemOids)
    {
        colorQualities = colorQualities.Where(cq => 
            cq.ColorQualityTemplateOid.HasValue && cq.ClassicDesignOid.HasValue &&        
            colorQualityTemplateOids.Contains(cq.ColorQualityTemplateOid.Value) && 
            brandItemOids.Contains(cq.ClassicDesignOid.Value) && 
            !cq.IsTemplate
        );
    }
}
