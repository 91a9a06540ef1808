/*
 * Sorts the patch types into six named categories. Each category is a singleton with a fixed Oid,
 * a localized name and the list of patch types it covers. Constructors register each instance in a
 * static Oid map, which FromOidOrNull and AllTypes read. FromPatchTypeOrNull searches that map's
 * values for the group that contains a given type. Creating these instances reads PatchType's
 * static instances, so PatchType is initialized first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition
{
    public class PatchGroup
    {
        public static readonly Guid UndefinedOid = new Guid("a1f9d14d-7f2a-4aed-8ad8-11ba155dc5b4");
        public static readonly Guid SolidOid = new Guid("96b7e7f6-8059-4181-8bcf-6ec6d2d5bf67");
        public static readonly Guid ToneValueOid = new Guid("84762a60-4f25-4ed4-9b6e-3430205840f2");
        public static readonly Guid OverPrintOid = new Guid("6c32f8bc-bf58-417b-9ffa-ce3867d4b0d1");
        public static readonly Guid GrayBalanceOid = new Guid("a1936fea-5e67-432f-9310-01644bc3935a");
        public static readonly Guid SubstrateOid = new Guid("27e7e18f-10dc-419b-ba56-6bad2423a5a9");
        /// <summary>
        /// Must be declared before the group instances below, because static initializers run in
        /// order and each constructor adds to this map.
        /// </summary>
        private static readonly Dictionary<Guid, PatchGroup> Dictionary = new Dictionary<Guid, PatchGroup>();

        public static readonly PatchGroup Undefined =
            new(UndefinedOid, () => LiteralsResx.UNDEFINED, new List<PatchType> { PatchType.Undefined });

        public static readonly PatchGroup Solid = new(SolidOid, () => LiteralsResx.Solid,
            new List<PatchType> {PatchType.SolidProcessColor, PatchType.SolidSpotColor});

        public static readonly PatchGroup ToneValue = new(ToneValueOid, () => LiteralsResx.ToneValue,
            new List<PatchType> {PatchType.ToneValueProcessColor, PatchType.ToneValueSpotColor});

        public static readonly PatchGroup Overprint = new(OverPrintOid, () => LiteralsResx.Overprint,
            new List<PatchType> {PatchType.Secondary, PatchType.Tertiary});

        public static readonly PatchGroup GrayBalance = new(GrayBalanceOid, () => LiteralsResx.GrayBalance,
            new List<PatchType> {PatchType.GrayBalanceCmy, PatchType.GrayBalanceK});

        public static readonly PatchGroup Substrate = new(SubstrateOid, () => LiteralsResx.SUBSTRATE,
            new List<PatchType> {PatchType.Substrate});

        public readonly IReadOnlyCollection<PatchType> AssociatedPatchTypes;
        private readonly Func<string> literalDelegate;

        private PatchGroup(Guid oid, Func<string> literalDelegate, IReadOnlyCollection<PatchType> associatedPatchTypes)
        {
            Oid = oid;
            this.literalDelegate = literalDelegate;
            AssociatedPatchTypes = associatedPatchTypes;
            Dictionary.Add(Oid, this);
        }

        public Guid Oid { get; }

        public string Name => literalDelegate();

        public override string ToString()
        {
            return literalDelegate();
        }

        public static PatchGroup FromOidOrNull(Guid? oid)
        {
            return oid.HasValue && Dictionary.TryGetValue(oid.Value, out var group) ? group : null;
        }

        /// <summary>
        /// Returns the first group whose list holds the given type, compared by reference since
        /// PatchType does not override equality. Every shown patch type appears in exactly one
        /// group, so ToneValueSpotColor yields ToneValue and GrayBalanceK yields GrayBalance. A
        /// type that is in no list, or null, yields null.
        /// </summary>
        public static PatchGroup FromPatchTypeOrNull(PatchType patchType)
        {
            return AllTypes.FirstOrDefault(g => g.AssociatedPatchTypes.Contains(patchType));
        }

        /// <summary>
        /// Builds a new list from the map's values on every read.
        /// </summary>
        public static IReadOnlyCollection<PatchGroup> AllTypes => Dictionary.Values.ToList();
    }
}
