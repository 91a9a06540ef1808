/*
 * Wraps a CombinatoricsParametersBO so that the sum limits in its SumLimit row and its ingredient
 * rows can be read and edited through typed properties. The constructor copies the BO's Ingredient
 * rows into a list and keeps the row that SumLimit returned. Every scalar property then reads and
 * writes that one row. Getters map a null column to 0 or 0.0. Setters write only when the column
 * is null or the value differs, and then call Changed with the property name. The properties need
 * the constructor that takes a non-null BO, because the other paths leave the row field null.
 */
using System.Collections.Generic;
using System;
using System.Data;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Biz.Recipe;

public class CombinatoricsParametersImpl : BOImpl
{
	private readonly CombinatoricsParametersBO combinatoricsParameters;

	/// <summary>
	/// Taken once in the constructor, so rows added to the table later are not in this list. The
	/// listed row objects are the same ones the table holds, so edits through them are shared.
	/// </summary>
	private readonly List<CombinatoricsParametersDS.IngredientRow> combinatoricsParametersIngredientRows;


	/// <summary>
	/// The row returned by the BO's SumLimit; every limit property below goes straight to it.
	/// </summary>
	private readonly CombinatoricsParametersDS.SumLimitsRow sumLimitsRow;


	/// <summary>
	/// Leaves all three fields null, so the limit properties can't be used on an instance built
	/// this way.
	/// </summary>
	public CombinatoricsParametersImpl()
	{
	}

	public CombinatoricsParametersImpl(CombinatoricsParametersBO combinatoricsParameters)
	{
		this.combinatoricsParameters = combinatoricsParameters;
		// With a null BO the list and the row stay null, and CombinatoricsParametersIngredientRows
		// then returns null.
		if (combinatoricsParameters != null)
		{
			combinatoricsParametersIngredientRows = new List<CombinatoricsParametersDS.IngredientRow>();
			foreach (CombinatoricsParametersDS.IngredientRow item in (TypedTableBase<CombinatoricsParametersDS.IngredientRow>)combinatoricsParameters.Ingredient)
			{
				combinatoricsParametersIngredientRows.Add(item);
			}
			sumLimitsRow = combinatoricsParameters.SumLimit;
		}
	}

	public double BinderFix
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			// A null column reads as 0.0, so a caller can't tell an unset limit from a stored
			// zero.
			if (!sumLimitsRow.IsBinderFixNull())
			{
				return sumLimitsRow.BinderFix;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Changes smaller than 1E-07 are ignored and raise no change notification; a null
			// column is always written.
			if (sumLimitsRow.IsBinderFixNull() || Math.Abs(value - sumLimitsRow.BinderFix) >= 1E-07)
			{
				sumLimitsRow.BinderFix = value;
				Changed("BinderFix");
			}
		}
	}

	public double BinderLower
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsBinderLowerNull())
			{
				return sumLimitsRow.BinderLower;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Example: with 1.5 stored, a value of 1.50000005 differs by 5E-08, which is below
			// 1E-07, so nothing is written. Setting 0.0 on a null column still writes and calls
			// Changed, even though the getter already returned 0.0.
			if (sumLimitsRow.IsBinderLowerNull() || Math.Abs(value - sumLimitsRow.BinderLower) >= 1E-07)
			{
				sumLimitsRow.BinderLower = value;
				Changed("BinderLower");
			}
		}
	}

	public double BinderUpper
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsBinderUpperNull())
			{
				return sumLimitsRow.BinderUpper;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsBinderUpperNull() || Math.Abs(value - sumLimitsRow.BinderUpper) >= 1E-07)
			{
				sumLimitsRow.BinderUpper = value;
				Changed("BinderUpper");
			}
		}
	}

	public double ColorantsFix
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsColorantsFixNull())
			{
				return sumLimitsRow.ColorantsFix;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsColorantsFixNull() || Math.Abs(value - sumLimitsRow.ColorantsFix) >= 1E-07)
			{
				sumLimitsRow.ColorantsFix = value;
				Changed("ColorantsFix");
			}
		}
	}

	public double ColorantsLower
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsColorantsLowerNull())
			{
				return sumLimitsRow.ColorantsLower;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsColorantsLowerNull() || Math.Abs(value - sumLimitsRow.ColorantsLower) >= 1E-07)
			{
				sumLimitsRow.ColorantsLower = value;
				Changed("ColorantsLower");
			}
		}
	}

	public double ColorantsUpper
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsColorantsUpperNull())
			{
				return sumLimitsRow.ColorantsUpper;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsColorantsUpperNull() || Math.Abs(value - sumLimitsRow.ColorantsUpper) >= 1E-07)
			{
				sumLimitsRow.ColorantsUpper = value;
				Changed("ColorantsUpper");
			}
		}
	}

	public int NumberOfBinderLimits
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsNumberOfBinderLimitsNull())
			{
				return sumLimitsRow.NumberOfBinderLimits;
			}
			return 0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Integer counts are compared exactly. A null column is always written, even with the
			// 0 that the getter already reported.
			if (sumLimitsRow.IsNumberOfBinderLimitsNull() || value != sumLimitsRow.NumberOfBinderLimits)
			{
				sumLimitsRow.NumberOfBinderLimits = value;
				Changed("NumberOfBinderLimits");
			}
		}
	}

	public int NumberOfColorantLimits
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsNumberOfColorantLimitsNull())
			{
				return sumLimitsRow.NumberOfColorantLimits;
			}
			return 0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsNumberOfColorantLimitsNull() || value != sumLimitsRow.NumberOfColorantLimits)
			{
				sumLimitsRow.NumberOfColorantLimits = value;
				Changed("NumberOfColorantLimits");
			}
		}
	}

	public bool EnforceConstraintsInCorrection
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			// Read without a null check, unlike the other columns. The setter compares against the
			// stored value directly and writes only on a change.
			return sumLimitsRow.EnforceConstraintsInCorrection;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (value != sumLimitsRow.EnforceConstraintsInCorrection)
			{
				sumLimitsRow.EnforceConstraintsInCorrection = value;
				Changed("EnforceConstraintsInCorrection");
			}
		}
	}

	public int MinMaxUnit
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsMinMaxUnitNull())
			{
				return sumLimitsRow.MinMaxUnit;
			}
			return 0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsMinMaxUnitNull() || value != sumLimitsRow.MinMaxUnit)
			{
				sumLimitsRow.MinMaxUnit = value;
				Changed("MinMaxUnit");
			}
		}
	}

	public double MinMaxBaseAmount
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!sumLimitsRow.IsMinMaxBaseAmountNull())
			{
				return sumLimitsRow.MinMaxBaseAmount;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (sumLimitsRow.IsMinMaxBaseAmountNull() || Math.Abs(value - sumLimitsRow.MinMaxBaseAmount) >= 1E-07)
			{
				sumLimitsRow.MinMaxBaseAmount = value;
				Changed("MinMaxBaseAmount");
			}
		}
	}

	/// <summary>
	/// Exposes the wrapped BO and its rows, so callers can reach columns that have no property
	/// here.
	/// </summary>
	public CombinatoricsParametersBO CombinatoricsParameters => combinatoricsParameters;

	public List<CombinatoricsParametersDS.IngredientRow> CombinatoricsParametersIngredientRows => combinatoricsParametersIngredientRows;

	public CombinatoricsParametersDS.SumLimitsRow SumLimitsRow => sumLimitsRow;

	public override Guid OID => throw new NotImplementedException();

	public override bool Save()
	{
		throw new NotImplementedException();
	}

	public override DataRowState RowState
	{
		get
		{
			throw new NotImplementedException();
		}
	}
}
