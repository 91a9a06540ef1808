/*
 * Declares how can data entities are built, either fully specified from individual settings or as
 * a blank instance.
 */
using System;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
	public interface ICanDataFactory : IEntityFactoryBase<CanData>
	{
		/// <summary>
		/// The formulation type, the amounts, the colorant set, result and binder ids, and the
		/// three cost flags are nullable. groupingOid is a plain Guid and must always be supplied.
		/// The show settings for totals, prefilled, dispense amounts and percentages are ints, not
		/// bools.
		/// </summary>
		CanData Create(FORMULATION_TYPE? formulationType, string name, double? prefilledAmount, double? totalAmount, double? minimumAmount, Guid? colorantSetOid, Guid? resultOid, double prefilledTolerance, double bucketTara, int dosageUnit, bool manualOnTooSmall, int numberOfDecimals, int numberOfLabelsPerCan, int numberOfAdditionalLabels, bool labelAutoPrint, bool prefilledEditable, bool prefilledFromBalance, int showTotalPercentage, int showPrefilledPercentage, int showTotalAmount, int showPrefilledAmount, int showDispenseAmount, int showDispensePercentage, Guid groupingOid, string productName, int numberOfDecimalsPercent, bool? showProductionCost, bool? showRecipeCost, bool? showDispensedCost, Guid? binderOid);
		/// <summary>
		/// Needs no arguments and returns a blank instance.
		/// </summary>
		CanData CreateCanData();
	}
}
