/*
 * Mutable result preview row: color preview string, name, formulation and recipe prediction
 * concentrations, density, ingredient type and Guid oid. Its setters are plain auto-properties
 * that call no notification helper.
 */
using System;
using ObriLin.Core.Notification;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Ui.Library.Models
{
  public class ResultPreviewModel : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
  {
    public string ColorPreview { get; set; }

    public string? Name { get; set; }

    public double? FormulationConcentration { get; set; }

    public double? RecipePredictionConcentration { get; set; }

    public double? Density { get; set; }

    public Guid Oid { get; set; }

    public IngredientType IngredientType { get; set; }
  }
}
