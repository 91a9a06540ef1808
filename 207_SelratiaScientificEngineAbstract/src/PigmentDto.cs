/*
 * Bundles a pigment's configuration, optical data and formulation parameters with its mutable
 * settings. The config and optical-data arrays are sized from the one spectrum format passed to
 * the primary constructor.
 */
using System;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.ScientificEngine.Abstractions
{
	public class PigmentDto(int spectrum_format)
	{
		/// <summary>
		/// Forwards Constants.default_spectrum_length, so every array in config and optical_data
		/// gets that length.
		/// </summary>
		public PigmentDto() : this( Constants.default_spectrum_length)
		{
		}
		const int no_of_pots = 4;
		public PigmentConfigDto config { get; set; } = PigmentConfigDto.Create(spectrum_format);
		public PigmentOpticalDataDto optical_data { get; set; } = PigmentOpticalDataDto.Create(spectrum_format);
		public PigmentFormulationParameterDto formulation_parameter { get; set; } = new();
		public double cost { get; set; } = 0.0;
		public double low { get; set; } = 0.0;
		public double high { get; set; } = 100.0;
		/// <summary>
		/// Holds four entries, all zero until assigned.
		/// </summary>
		public int[] pot { get; set; } = new int[no_of_pots];
		public int fix { get; set; } = 0;
		public int anchor { get; set; } = 0;
		public double amount { get; set; } = 0.0;
		public bool used { get; set; } = false;
		public string expert_data { get; set; } = "";
		public double strength { get; set; } = 1.0;
		public int no_of_parent_pigs { get; set; } = 0;
		/// <summary>
		/// Both parent arrays start empty while no_of_parent_pigs starts at zero, and the setters
		/// accept arrays of any length.
		/// </summary>
		public int[] parent_pigments { get; set; } = Array.Empty<int>() ;
		public double[] parent_pigment_ratios { get; set; } = Array.Empty<double>();
	}
}
