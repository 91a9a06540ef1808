/*
 * Holds one ColorQualityReportTemplate for a preview and exposes its fields through read-only
 * pass-through properties. Initialize rejects null and stores the template. Every pass-through
 * getter uses the null-forgiving operator, so reading one before Initialize throws.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Framework.Architecture;
using ObriLin.Core;
using ObriLin.Core.Serialization;
using System;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class ColorQualityReportTemplatePreviewViewModel : RamphastosViewModel
{
	private ColorQualityReportTemplate? selectedColorQualityReportTemplate;

	[RamphastosSerializeSessionOnly]
	public ColorQualityReportTemplate? SelectedColorQualityReportTemplate
	{
		get
		{
			return selectedColorQualityReportTemplate;
		}
		private set
		{
			SetValue(ref selectedColorQualityReportTemplate, value, "SelectedColorQualityReportTemplate");
		}
	}

	public string Name => SelectedColorQualityReportTemplate!.Name;
	
	public string User => SelectedColorQualityReportTemplate!.ColibriUser;

	public string FolderPath => SelectedColorQualityReportTemplate!.FolderPath;

	public DateTime CreationDate => SelectedColorQualityReportTemplate!.CreationDate;

	public DateTime? ModificationDate => SelectedColorQualityReportTemplate!.ModificationDate;

	/// <summary>
	/// PageSize, Orientation and Unit return the template's preformatted string forms rather than
	/// the underlying values.
	/// </summary>
	public string PageSize => SelectedColorQualityReportTemplate!.PageSizeString;

	public string Orientation => SelectedColorQualityReportTemplate!.OrientationString;

	public string Unit => SelectedColorQualityReportTemplate!.UnitString;

	public ColorQualityReportTemplatePreviewViewModel()
	{
		WatchPropertyChanges = false;
	}

	public void Initialize(ColorQualityReportTemplate cqrt)
	{
		Check.ArgumentNullCheck(cqrt, "cqrt", "Initialize");
		SelectedColorQualityReportTemplate = cqrt;
	}
}
