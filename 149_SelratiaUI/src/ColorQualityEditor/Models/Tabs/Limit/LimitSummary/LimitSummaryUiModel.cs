/*
 * Shapes one row of the limit summary for the UI: a target's color preview, name, condition,
 * classification and position. It also holds a dictionary of items keyed by Guid, each item
 * holding a list of limit cells with a value and a color. Each new row gets a fresh random Oid.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit.LimitSummary;

public class LimitCell
{
	public LimitCell(Double limitValue, String limitColor)
	{
	  LimitValue = limitValue;
		LimitColor = limitColor;
	}

	public Double LimitValue { get; }

	public String LimitColor { get; }
}

public class LimitSummaryItemModel
{
	public LimitSummaryItemModel(List<LimitCell> limitCells)
	{
		LimitCells = limitCells;
	}

	public List<LimitCell> LimitCells { get; }
}

/// <summary>
/// The Model for the Ui Control of the LimitSummary.
/// </summary>
public class LimitSummaryUiModel: INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
{

	/// <summary>
	/// No member of this class raises the event; every property here is get-only except Oid.
	/// </summary>
	public event PropertyChangedEventHandler? PropertyChanged;

	/// <summary>
	/// The constructor creates the dictionary empty and callers fill it. The field is readonly, but
	/// its contents are not.
	/// </summary>
	public readonly Dictionary<Guid, LimitSummaryItemModel> 	Properties;

	public LimitSummaryUiModel(string colorPreview, string targetName, string conditionName, string targetClassification, string targetPosition)
	{
		ColorPreview = colorPreview;
		TargetName = targetName;
		Condition = conditionName;
		TargetClassification = targetClassification;
		TargetPosition = targetPosition;
		Oid = Guid.NewGuid();

		Properties = new Dictionary<Guid, LimitSummaryItemModel>();
	}

	public string Condition { get; }

  public string ColorPreview { get; }

	public string TargetName { get; }

	public string TargetClassification { get; }

	public string TargetPosition { get; }

	/// <inheritdoc/>
	public Guid Oid { get; set; }
}
