/*
 * Detail record for a product template. It holds identity, dates, folder and an optional substrate
 * detail, plus thickness definition name, film weight with a thickness unit, weight, viscosity
 * with its unit and print process.
 */
using System;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class ProductTemplateDetail
{
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public DateTime? CreationDate { get; set; }
	public DateTime? ModificationDate { get; set; }
	public Guid? FolderOid { get; set; }
	public SubstrateDetail? Substrate { get; set; }
	public string? ThicknessDefinitionName { get; set; }
	public double? FilmWeight { get; set; }
	public ThicknessUnitEnum? ThicknessUnit { get; set; }
	public int? Weight { get; set; }
	public double? Viscosity { get; set; }
	public ViscosityUnitEnum? ViscosityUnit { get; set; }
	public PrintProcessEnum? PrintProcess { get; set; }
}
