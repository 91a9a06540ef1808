using System;
using System.Collections;
using System.Collections.Generic;
using C5;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using System.Drawing;
using C5.Windows.Utils;

namespace Selratia.Dispenser
{
	/// <summary>
	/// Used to manage dispenser mappings. Dispenser mapping comprises the stations in dispenser's mixing plate (oldIngredientMapping)
	/// and all ingredients contained in the dispenser and its stations respectively.  
	/// </summary>
	public class IngredientMapping
	{
		/// <summary>
		/// Hash of the last DispenserDS seen. It is shared by all machines, so passing a different
		/// dataset clears the cache for every machine.
		/// </summary>
		private static int dataHash;

		/// <summary>
		/// MachineOID to mapping
		/// </summary>
		private static readonly IDictionary<int, IngredientMapping> machineToMapping = 
			new Dictionary<int, IngredientMapping>();

		/// <summary>
		/// Keeps stations (DispenserIngredientRow) in the dispensing mapping. Stations are indexed using Ingredient-OID.
		/// </summary>
		private readonly IDictionary<Guid, DispenserDS.DispenserIngredientRow> ingredientMapping;

		/// <summary>
		/// Ingredient-code to mapping which is an inverse oldIngredientMapping
		/// </summary>
		private readonly IDictionary<string, DispenserDS.DispenserIngredientRow> codeToRow;

		/// <summary>
		/// Ingredient-code to color which is an inverse oldIngredientMapping
		/// </summary>
		private readonly IDictionary<string, Color> codeToColor;

		/// <summary>
		/// Ingredient-code to Ingredient-OID
		/// </summary>
		private readonly IDictionary<string, ISet<Guid>> codeToIngredientIDs;

		/// <summary>
		/// Starts empty in the constructor; nothing in this class fills it.
		/// </summary>
		public IDictionary<string, double> SplitedCanisterAmountMapping { get; set; }

		/// <summary>
		/// The oldIngredientMapping itself that maps Ingredient-OID_Station to DispenserIngredientRow
		/// </summary>
		/// <returns>oldIngredientMapping</returns>
		public IDictionary<Guid, DispenserDS.DispenserIngredientRow> GetOldDictionaryMapping()
		{
			return ingredientMapping;
		}

		/// <summary>
		/// IngredientMapping singleton for a Machine
		/// </summary>
		/// <param name="machineOID"></param>
		/// <param name="colorantSetOID"></param>
		/// <param name="dispenserDS"></param>
		/// <returns>IngredientMapping</returns>
		public static IngredientMapping GetIngredientMapping(Guid machineOID, Guid colorantSetOID, 
			DispenserDS dispenserDS)
		{
			// Check whether data set changed
			int dispenserDataHash = dispenserDS.GetHashCode();
			// DataSet does not override GetHashCode, so this tells different dataset objects
			// apart, not edits made to the same object.
			if (dataHash != dispenserDataHash)
			{
				dataHash = dispenserDataHash;
				machineToMapping.Clear();
			}

			// Key is the sum of both hashes, so two different machine and set pairs can collide
			// and share one mapping. The cache has no lock.
			int key = machineOID.GetHashCode() + colorantSetOID.GetHashCode();
			if (!machineToMapping.ContainsKey(key))
			{
				// Create absolutely new mapping
				IngredientMapping result = new IngredientMapping(machineOID, colorantSetOID, dispenserDS);
				machineToMapping[key] = result;
			}

			return machineToMapping[key];
		}

