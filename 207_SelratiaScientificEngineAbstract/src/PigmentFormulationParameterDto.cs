namespace Selratia.ScientificEngine.Abstractions
{

	/// <summary>
	/// Variable data for the formulation of the pigment.
	/// </summary>
	public record PigmentFormulationParameterDto( double concentration, double binder_concentration, double density )
	{
		/// <summary>
		/// Density defaults to 1.0 rather than zero, while both concentrations start at zero.
		/// </summary>
		public PigmentFormulationParameterDto() : this( 0.0, 0.0, 1.0 )
		{
		}
	}
}
