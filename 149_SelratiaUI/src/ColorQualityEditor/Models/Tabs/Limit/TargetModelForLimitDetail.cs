/*
 * Immutable target description for limit details, holding only a color preview and a name, with no
 * Oid.
 */
using System;
using Selratia.Ui.Widgets.LimitDetails.Interfaces;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;

public class TargetModelForLimitDetail : ITargetModel
{
	/// <inheritdoc/>
  public String ColorPreview { get;  }

	/// <inheritdoc/>
	public String Name { get; }

	public TargetModelForLimitDetail(String colorPreview, String name)
	{
		ColorPreview = colorPreview;
		Name = name;
	}
}
