namespace Selratia.Biz.Recipe;

/// <summary>
/// Return codes of the engine's batch call that ask for the recipe to be taken again.
/// </summary>
public static class SeReturnCode
{
	/// <summary>
	/// The binder fell below the critical binder content and was set to zero.
	/// </summary>
	public const int BINDER_ALWAYS_ZERO = 2;

	/// <summary>
	/// As BINDER_ALWAYS_ZERO, and the dosage went above 100 %; the formulation was corrected.
	/// </summary>
	public const int NEGATIVE_FORMULATION_CORRECTED = 3;
}
