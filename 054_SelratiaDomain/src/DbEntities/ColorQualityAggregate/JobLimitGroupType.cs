/*
 * Defines a fixed set of eleven job limit group types, each a Guid paired with a label, and finds
 * them by Guid. The private constructor builds every instance during static initialization and
 * registers it in a shared dictionary, which all lookups read. Depending on the method, a lookup
 * falls back to All or returns null. Name passes the label through a white-label service that is
 * created on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;
using Semver;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLimitGroupType : IHasReadableNameAndOid, IHasReadableName, IHasReadableOid<Guid>
    {
        #region Fields

        /// <summary>
        /// Each oid is given to exactly one instance below and is the key that instance is found
        /// by.
        /// </summary>
        public static Guid AllOid = new Guid("3fe6ceec-5e20-4132-ba76-6af520df90ff");
        public static Guid SolidsProcessColorsOid = new Guid("037fc3f9-0857-4826-b8bb-a5658d827928");
        public static Guid SolidsSecondariesOid = new Guid("1a70a3b9-f33c-48df-8da8-b12eb09f9794");
        public static Guid SolidsTertiariesOid = new Guid("b9015c29-b568-4a3b-9079-212c8bfa213b");
        public static Guid SolidsSpotColorsOid = new Guid("7a4c1571-f3c4-4fb1-b583-3665b3990d05");
        public static Guid GrayBalancesCmyOid = new Guid("4a67da0a-ec2f-4093-a78b-b82bed0b3a84");
        public static Guid GrayBalancesKOid = new Guid("6ef3d40c-8939-4fc7-933c-3033f5f2653b");
        public static Guid ToneValueProcessColorsOid = new Guid("9d4b677e-a614-4142-96dc-a3be1a42564b");
        public static Guid ToneValueSpotColorsOid = new Guid("d09664dc-4038-4020-92a5-e5d980cd21be");

        public static Guid SubstratesOid = new Guid("0b6c5d46-f805-4975-86e7-c3f98431f69a");
        public static Guid TargetOid = new Guid("f61b6be1-3039-49bd-a6d7-8cd48a19b2a1");

        /// <summary>
        /// Must stay above the instances: static initializers run in text order, so if it moved
        /// below them it would still be null when their constructors call Add.
        /// </summary>
        private static readonly Dictionary<Guid, JobLimitGroupType> Dictionary = new Dictionary<Guid, JobLimitGroupType>();

        /// <summary>
        /// Also the fallback that Default, and through it FromOidOrDefault, returns.
        /// </summary>
        public static readonly JobLimitGroupType All = new JobLimitGroupType(AllOid, () => LiteralsResx.Job);

        public static readonly JobLimitGroupType SolidsProcessColors =
            new JobLimitGroupType(SolidsProcessColorsOid, () => LiteralsResx.ProcessColors);

        public static readonly JobLimitGroupType SolidsSecondaries =
            new JobLimitGroupType(SolidsSecondariesOid, () => LiteralsResx.Secondaries);

        public static readonly JobLimitGroupType SolidsTertiaries =
            new JobLimitGroupType(SolidsTertiariesOid, () => LiteralsResx.Tertiaries);

        public static readonly JobLimitGroupType SolidsSpotColors =
            new JobLimitGroupType(SolidsSpotColorsOid, () => LiteralsResx.SpotColors);

        public static readonly JobLimitGroupType GrayBalancesCmy =
            new JobLimitGroupType(GrayBalancesCmyOid, () => LiteralsResx.GrayBalancesCmy);

        public static readonly JobLimitGroupType GrayBalancesK =
            new JobLimitGroupType(GrayBalancesKOid, () => LiteralsResx.GrayBalancesK);

        public static readonly JobLimitGroupType ToneValueProcessColors =
            new JobLimitGroupType(ToneValueProcessColorsOid, () => LiteralsResx.ToneValueProcessColors);

        public static readonly JobLimitGroupType ToneValueSpotColors =
            new JobLimitGroupType(ToneValueSpotColorsOid, () => LiteralsResx.ToneValueSpotColors);

        public static readonly JobLimitGroupType Substrates =
            new JobLimitGroupType(SubstratesOid, () => LiteralsResx.SUBSTRATES);

        public static readonly JobLimitGroupType Targets =
            new JobLimitGroupType(TargetOid, () => LiteralsResx.Targets);

        /// <summary>
        /// Resolved through the ServiceLocator on the first Name read and then shared by all
        /// instances.
        /// </summary>
        private static Selratia.Domain.Interfaces.Ui.IWhiteLabelService whiteLabelService;

        /// <summary>
        /// Invoked on every Name or ToString call, so the label is read at call time and not fixed
        /// at construction.
        /// </summary>
        private readonly Func<string> literalDelegate;

        #endregion

        private JobLimitGroupType(Guid oid, Func<string> literalDelegate)
        {
            Oid = oid;
            this.literalDelegate = literalDelegate;
            // Add throws on a duplicate oid, which here would make the whole type fail to
            // initialize.
            Dictionary.Add(Oid, this);
        }

        #region Properties

        public Guid Oid { get; }

        public string Name
        {
            get
            {
                whiteLabelService ??= ServiceLocator.ObjectFactory.Create<IWhiteLabelService>();
                return whiteLabelService.Whiten(literalDelegate.Invoke());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the raw label without the white-label step that Name applies.
        /// </summary>
        public override string ToString()
        {
            return literalDelegate.Invoke();
        }

        /// <summary>
        /// A null oid maps to Default, which is All; any other value goes to the Guid overload.
        /// </summary>
        public static JobLimitGroupType FromOidOrDefault(Guid? oid)
        {
            if (!oid.HasValue)
                return Default();

            return FromOidOrDefault(oid.Value);
        }

        public static JobLimitGroupType FromOidOrDefault(Guid oid)
        {

            return Dictionary.TryGetValue(oid, out JobLimitGroupType value) ? value : Default();
        }

        /// <summary>
        /// Unlike FromOidOrDefault, both a null and an unknown oid give null, so callers can tell
        /// an unknown oid apart from All.
        /// </summary>
        public static JobLimitGroupType FromOidOrNull(Guid? oid)
        {
            return oid.HasValue && Dictionary.TryGetValue(oid.Value, out JobLimitGroupType value) ? value : null;
        }

        public static JobLimitGroupType Default()
        {
            return All;
        }

        /// <summary>
        /// Copies the registered instances into a new list on each read, so callers cannot alter
        /// the registry through it.
        /// </summary>
        public static IReadOnlyCollection<JobLimitGroupType> JobLimitGroupTypes
        {
            get { return Dictionary.Values.ToList(); }
        }

        #endregion
    }
}