		/// <summary>
		/// Creates IngredientMapping from DispenserDS
		/// </summary>
		/// <param name="machineOID"></param>
		/// <param name="colorantSetOID"></param>
		/// <param name="dispenserType"></param>
		protected IngredientMapping(Guid machineOID, Guid colorantSetOID, DispenserDS dispenserType)
		{
			this.ingredientMapping = new Dictionary<Guid, DispenserDS.DispenserIngredientRow>();
			SplitedCanisterAmountMapping = new Dictionary<string, double>();

			// select rows
			foreach (DispenserDS.DispenserIngredientRow iRow in dispenserType.DispenserIngredient)
			{
				if (iRow.Dispenser_OID == machineOID)
				{
					// An empty colorant set OID means every set of the machine is taken.
					if (colorantSetOID == Guid.Empty || iRow.ColorantSet_OID == colorantSetOID)
					{
						// Only standard colorants with a code are mapped. A second row with the
						// same Ingredient_OID makes Add throw.
						if (iRow.Code != string.Empty && iRow.IngredientDispenseType == 0)	// 0=standard Colorant
						{
							this.ingredientMapping.Add(iRow.Ingredient_OID, iRow);
						}
					}
				}
			}

			this.codeToRow = new Dictionary<string, DispenserDS.DispenserIngredientRow>();
			this.codeToColor = new Dictionary<string, Color>();
			this.codeToIngredientIDs = new Dictionary<string, ISet<Guid>>();
			// create inverse oldIngredientMapping
			IDictionary<string, ColorAverage> colorsCumulative = new Dictionary<string, ColorAverage>();
			foreach (var indigredientRow in this.ingredientMapping.Values)
			{
				string ingredientCode = indigredientRow.Code;

				if (!this.codeToIngredientIDs.ContainsKey(ingredientCode))
				{
					this.codeToIngredientIDs[ingredientCode] = new HashSet<Guid>();
				}
				this.codeToIngredientIDs[ingredientCode].Add(indigredientRow.Ingredient_OID);

				// The first row per code wins, so name and density lookups by code use the first
				// station seen.
				if (!this.codeToRow.ContainsKey(ingredientCode))
				{
					this.codeToRow[ingredientCode] = indigredientRow;
				}
				if (!colorsCumulative.ContainsKey(ingredientCode))
				{
					colorsCumulative[ingredientCode] = new ColorAverage();
				}
				// Rows without a usable colour preview are skipped, and a code with no colour at
				// all averages to gray.
				try
				{
					// this Threw Colibri Exception PROPERTY_CONVERT at dispenser without colorpreview e.g. Accotint see BugID 16224
					Color[] cs = DevExpressHelperWin.GetColorPreview(indigredientRow.ColorPreview);
					colorsCumulative[ingredientCode].Add(cs[0]);
				}
				catch (Exception)
				{
				}
			}

			// create mapping of ingredient codes to their colors
			foreach (KeyValuePair<string, ColorAverage> icPair in colorsCumulative)
			{
				// Every code gets an entry here, so codeToColor, codeToRow and codeToIngredientIDs
				// always hold the same codes.
				this.codeToColor[icPair.Key] = icPair.Value.AverageColor;
			}
		}

		/// <summary>
		/// Gets whole DispenserIngredientRow by ingredientID
		/// </summary>
		/// <param name="ingredientID"></param>
		/// <returns>DispenserIngredientRow</returns>
		public DispenserDS.DispenserIngredientRow GetDispenserIngredientRow(Guid ingredientID)
		{
			DispenserDS.DispenserIngredientRow dispenserIngredientRow;
			if (!this.ingredientMapping.TryGetValue(ingredientID, out dispenserIngredientRow))
			{
				return null;
			}
			return dispenserIngredientRow;
		}

		/// <summary>
		/// Gets the density of the ingredient by ingredientID
		/// </summary>
		/// <param name="ingredientID"></param>
		/// <returns>1.0 if not found</returns>
		public double GetDensity(Guid ingredientID)
		{
			DispenserDS.DispenserIngredientRow dispenserIngredientRow;
			if (!this.ingredientMapping.TryGetValue(ingredientID, out dispenserIngredientRow) || dispenserIngredientRow.IsDensityNull())
			{
				return 1.0;
			}
			return dispenserIngredientRow.Density;
		}

		/// <summary>
		/// Get the color by given ingredient code. If ColorantSet is selected
		/// ingredient code parameter format is Code_Station e.g. GY10_3
		/// </summary>
		/// <param name="code"></param>
		/// <returns>The averaged color of the ingredient</returns>
		public Color GetColor(string code)
		{
			Color color;
			if (this.codeToColor.TryGetValue(code, out color))
			{
				return color;
			}
			else
			{
				// Falls back from "Code_Station", e.g. GY10_3, to "GY10". An unknown code or
				// prefix throws KeyNotFoundException.
				string[] splits = code.Split('_');
				if (splits.Length == 2 && int.TryParse(splits[1], out int station))
				{
					return this.codeToColor[splits[0]];
				}
				else
				{
					return this.codeToColor[code];
				}
			}
		}

