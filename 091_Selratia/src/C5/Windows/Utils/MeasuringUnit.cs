namespace C5.Windows.Utils
{
	using System;
	using Selratia;
	using Selratia.Localization.Abstractions;
	using Selratia.Domain;

	/// <summary>
	///	Summary description for MeasuringUnit.
	/// </summary>
	public class MeasuringUnit
	{
		/// <summary>
		/// The factor to change an Inch value into Millimeters
		/// </summary>
		public static readonly decimal FactorInchToMillimeter = 25.4M;

		public static MeasuringUnit MILLIMETER = new MeasuringUnit(0, "millimeters");
		public static MeasuringUnit INCH = new MeasuringUnit(1, "inches");

		public static readonly MeasuringUnit[] MeasuringUnits = { MILLIMETER, INCH };

		private readonly string id;
		private int code;

		private MeasuringUnit(int code, string id)
		{
			this.id = id;
			this.code = code;
		}

		/// <summary>
		///Gets the IDontX style id (to be used in language files, for instance) of this 
		///measuring unit.
		/// </summary>
		/// <value>The id.</value>
		public string Id
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// Gets the Display name for the ui.
		/// </summary>
		/// <value>The name of the display.</value>
		public string DisplayName
		{
			get
			{
				// The localisation key is built from the id, so "millimeters" looks up
				// SHORT_THICKNESS_UNIT_millimeters.
				string key = "SHORT_THICKNESS_UNIT_" + id;
				return Literals.Instance.GetLiteral(key);
			}
		}

		/// <summary>
		/// Gets the Colibri code.
		/// </summary>
		/// <value>The code.</value>
		public int Code
		{
			get
			{
				return code;
			}
		}

		/// <summary>
		///Implement here to please Visual designer in WinForms!
		/// </summary>
		/// <value>The to display.</value>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		///Returns the alignment enum for int representation.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns></returns>
		public static MeasuringUnit GetMeasuringUnitByCode(int code)
		{
			// Linear search over the two known units; an unknown code falls back to millimetres
			// instead of returning null.
			foreach (MeasuringUnit unit in MeasuringUnits)
			{
				if (unit.code == code)
				{
					return unit;
				}

			}
			return MILLIMETER;
		}

		/// <summary>
		/// Hundreths the inch to measuring unit.
		/// </summary>
		/// <param name="hundrethInch">The hundreth inch.</param>
		/// <returns>The hundredth inch as measuring unit.</returns>
		public decimal HundrethInchToMeasuringUnit(decimal hundrethInch)
		{
			if (Code == MeasuringUnit.INCH.Code)
			{
				return hundrethInch / 100;
			}
			else
			{
				// Hundredths of an inch to millimetres: 100 hundredths gives 1 *
				// 25.4 = 25.4.
				return hundrethInch / 100 * FactorInchToMillimeter;
			}
		}

		/// <summary>
		/// Measurings the unit to hundreth inch.
		/// </summary>
		/// <param name="measuringUnit">Measurement Unit.</param>
		/// <returns>The measuring unit in 100th inches.</returns>
		public decimal MeasuringUnitToHundrethInch(decimal measuringUnit)
		{
			try
			{
				if (Code == MeasuringUnit.INCH.Code)
				{
					return measuringUnit * 100;
				}
				else
				{
					// Inverse of the conversion above: 25.4 gives 25.4 * 100 / 25.4 = 100
					// hundredths of an inch.
					return measuringUnit * 100 / FactorInchToMillimeter;
				}
			}
			catch (Exception)
			{
				//unspecified values from database can have special values.
				return 0M;
			}
		}
	}
}
