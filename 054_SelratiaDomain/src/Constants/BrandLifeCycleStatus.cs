/*
 * Defines a fixed set of brand life-cycle states, each pairing an enum value with an untranslated
 * literal key, a display-name delegate and a fixed Guid. Lookups by enum, int code or Guid search
 * AllStates, so callers get the shared static instances, which can be compared by reference.
 */
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Localization;

namespace Selratia.Domain.Constants
{
	public class BrandLifeCycleStatus
	{
		/// <summary>
		/// Undefined is what the lookups return for a missing enum value or for input that matches
		/// no state.
		/// </summary>
		public static readonly BrandLifeCycleStatus Undefined = new(BrandLifeCycleStatusEnum.Undefined, "-", () => "-", new Guid("67947E4A-54C9-4AA0-9778-05C719E8E8C7"));
		public static readonly BrandLifeCycleStatus Development = new(BrandLifeCycleStatusEnum.Development, "BrandLifeCycleStatusDevelopment", () => CustomizedLiterals.BrandStatusDevelopment, new Guid("FAFE9591-9654-4E0B-9ADA-31FB133EEBCA"));
		public static readonly BrandLifeCycleStatus Approved = new(BrandLifeCycleStatusEnum.Approved, "BrandLifeCycleStatusApproved", () => CustomizedLiterals.BrandStatusApproved, new Guid("4BC614FF-3001-482F-BCC2-54359FDB8A5A"));
		public static readonly BrandLifeCycleStatus Archived = new(BrandLifeCycleStatusEnum.Archived, "BrandLifeCycleStatusArchived", () => CustomizedLiterals.BrandStatusArchived, new Guid("EC143772-6CDE-4F80-0004-FF982E58CBEC"));
		private BrandLifeCycleStatus(BrandLifeCycleStatusEnum statusEnum, string name, Func<string> displayNameDelegate, Guid itemOid)
		{
			StatusEnum = statusEnum;
			NameUntranslated = name;
			DisplayNameDelegate = displayNameDelegate;
			ItemOid = itemOid;
		}

		/// <summary>
		/// Casts the code straight to the enum, so a number with no matching state, e.g. 7, falls
		/// through GetStatusOrDefault to Undefined.
		/// </summary>
		public static BrandLifeCycleStatus GetStatus(int code)
		{
			return GetStatusOrDefault((BrandLifeCycleStatusEnum)code);
		}

		public int Code => (int)StatusEnum;
		public BrandLifeCycleStatusEnum StatusEnum { get; }
		[Obsolete("Used in classic code. Please use 'DisplayName' for the translated literal.")]
		public string Name => Literals.Instance.GetLiteral(NameUntranslated);
		[Obsolete("Used in classic code. Please use 'StatusEnum' or 'Code' for the identifier.")]
		public string NameUntranslated { get; }
		public Guid ItemOid { get; }
		/// <summary>
		/// These collections must stay below the four instances because static fields initialize in
		/// text order; declared above them, they would hold nulls. The lists are copies made at
		/// type initialization.
		/// </summary>
		public static readonly BrandLifeCycleStatus[] AllStates = new[] { Undefined, Development, Approved, Archived };
		public static readonly BrandLifeCycleStatus[] AllButUndefinedStates = new[] { Development, Approved, Archived };
		public static readonly IList<BrandLifeCycleStatus> AllStatesList = new List<BrandLifeCycleStatus>(AllStates);
		public static readonly IList<BrandLifeCycleStatus> AllButUndefinedStatesList = new List<BrandLifeCycleStatus>(AllButUndefinedStates);
		public override string ToString()
		{
			return this.Name;
		}

		private Func<string> DisplayNameDelegate { get; }
		/// <summary>
		/// The delegate runs on every access, so the text reflects CustomizedLiterals at call time,
		/// not at type initialization.
		/// </summary>
		public string DisplayName => DisplayNameDelegate();

		public static BrandLifeCycleStatus GetStatusOrDefault(BrandLifeCycleStatusEnum? status)
		{
			if (!status.HasValue)
			{
				return Undefined;
			}

			return AllStates.FirstOrDefault(i=>i.StatusEnum == status) ?? Undefined;
		}

		/// <summary>
		/// A null Guid yields null, but a non-null Guid that matches no state yields Undefined.
		/// </summary>
		public static BrandLifeCycleStatus? GetStatusOrNull(Guid? itemOid)
		{
			if (!itemOid.HasValue)
			{
				return null;
			}

			return AllStates.FirstOrDefault(i => i.ItemOid == itemOid) ?? Undefined;
		}
	}
}
