/*
 * Holds the four sort weight modes as shared instances keyed by SORT_WEIGHT_MODE, each with a
 * label read on demand and an int view of its mode. FromInt and the FromEnum overloads turn stored
 * values back into instances, with Balanced as the default for a missing nullable enum.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
	public class SortWeightMode
	{
		private static readonly Dictionary<SORT_WEIGHT_MODE, SortWeightMode> AllModes = new(4);

		public static readonly SortWeightMode QualityBased = new(
			SORT_WEIGHT_MODE.QUALITY_BASED,
			() => LiteralsResx.SORT_WEIGHT_MOD_QUALITY_BASED
		);

		public static readonly SortWeightMode Balanced = new(
			SORT_WEIGHT_MODE.BALANCED,
			() => LiteralsResx.SORT_WEIGHT_MOD_BALANCED
		);

		public static readonly SortWeightMode CostBased = new(
			SORT_WEIGHT_MODE.COST_BASED,
			() => LiteralsResx.SORT_WEIGHT_MOD_COST_BASED
		);

		/// <summary>
		/// Manual is backed by USE_NUMBERS, so the field name and the enum name differ.
		/// </summary>
		public static readonly SortWeightMode Manual = new(
			SORT_WEIGHT_MODE.USE_NUMBERS,
			() => LiteralsResx.SORT_WEIGHT_MOD_MANUAL
		);

		[ModelProperty(PropertyAlias = "Mo")]
		public SORT_WEIGHT_MODE Mode { get; private set; }

		[ModelProperty(PropertyAlias = "MoIn")]
		public int ModeInt => (int)Mode;

		private Func<string> DisplayStringDelegate { get; }

		[ModelProperty(PropertyAlias = "DiSt")]
		public string DisplayString => DisplayStringDelegate();

		private SortWeightMode(SORT_WEIGHT_MODE mode, Func<string> displayStringDelegate)
		{
            Mode = mode;
			DisplayStringDelegate = displayStringDelegate;
			AllModes.Add(mode, this);
		}

		public static SortWeightMode FromInt(int? mode)
		{
			// Null is rejected here, whereas FromEnum(SORT_WEIGHT_MODE?) falls back to Balanced.
			if (mode == null) throw new Exception("mode was null!");
			return FromEnum((SORT_WEIGHT_MODE)mode);
		}
		
		public static SortWeightMode FromEnum(SORT_WEIGHT_MODE? mode)
		{
			// mode.Value is non-nullable, so this calls the indexer overload, which throws for an
			// unregistered value.
			return mode.HasValue ? FromEnum(mode.Value) : Default();
		}

		public static SortWeightMode FromEnum(SORT_WEIGHT_MODE mode)
		{
			return AllModes[mode];
		}

		public static List<SortWeightMode> GetAllModes()
		{
			// Copies the values into a new list, so callers can change it without touching the
			// registry.
			return new List<SortWeightMode>(AllModes.Values);
		}

		public static SortWeightMode Default()
		{
			return Balanced;
		}
	}
}
