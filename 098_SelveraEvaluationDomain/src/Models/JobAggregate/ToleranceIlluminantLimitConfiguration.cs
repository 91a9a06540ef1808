/*
 * Holds one tolerance limit: the attribute it limits and its parent, flags for job-result
 * relevance and manual inner edits, an optional inner percentage, the limit value with lower and
 * upper bounds, and named numeric parameters. The constructor and Deconstruct use the same
 * eleven-item order, so the record can be built and unpacked positionally. Record equality
 * compares these values, but it compares the Parameters dictionary by reference.
 */
using System.ComponentModel.DataAnnotations;

using Selratia.Compute.Abstractions;
using Selratia.Framework;

using Selvera.Evaluation.Common.Models.Attributes;

namespace Selvera.Evaluation.Domain.Models.JobAggregate
{
	[Selratia.Framework.Domain.Attributes.DTO]
	public record ToleranceIlluminantLimitConfiguration
	{
		/// <summary>
		/// Holds the same 2000 as the MaxLength attribute on Parameters, and changing one does not
		/// change the other.
		/// </summary>
		public static readonly int MaxParametersLength = 2000;

		public Guid LimitAttributeType { get; init; }

		public Guid ParentLimitAttributeType { get; init; }

		public bool KeyAttributeForJobResult { get; init; }

		public bool ManualEditedInnerLimitValues { get; init; }

		public int? InnerLimitPercentOfLimit { get; init; }

		[RequiredX]
		public double? LimitValue { get; init; }

		public double? LowerOuter { get; init; }

		public double? LowerInner { get; init; }

		[RequiredX]
		public double UpperInner { get; init; }

		[RequiredX]
		public double UpperOuter { get; init; }

		/// <summary>
		/// For a dictionary, MaxLength checks the entry count, so up to 2000 keys pass.
		/// </summary>
		[MaxLength(2000)]
		public Dictionary<string, double>? Parameters { get; init; }

		/// <summary>
		/// The parameters share the property names, so each assignment needs this. Without it, the
		/// value would be written back to the parameter.
		/// </summary>
		public ToleranceIlluminantLimitConfiguration(Guid LimitAttributeType, Guid ParentLimitAttributeType, bool KeyAttributeForJobResult, bool ManualEditedInnerLimitValues, int? InnerLimitPercentOfLimit, double? LimitValue, double? LowerOuter, double? LowerInner, double UpperInner, double UpperOuter, Dictionary<string, double>? Parameters)
		{
			this.LimitAttributeType = LimitAttributeType;
			this.ParentLimitAttributeType = ParentLimitAttributeType;
			this.KeyAttributeForJobResult = KeyAttributeForJobResult;
			this.ManualEditedInnerLimitValues = ManualEditedInnerLimitValues;
			this.InnerLimitPercentOfLimit = InnerLimitPercentOfLimit;
			this.LimitValue = LimitValue;
			this.LowerOuter = LowerOuter;
			this.LowerInner = LowerInner;
			this.UpperInner = UpperInner;
			this.UpperOuter = UpperOuter;
			this.Parameters = Parameters;
		}

		/// <summary>
		/// The out order mirrors the constructor. Any new member must go into both in the same
		/// position.
		/// </summary>
		public void Deconstruct(out Guid LimitAttributeType, out Guid ParentLimitAttributeType, out bool KeyAttributeForJobResult, out bool ManualEditedInnerLimitValues, out int? InnerLimitPercentOfLimit, out double? LimitValue, out double? LowerOuter, out double? LowerInner, out double UpperInner, out double UpperOuter, out Dictionary<string, double>? Parameters)
		{
			LimitAttributeType = this.LimitAttributeType;
			ParentLimitAttributeType = this.ParentLimitAttributeType;
			KeyAttributeForJobResult = this.KeyAttributeForJobResult;
			ManualEditedInnerLimitValues = this.ManualEditedInnerLimitValues;
			InnerLimitPercentOfLimit = this.InnerLimitPercentOfLimit;
			LimitValue = this.LimitValue;
			LowerOuter = this.LowerOuter;
			LowerInner = this.LowerInner;
			UpperInner = this.UpperInner;
			UpperOuter = this.UpperOuter;
			Parameters = this.Parameters;
		}
	}
}
