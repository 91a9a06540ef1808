/*
 * Turns a can and its alias into a flat CanApiDto. Each can component is converted through
 * CanComponentMapper along the way.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class CanApiMapper
{
    public static CanApiDto Map(Can can, CanAlias canAlias)
    {
	    // ToList fills the component list right away, so the DTO holds a finished list and not a
	    // deferred query over can.Components.
	    var components = can.Components.Select(CanComponentMapper.Map).ToList();
	    // NameOverride takes the alias name unless it is null or empty, and then uses the can
	    // name. MinAmount is always exported as 0.
	    return new(can.Id, can.SourceId, can.Name, !string.IsNullOrEmpty(canAlias.Name) ? canAlias.Name : can.Name, components, can.NominalAmount, can.PrefilledAmount, can.MaxAmount,
		    0, can.Unit, ""
	    );
    }
}
