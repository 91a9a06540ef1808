/*
 * A light recipe record. It carries an id and name, system, product and collection names, a colour
 * preview string, an optional colorant set id, its solid recipe lines, spectral data, an optional
 * creation date and formulation type, the folder id and a reject reason.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.ImportExport;

public class SlimRecipe : INameableWithOid
{
	public SlimRecipe()
	{
	}

	public Guid Oid { get; set; }
	public string Name { get; set; }
	public string System { get; set; }
	public string Product { get; set; }
	public string Collection { get; set; }
	public string ColorPreview { get; set; }
	public Guid? ColorantSetOid { get; set; }
	public IList<SlimSolidRecipe> SolidRecipes { get; set; }
	public double[] SpectralData { get; set; }
	public DateTime? CreationDate { get; set; }
	public int? FormulationType { get; set; }
	public Guid FolderOid { get; set; }
	public string RejectReason { get; set; }
}
