using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;
using Guid = System.Guid;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

/// <summary>
/// Visibility settings of color attribute catalogue sections and related items in the client side.
/// </summary>
public class JobVisibilityAttributeSettings : ModelBase
{
	/// <summary>
	/// Starts empty, so no attributes are hidden by default.
	/// </summary>
	private HashSet<Guid> hiddenAttributes = new();
	private bool? attributeSelection;


	/// <summary>
	/// Attributes to be hidden.
	/// </summary>
	[ModelProperty(PropertyAlias = "HiAt")]
	public HashSet<Guid> HiddenAttributes
	{
		get { return hiddenAttributes; }
		set { SetValue(ref hiddenAttributes, value); }
	}

	/// <summary>
	/// Determines whether attributes can be selected.
	/// </summary>
	[ModelProperty(PropertyAlias = "AtSe")]
	[DefaultValue(true)]
	public bool? AttributeSelection
	{
		get
		{
			// A null value, for example from data stored without this property, is read as true.
			// It is written back here without raising a change notification.
			attributeSelection ??= true;

			return attributeSelection;
		}
		set { SetValue(ref attributeSelection, value); }
	}

	/// <summary>
	/// Determines whether attributes can be selected as <see cref="GuiElementStateEnum"/>.
	/// </summary>
	public GuiElementStateEnum AttributeSelectionEnum
	{
		// Reads through AttributeSelection, so a null value also maps to Enabled.
		get => AttributeSelection == true ? GuiElementStateEnum.ENABLED : GuiElementStateEnum.DISABLED;
		// Any state other than Enabled is stored as false.
		set => AttributeSelection = value == GuiElementStateEnum.ENABLED;
	}


	/// <summary>
	/// Gets a copy or a new instance if the given one is null.
	/// </summary>
	/// <param name="jobVisibilityAttributeSettings">The settings.</param>
	/// <returns>The copy or the new instance.</returns>
	public static JobVisibilityAttributeSettings GetCopyOrCreate(JobVisibilityAttributeSettings? jobVisibilityAttributeSettings)
	{
		// A null argument yields the defaults: no hidden attributes and selection enabled.
		JobVisibilityAttributeSettings visibilitySettings = new();

		if (jobVisibilityAttributeSettings is not null)
		{
			// Copies the set so that the copy and the source never share one HashSet; a null set
			// becomes an empty one.
			visibilitySettings.HiddenAttributes = jobVisibilityAttributeSettings.HiddenAttributes is not null ? new HashSet<Guid>(jobVisibilityAttributeSettings.HiddenAttributes) : new HashSet<Guid>();

			// The getter never returns null, so the copy always holds an explicit value.
			visibilitySettings.AttributeSelection = jobVisibilityAttributeSettings.AttributeSelection;
		}

		return visibilitySettings;
	}

	/// <summary>
	/// Enables or disables all settings of this instance.
	/// </summary>
	/// <param name="state">The state to be set.</param>
	/// <remarks><see cref="HiddenAttributes"/> is not handled.</remarks>
	public void SetAllSettings(GuiElementStateEnum state)
	{
		// Only attribute selection changes; hidden attributes keep their current contents.
		AttributeSelectionEnum = state;
	}
}
