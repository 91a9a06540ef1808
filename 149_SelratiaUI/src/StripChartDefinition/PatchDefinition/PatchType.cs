/*
 * Defines the ten patch types as singletons, each with a fixed Oid, a code-level debug name and a
 * localized label. Construction registers each one in a static Oid map for FromOidOrNull and
 * AllTypes. Name passes the label through a white-label service, which is created on first use and
 * then shared by all instances, while ToString returns the debug name. IsProcessColor and
 * IsSpotColor classify a type by instance identity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition
{
    public class PatchType : IHasReadableNameAndOid
    {
        public static readonly Guid UndefinedOid = new Guid("c1cd2fd1-b4b0-4d50-b534-d0f236a26727");
        public static readonly Guid SolidProcessColorsOid = new Guid("7ec489ab-e2c0-4f11-abb2-4d2c858979cf");
        public static readonly Guid SolidSpotColorsOid = new Guid("6c12333c-19a5-4abb-b3bb-57cf7b4163eb");
        public static readonly Guid ToneValueProcessColorOid = new Guid("34d1808b-5c60-49c2-baae-97ead292c425");
        public static readonly Guid ToneValueSpotColorOid = new Guid("d68dfb2f-4235-4084-9aea-ab8710bf3b57");
        public static readonly Guid SecondaryOid = new Guid("bee998ec-d44e-41cc-ada4-bd5fb626a373");
        public static readonly Guid TertiaryOid = new Guid("d83a2b16-e003-4589-bd5a-a89c6a40631e");
        public static readonly Guid GrayBalanceCmyOid = new Guid("f1a4c7ce-5da9-4b01-bcc3-8a406e418fbc");
        public static readonly Guid GrayBalanceKOid = new Guid("0f14908f-f0f4-4ab2-90b4-af1987ee7390");
        public static readonly Guid SubstrateOid = new Guid("8073b7e7-878f-4d65-b1d8-b36c82c827ec");
        /// <summary>
        /// Kept above the instances because static initializers run top to bottom and each
        /// constructor adds to this map. A repeated Oid would make Dictionary.Add throw during type
        /// initialization.
        /// </summary>
        private static readonly Dictionary<Guid, PatchType> Dictionary = new Dictionary<Guid, PatchType>();

        /// <summary>
        /// The debug name comes from nameof, so it always matches the field name, e.g.
        /// "GrayBalanceK".
        /// </summary>
        public static readonly PatchType Undefined = new(UndefinedOid, nameof(Undefined), () => LiteralsResx.UNDEFINED);

        public static readonly PatchType SolidProcessColor = new(SolidProcessColorsOid, nameof(SolidProcessColor),
            () => LiteralsResx.ProcessColor);

        public static readonly PatchType SolidSpotColor = new(SolidSpotColorsOid, nameof(SolidSpotColor),
            () => LiteralsResx.SpotColor);

        public static readonly PatchType ToneValueProcessColor =
            new(ToneValueProcessColorOid, nameof(ToneValueProcessColor), () => LiteralsResx.ProcessColor);

        public static readonly PatchType ToneValueSpotColor =
            new(ToneValueSpotColorOid, nameof(ToneValueSpotColor), () => LiteralsResx.SpotColor);

        public static readonly PatchType Secondary =
            new(SecondaryOid, nameof(Secondary), () => LiteralsResx.Secondary);

        public static readonly PatchType Tertiary = new(TertiaryOid, nameof(Tertiary), () => LiteralsResx.Tertiary);

        public static readonly PatchType GrayBalanceCmy =
            new(GrayBalanceCmyOid, nameof(GrayBalanceCmy), () => LiteralsResx.GrayBalanceCmy);

        public static readonly PatchType GrayBalanceK =
            new(GrayBalanceKOid, nameof(GrayBalanceK), () => LiteralsResx.GrayBalanceK);

        public static readonly PatchType Substrate =
            new(SubstrateOid, nameof(Substrate), () => LiteralsResx.SUBSTRATE);

        /// <summary>
        /// Static and filled on the first Name read, so later reads on any instance reuse it
        /// instead of going back to the service locator.
        /// </summary>
        private static IWhiteLabelService whiteLabelService;
        private readonly string debugName;
        private readonly Func<string> literalDelegate;

        private PatchType(Guid oid, string debugName, Func<string> literalDelegate)
        {
            Oid = oid;
            this.debugName = debugName;
            this.literalDelegate = literalDelegate;
            Dictionary.Add(Oid, this);
        }

        public Guid Oid { get; }

        public string Name
        {
            get
            {
                whiteLabelService ??= ServiceLocator.ObjectFactory.Create<IWhiteLabelService>();
                return whiteLabelService.Whiten(literalDelegate());
            }
        }

        public override string ToString()
        {
            // The solid and tone-value variants share labels (both process-color types use
            // LiteralsResx.ProcessColor), so the debug name is what tells them apart.
            return debugName;
        }

        public static PatchType FromOidOrNull(Guid? oid)
        {
            return oid.HasValue && Dictionary.TryGetValue(oid.Value, out var patchType) ? patchType : null;
        }

        public static IReadOnlyCollection<PatchType> AllTypes => Dictionary.Values.ToList();

        /// <summary>
        /// Compares references, which works because the private constructor is only called for the
        /// static instances above. SolidProcessColor and ToneValueProcessColor return true, and
        /// Secondary returns false.
        /// </summary>
        public bool IsProcessColor()
        {
            return this == SolidProcessColor || this == ToneValueProcessColor;
        }

        /// <summary>
        /// Applies the same identity test to the two spot-color types. Substrate and Undefined
        /// return false here and from IsProcessColor.
        /// </summary>
        public bool IsSpotColor()
        {
            return this == SolidSpotColor || this == ToneValueSpotColor;
        }
    }
}
