namespace Selratia.Domain.Constants;

/// <summary>
/// Collection of default job visibility widget attribute visibility settings.
/// </summary>
public static class JobVisibilityWidgetAttributesVisibilityDefault
{
	/// <summary>
	/// Gets or sets a value indicating whether the attribute selection parts of the job list or summary display are visible. <br />
	/// <b>Requirement Id: 70556</b> 
	/// </summary>
	/// <value>
	/// If true, the attribute selection parts of the job list or summary display are visible; otherwise, false.
	/// </value>
	public const bool AttributeSelection = true;
}
