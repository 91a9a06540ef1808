/*
 * Defines a closed set of four ink colours as singleton instances, each with a fixed Oid, a
 * one-letter short name and a localized name that is looked up again on every read. Each
 * constructor registers its instance in a static Oid map, and FromOidOrNull and AllTypes read that
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition
{
    public class InkColor
    {
        public static readonly Guid CyanOid = new Guid("280cf85d-cbb2-4d7f-8c8f-2769895b60ec");
        public static readonly Guid MagentaOid = new Guid("091229f9-0b4e-4853-a75e-4794460e87a8");
        public static readonly Guid YellowOid = new Guid("ba3b1144-b084-450a-b826-4f3f6bee4574");
        public static readonly Guid BlackOid = new Guid("16c5940a-235a-4e34-b78f-05ca44634ea5");
        /// <summary>
        /// Static initializers run in textual order, so this map and the Oid fields must stay above
        /// the instances whose constructors use them.
        /// </summary>
        private static readonly Dictionary<Guid, InkColor> Dictionary = new Dictionary<Guid, InkColor>();
        private readonly Func<string> literalDelegate;

        public static readonly InkColor Cyan = new(CyanOid, () => LiteralsResx.Cyan, "C");
        public static readonly InkColor Magenta = new(MagentaOid, () => LiteralsResx.Magenta, "M");
        public static readonly InkColor Yellow = new(YellowOid, () => LiteralsResx.YELLOW, "Y");
        public static readonly InkColor Black = new(BlackOid, () => LiteralsResx.BLACK, "K");

        private InkColor(Guid oid, Func<string> literalDelegate, string shortName)
        {
            Oid = oid;
            this.literalDelegate = literalDelegate;
            // Dictionary.Add throws on a repeated Oid, which would make the type's static
            // initialization fail.
            Dictionary.Add(Oid, this);
            ShortName = shortName;
        }

        public Guid Oid { get; }

        public string Name => literalDelegate();

        public string ShortName { get; }

        public override string ToString()
        {
            return literalDelegate();
        }

        public static InkColor FromOidOrNull(Guid? oid)
        {
            // A null Oid and an unregistered Oid both yield null instead of throwing.
            return oid.HasValue && Dictionary.TryGetValue(oid.Value, out var patchType) ? patchType : null;
        }

        public static IReadOnlyCollection<InkColor> AllTypes => Dictionary.Values.ToList();
    }
}
