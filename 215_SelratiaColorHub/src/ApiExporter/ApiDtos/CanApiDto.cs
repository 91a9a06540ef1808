/*
 * Read-only export shape for a can. Every value is fixed in the constructor, and only Components
 * can still change, by editing its list.
 */
using Selratia.ColorHub.Domain.CanAggregate;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class CanApiDto
{
	/// <summary>
	/// The parameters come in the same order as CanApiMapper passes them: amounts, then a unit,
	/// then a note.
	/// </summary>
	public CanApiDto(Guid id, Guid sourceId, string name, string nameOverride, IList<CanComponentApiDto> components, double nominalAmount, double preFilledAmount, double maxAmount, double minAmount, UnitEnum unitDto, string note)
	{
		Id = id;
		SourceId = sourceId;
		Name = name;
		NameOverride = nameOverride;
		// The components list is stored by reference, not copied.
		Components = components;
		NominalAmount = nominalAmount;
		PreFilledAmount = preFilledAmount;
		MaxAmount = maxAmount;
		MinAmount = minAmount;
		UnitDto = unitDto;
		Note = note;
	}

	public Guid Id { get; }
	public Guid SourceId { get; }
	public string Name { get; }
    /// <summary>
    /// NameOverride is where CanApiMapper puts the alias name or the can name.
    /// </summary>
    public string NameOverride { get; }
	public IList<CanComponentApiDto> Components { get; }
	public double NominalAmount { get; }
	public double PreFilledAmount { get; }
	public double MaxAmount { get; }
	/// <summary>
	/// CanApiMapper always fills MinAmount with 0.
	/// </summary>
	public double MinAmount { get; }
    public UnitEnum UnitDto { get; }
	public string Note { get; }
}
