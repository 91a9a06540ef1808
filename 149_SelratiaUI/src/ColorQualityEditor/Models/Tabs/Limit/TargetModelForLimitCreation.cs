/*
 * Immutable target description for limit creation, carrying an Oid, a color preview and a name.
 * The constructor takes the Oid as its first argument.
 */
using System;
using Selratia.Ui.LimitCreation.Interfaces;

namespace Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;

public class TargetModelForLimitCreation : ITargetModel
{
	/// <inheritdoc/>
  public String ColorPreview { get;  }

	/// <inheritdoc/>
	public Guid Oid { get; }

	/// <inheritdoc/>
	public String Name { get; }

	public TargetModelForLimitCreation(Guid oid, String colorPreview, String name)
	{
		ColorPreview = colorPreview;
		Oid = oid;
		Name = name;
	}
}
