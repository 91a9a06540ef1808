namespace Selratia.Domain.Constants;

/// <summary>
/// Collection of default job visibility widget visibility settings.
/// </summary>
public static class JobVisibilityWidgetVisibilityDefault
{
	/// <summary>
	/// Gets or sets a value indicating whether the condition selection part of the job summary is visible. <br />
	/// <b>Requirement Id: 70557</b>
	/// </summary>
	/// <value>
	/// If true, the condition selection part of the job summary is visible; otherwise, false.
	/// </value>
	public const bool ConditionSelection = false;

	/// <summary>
	/// Gets or sets a value indicating whether the limit selection part of the job list or summary display is visible.
	/// </summary>
	/// <value>
	/// If true, the limit selection part of the job list or summary display is visible; otherwise, false.
	/// </value>
	public const bool LimitSelection = true;
}
