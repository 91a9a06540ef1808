/*
 * Gives each SequentialGroupTypeEnum value a shared instance with a localized label, kept in a
 * private dictionary that the constructor fills. Lookups tolerate null or unregistered values by
 * returning Calculate, which Default also returns.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
	public class SequentialGroupType
	{
		private static readonly Dictionary<SequentialGroupTypeEnum, SequentialGroupType> Dictionary = new();

		public static readonly SequentialGroupType Search = new(
			SequentialGroupTypeEnum.Search,
			() => LiteralsResx.ProductTemplateGroupSearch
		);

		public static readonly SequentialGroupType SearchAndCorrect = new(
			SequentialGroupTypeEnum.SearchAndCorrect,
			() => LiteralsResx.ProductTemplateGroupSearchAndCorrect
		);

		public static readonly SequentialGroupType Calculate = new(
			SequentialGroupTypeEnum.Calculate,
			() => LiteralsResx.ProductTemplateGroupCalculate
		);

		public SequentialGroupTypeEnum Enum { get; }

		private Func<string> DisplayStringDelegate { get; }

		public string DisplayString => DisplayStringDelegate();

		private SequentialGroupType(SequentialGroupTypeEnum sequentialGroupTypeEnum, Func<string> displayStringDelegate)
		{
			Enum = sequentialGroupTypeEnum;
			DisplayStringDelegate = displayStringDelegate;
			Dictionary.Add(Enum, this);
		}

		public static SequentialGroupType Default()
		{
			return Calculate;
		}

		public static SequentialGroupType FromEnumOrDefault(SequentialGroupTypeEnum? sequentialGroupTypeEnum)
		{
			// For example, null gives Calculate, and so does an enum value with no declared
			// instance; only Search, SearchAndCorrect and Calculate resolve to themselves.
			return sequentialGroupTypeEnum != null
				? Dictionary.TryGetValue(sequentialGroupTypeEnum.Value, out var sequentialGroupType) ? sequentialGroupType : Default()
				: Default();
		}

		public static IReadOnlyCollection<SequentialGroupType> GetAllSequentialGroupTypes()
		{
			// Returns the dictionary's live value collection through a read-only interface, not a
			// copy.
			return Dictionary.Values;
		}
	}
}
