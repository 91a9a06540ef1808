/*
 * Exposes the columns of one ExpertSystemParameter row as typed properties that record their
 * changes. The row comes either directly from a constructor argument or from a BO. From a BO it is
 * the first row of the ExpertSystemParameter table, or null when that table is empty. Every
 * property goes through ExpertSystemParameterRow, so with no row any property access fails.
 * Nullable columns read as 0, 0.0, an empty string or Guid.Empty when null. Setters write and call
 * Changed with the property name only when the column is null or the value differs.
 */
using System;
using System.Data;
using Selratia.BusinessObject;
using Selratia.Biz.Temporary;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

namespace Selratia.Biz.Recipe;

public class ExpertSystemParametersImpl : BOImpl
{
	private readonly ExpertSystemParametersBO expertSystemParameters;

	private readonly ExpertSystemParametersDS.ExpertSystemParameterRow expertSystemParameterRow;

	public ExpertSystemParametersImpl()
	{
	}

	/// <summary>
	/// Wraps a row directly; ExpertSystemParameters then stays null.
	/// </summary>
	public ExpertSystemParametersImpl(ExpertSystemParametersDS.ExpertSystemParameterRow expertSystemParameterRow)
	{
		this.expertSystemParameterRow = expertSystemParameterRow;
	}

	public ExpertSystemParametersImpl(ExpertSystemParametersBO expertSystemParameters)
	{
		this.expertSystemParameters = expertSystemParameters;
		if (expertSystemParameters != null)
		{
			// Only the first row is wrapped, so any further rows in the table can't be reached
			// through this object.
			expertSystemParameterRow = ((expertSystemParameters.ExpertSystemParameter.Count > 0) ? expertSystemParameters.ExpertSystemParameter[0] : null);
		}
	}

	public Guid ExpertKey_OID
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			// ExpertKey_OID, ExpertKey and Application_OID are read without a null check, unlike
			// the other columns.
			return ExpertSystemParameterRow.ExpertKey_OID;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (value != ExpertSystemParameterRow.ExpertKey_OID)
			{
				ExpertSystemParameterRow.ExpertKey_OID = value;
				Changed("ExpertKey_OID");
			}
		}
	}

	public string ExpertKey
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return ExpertSystemParameterRow.ExpertKey;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Strings are compared by value, so assigning an equal string leaves the row untouched
			// and calls no Changed.
			if (value != ExpertSystemParameterRow.ExpertKey)
			{
				ExpertSystemParameterRow.ExpertKey = value;
				Changed("ExpertKey");
			}
		}
	}

	public int LimitKind
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!ExpertSystemParameterRow.IsLimitKindNull())
			{
				return ExpertSystemParameterRow.LimitKind;
			}
			return 0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (ExpertSystemParameterRow.IsLimitKindNull() || value != ExpertSystemParameterRow.LimitKind)
			{
				ExpertSystemParameterRow.LimitKind = value;
				Changed("LimitKind");
			}
		}
	}

	public double DefaultValue
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!ExpertSystemParameterRow.IsDefaultValueNull())
			{
				return ExpertSystemParameterRow.DefaultValue;
			}
			return 0.0;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// Example: with 2.0 stored, a new value of 2.00000005 differs by 5E-08, which is under
			// 1E-07, so nothing is written and Changed is not called.
			if (ExpertSystemParameterRow.IsDefaultValueNull() || Math.Abs(value - ExpertSystemParameterRow.DefaultValue) >= 1E-07)
			{
				ExpertSystemParameterRow.DefaultValue = value;
				Changed("DefaultValue");
			}
		}
	}

	public string Memo
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!ExpertSystemParameterRow.IsMemoNull())
			{
				return ExpertSystemParameterRow.Memo;
			}
			return "";
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			// A null Memo reads as an empty string. Assigning an empty string to it still writes
			// and calls Changed, because the null check comes first.
			if (ExpertSystemParameterRow.IsMemoNull() || value != ExpertSystemParameterRow.Memo)
			{
				ExpertSystemParameterRow.Memo = value;
				Changed("Memo");
			}
		}
	}

	public Guid ExpertOption_OID
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!ExpertSystemParameterRow.IsExpertOption_OIDNull())
			{
				return ExpertSystemParameterRow.ExpertOption_OID;
			}
			return Guid.Empty;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (ExpertSystemParameterRow.IsExpertOption_OIDNull() || value != ExpertSystemParameterRow.ExpertOption_OID)
			{
				ExpertSystemParameterRow.ExpertOption_OID = value;
				Changed("ExpertOption_OID");
			}
		}
	}

	public Guid ExpertGroup_OID
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			if (!ExpertSystemParameterRow.IsExpertGroup_OIDNull())
			{
				return ExpertSystemParameterRow.ExpertGroup_OID;
			}
			return Guid.Empty;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (ExpertSystemParameterRow.IsExpertGroup_OIDNull() || value != ExpertSystemParameterRow.ExpertGroup_OID)
			{
				ExpertSystemParameterRow.ExpertGroup_OID = value;
				Changed("ExpertGroup_OID");
			}
		}
	}

	public Guid Application_OID
	{
		[System.Diagnostics.DebuggerStepThrough]
		get
		{
			return ExpertSystemParameterRow.Application_OID;
		}
		[System.Diagnostics.DebuggerStepThrough]
		set
		{
			if (value != ExpertSystemParameterRow.Application_OID)
			{
				ExpertSystemParameterRow.Application_OID = value;
				Changed("Application_OID");
			}
		}
	}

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

	public ExpertSystemParametersBO ExpertSystemParameters => expertSystemParameters;

	public ExpertSystemParametersDS.ExpertSystemParameterRow ExpertSystemParameterRow => expertSystemParameterRow;
}
