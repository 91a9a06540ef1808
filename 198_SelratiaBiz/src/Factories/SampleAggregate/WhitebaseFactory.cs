/*
 * Builds Whitebase entities by taking a fresh entity from the base factory's Create() and passing
 * it to the injected abstract sample factory. Copy fills it from an existing whitebase, and Set
 * fills it from separate values.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate
{
    /// <summary>
    /// Creates whitebases (sample type Whitebase): empty, from values, or as a copy of another
    /// whitebase with its own copies of the measurements.
    /// </summary>
    public class WhitebaseFactory : EntityFactoryBase<Whitebase>, IWhitebaseFactory
    {
        private readonly IAbstractSampleFactory abstractSampleFactory;

        public WhitebaseFactory(IAbstractSampleFactory abstractSampleFactory)
        {
            this.abstractSampleFactory = abstractSampleFactory;
        }

        public Whitebase Create(Whitebase whitebase)
        {
            // The argument is checked before any new entity is made.
            NullCheck(whitebase, nameof(whitebase));
            var newWhitebase = Create();
            abstractSampleFactory.Copy(newWhitebase, whitebase);
            return newWhitebase;
        }

        public Whitebase Create(string myId, string name, string memo, DateTime creationDate, DateTime? modificationDate,
            SampleLifeCycleStatus status, IList<Measurement> measurements, double? contrast, BlobSample blobSample)
        {
            var whitebase = Create();
            // The sample type is fixed to Whitebase here, so callers cannot choose it; the last
            // argument is left null.
            abstractSampleFactory.Set(whitebase, SAMPLE_TYPE.Whitebase, myId, name, memo, creationDate,
                modificationDate, status, measurements, contrast, blobSample, null);
            return whitebase;
        }

        public Whitebase CreateWhitebase()
        {
            var whitebase = Create();
            // Only the sample type is set, stored as the enum's integer value; every other field
            // keeps what the base Create() gave it.
            whitebase.SampleType = (int)SAMPLE_TYPE.Whitebase;
            return whitebase;
        }
    }
}
