/*
 * Holds one attribute column's UI state, copied from an IAttributeSelectionColumnItem at
 * construction. The attribute type itself is kept private and read-only, and the text and flags
 * shown in the grid are derived from it on each read. ParameterDescription is filled in afterwards
 * by AttributeSelectionColumnItemUiModelFactory, and it drives HasParameterSet. Precision defaults
 * to 2 when unset.
 */
using System.ComponentModel;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;

namespace Selratia.Ui.Widgets.AttributeSelection.Models
{
	/// <summary>
	/// Plain data holder: setters raise no change notification and the class has no base type.
	/// </summary>
	public class AttributeSelectionColumnItemUiModel
	{
		private bool isSelected;
		private string columnWidth;
		private int position;
		private bool isTargetSelected;
		private string targetColumnWidth;
		private int targetColumnPosition;
		private int? precision;

		/// <summary>
		/// Empty until the factory sets it; the factory may also set null.
		/// </summary>
		public string ParameterDescription { get; set; } = string.Empty;

		/// <summary>
		/// Copies every value once; later changes to the source item are not reflected here.
		/// </summary>
		public AttributeSelectionColumnItemUiModel(IAttributeSelectionColumnItem gridChartSettingsColumnItem)
		{
			// The argument is checked before any of its members are read.
			Check.ArgumentNullCheck(gridChartSettingsColumnItem, nameof(gridChartSettingsColumnItem), ".ctor");
			AttributeType = gridChartSettingsColumnItem.GetAttributeType();
			IsSelected = gridChartSettingsColumnItem.IsSelected;
			IsTargetSelected = gridChartSettingsColumnItem.IsTargetSelected;
			ColumnWidth = gridChartSettingsColumnItem.ColumnWidth;
			Position = gridChartSettingsColumnItem.Position;
			TargetColumnWidth = gridChartSettingsColumnItem.TargetColumnWidth;
			TargetColumnPosition = gridChartSettingsColumnItem.TargetColumnPosition;
			Precision = gridChartSettingsColumnItem.GetPrecisionOrDefault();

		}

		/// <summary>
		/// Exposed only through GetAttributeType, so it cannot be replaced after construction.
		/// </summary>
		private IAttributeType AttributeType { get; }

		public IAttributeType GetAttributeType()
		{
			return AttributeType;
		}

		/// <summary>
		/// These derived values return null when AttributeType is null instead of failing.
		/// </summary>
		public string Id => AttributeType?.GetAttributeId();
		public string DisplayName => AttributeType?.DisplayName;
		public string Description => AttributeType?.ToolTip;
		public string TechnicalNorm => AttributeType?.Norm?.Name;
		/// <summary>
		/// False for both null and empty, so a description the factory left null also counts as no
		/// parameter set.
		/// </summary>
		public bool HasParameterSet => !string.IsNullOrEmpty(ParameterDescription);
		/// <summary>
		/// A missing attribute type counts as not selectable.
		/// </summary>
		public bool IsTargetSelectable => AttributeType?.IsTargetSelectable ?? false;

		public bool IsSelected
		{
			get => isSelected;
			set => isSelected = value;
		}

		public string ColumnWidth
		{
			get => columnWidth;
			set => columnWidth = value;
		}

		public int Position
		{
			get => position;
			set => position = value;
		}

		public bool IsTargetSelected
		{
			get => isTargetSelected;
			set => isTargetSelected = value;
		}

		public string TargetColumnWidth
		{
			get => targetColumnWidth;
			set => targetColumnWidth = value;
		}

		public int TargetColumnPosition
		{
			get => targetColumnPosition;
			set => targetColumnPosition = value;
		}


		/// <summary>
		/// DefaultValue is metadata only; the getter below is what supplies the 2.
		/// </summary>
		[DefaultValue(2)]
		public int? Precision
		{
			// Reading a null precision stores 2 in the field and returns it; for example, after
			// Precision = null, a read returns 2 and the field now holds 2.
			get => precision ??= 2;
			set => precision = value;
		}

		/// <summary>
		/// Because the getter never returns null, this yields the stored precision, or 2 when it
		/// was never set.
		/// </summary>
		public int GetPrecisionOrDefault()
		{
			return Precision ?? 2;
		}

		public bool IsNumberWithPrecision
		{
			// Unlike the derived properties above, this dereferences AttributeType directly and so
			// needs it to be non-null.
			get { return AttributeType.IsNumberWithPrecision(); }
		}
	}
}