		/// <summary>
		/// Get the pigment name by given ingredient code. If ColorantSet is selected
		/// ingredient code parameter format is Code_Station e.g. GY10_3
		/// </summary>
		/// <param name="code"></param>
		/// <returns>The name of the ingredient</returns>
		public string GetName(string code)
		{
			DispenserDS.DispenserIngredientRow row;
			if (this.codeToRow.TryGetValue(code, out row))
			{
				return row.Name;
			}
			else
			{
				// Same Code_Station fallback as GetColor; an unknown code throws instead of
				// returning null.
				string[] splits = code.Split('_');
				if (splits.Length == 2 && int.TryParse(splits[1], out int station))
				{
					return this.codeToRow[splits[0]].Name;
				}
				else
				{
					return this.codeToRow[code].Name;
				}
			}
		}

		/// <summary>
		/// Gets the density of the ingredient by given ingredient code. If ColorantSet is selected
		/// ingredient code parameter format is Code_Station e.g. GY10_3
		/// </summary>
		/// <param name="code"></param>
		/// <returns>1.0 if the density is not set</returns>
		public double GetDensity(string code)
		{
			if (this.codeToRow.ContainsKey(code))
			{
				if (!this.codeToRow[code].IsDensityNull())
				{
					return this.codeToRow[code].Density;
				}
				else
				{
					return 1.0;
				}
			}
			else
			{
				string[] splits = code.Split('_');
				// A station suffix falls back to the plain code; an unknown code or prefix throws.
				if (splits.Length == 2 && int.TryParse(splits[1], out int station))
				{
					if (!this.codeToRow[splits[0]].IsDensityNull())
					{
						return this.codeToRow[splits[0]].Density;
					}
					else
					{
						return 1.0;
					}
				}
				else
				{
					if (!this.codeToRow[code].IsDensityNull())
					{
						return this.codeToRow[code].Density;
					}
					else
					{
						return 1.0;
					}
				}
			}
		}

		/// <summary>
		/// Returns the live set held in the map, not a copy, so a caller that changes it changes
		/// the mapping; an unknown code throws.
		/// </summary>
		public ICollection<Guid> GetIngredientIDs(string code)
		{
			ISet<Guid> result;
			if (this.codeToIngredientIDs.TryGetValue(code, out result))
			{
				return result;
			}
			else
			{
				string[] splits = code.Split('_');
				if (splits.Length == 2 && int.TryParse(splits[1], out int station))
				{
					return this.codeToIngredientIDs[splits[0]];
				}
				else
				{
					return this.codeToIngredientIDs[code];
				}
			}
		}

		/// <summary>
		/// Gets the DispenserIngredientRow by given ingredient code
		/// </summary>
		/// <param name="code"></param>
		/// <returns>null if not found</returns>
		public DispenserDS.DispenserIngredientRow GetRow(string code)
		{
			DispenserDS.DispenserIngredientRow result;
			if (this.codeToRow.TryGetValue(code, out result))
			{
				return result;
			}
			else
			{
				string[] splits = code.Split('_');
				// An unknown plain code gives null, but a Code_Station string with an unknown
				// prefix still throws.
				if (splits.Length == 2 && int.TryParse(splits[1], out int station))
				{
					return this.codeToRow[splits[0]];
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Accepts exactly the strings that GetRow resolves without throwing.
		/// </summary>
		public bool IsValid(string code)
		{
			bool result;
			if (this.codeToRow.ContainsKey(code))
			{
				result = true;
			}
			else
			{
				string[] splits = code.Split('_');
				result = (splits.Length == 2 && int.TryParse(splits[1], out int station) && this.codeToRow.ContainsKey(splits[0]));
			}

			return result;
		}
	}

	/// <summary>
	/// Plain mean of each channel over all station previews of one code.
	/// </summary>
	internal class ColorAverage : List<Color>
	{
		public Color AverageColor
		{
			get
			{
				if (Count == 0)
				{
					// Gray for a code none of whose stations had a readable preview.
					return Color.Gray;
				}
				if (Count == 1)
				{
					return this[0];
				}
				float A = 0;
				float R = 0;
				float G = 0;
				float B = 0;
				foreach (Color c in this)
				{
					A += c.A;
					R += c.R;
					G += c.G;
					B += c.B;
				}
				// Each channel is averaged as a float and then truncated. R values 10 and 11
				// average to 10.5, giving 10.
				A /= Count;
				R /= Count;
				G /= Count;
				B /= Count;
				return Color.FromArgb((int)A, (int)R, (int)G, (int)B);
			}
		}
	}
}
