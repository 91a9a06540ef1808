/*
 * One ingredient line of a recipe, backed by a SolidRecipeRow and tied to an IIngredient by Guid.
 * It carries sequence, amount, weight, volume, solid weight and concentration. Amount and its
 * delta can also be read per AmountTypeEnum. Read-only values cover density, colour preview,
 * product code, type, colour groups and display strings. Lot number, comment and production cost
 * are settable.
 */
using System;

using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Biz.Interfaces
{
	public interface IRecipeIngredient : IBO
	{
		SampleDS.SolidRecipeRow SolidRecipeRow { get; }

		IIngredient Ingredient { get; }

		string Name { get; set; }

		int Sequence { get; set; }

		double Amount { get; set; }
	    double GetAmount(AmountTypeEnum amountType);
        double GetDeltaAmount(AmountTypeEnum amountType);

		double Weight { get; set; }
	    double DeltaWeight { get; }

		double Volume { get; set; }

		double SolidWeight { get; set; }
		
		double Concentration { get; set; }

		string ColorPreview { get; }

		double Density { get; }

		Guid IngredientOID { get; }

		IngredientType IngredientType { get; }
		ColorGroup ColorGroup { get; }
		IngredientColor IngredientColorGroup { get; }

		string LotNumber { get; set; }

		string ProductCode { get; }

		string ConcentrationDisplay { get; }

		string AmountDisplay { get; }

        string Comment { get; set; }

        /// <summary>
        ///  cost per KG
        /// </summary>
        double ProductionCost { get; set; }

    }
}
