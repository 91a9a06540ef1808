namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    using Selratia.Domain.DbEntities.ColorQualityAggregate;
    using Selratia.Domain.DbEntities.SampleAggregate;
    using Selratia.Domain.Interfaces.Factory;
    using Selratia.Produce.Cq.Entities.Sample;

    using System;

    /// <summary>
    /// The color standard factory.
    /// </summary>
    public class ColorStandardFactory
        : EntityFactoryBase<ColorStandard>, IColorStandardFactory
    {
        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="creationDate">
        /// The creation date.
        /// </param>
        /// <param name="modificationDate">
        /// The modification date.
        /// </param>
        /// <param name="originalStandardOid">
        /// The original standard oid.
        /// </param>
        /// <returns>
        /// The <see cref="ColorStandard"/>.
        /// </returns>
        public ColorStandard Create(
            string name,
            DateTime creationDate,
            DateTime modificationDate,
            Guid? originalStandardOid)
        {
            // Name is the only argument checked for null; the dates are value types and the
            // original standard oid may be null, so a standard need not point back to any source.
            this.NullCheck(name, nameof(name));
            // Create() from the base class supplies the new instance; the fields below are then
            // set on it.
            var newInstance = this.Create();

            newInstance.Name = name;
            newInstance.CreationDate = creationDate;
            newInstance.ModificationDate = modificationDate;
            newInstance.OriginalStandardOid = originalStandardOid;
            return newInstance;
        }

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="abstractSample">
        /// The abstract sample.
        /// </param>
        /// <returns>
        /// The <see cref="ColorStandard"/>.
        /// </returns>
        public ColorStandard Create(AbstractSample abstractSample)
        {
            this.NullCheck(abstractSample, nameof(abstractSample));
            // A sample that was never modified has a null ModificationDate, so the creation date
            // stands in and the standard's modification date is never null. The sample's Oid
            // becomes OriginalStandardOid, linking the standard back to the sample it was made
            // from.
            return this.Create(abstractSample.Name, abstractSample.CreationDate, abstractSample.ModificationDate ?? abstractSample.CreationDate, abstractSample.Oid);
        }

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="cqAbstractSample">
        /// The cq abstract sample.
        /// </param>
        /// <returns>
        /// The <see cref="ColorStandard"/>.
        /// </returns>
        public ColorStandard Create(CQAbstractSample cqAbstractSample)
        {
            this.NullCheck(cqAbstractSample, nameof(cqAbstractSample));
            // Same mapping as for AbstractSample: a null ModificationDate falls back to
            // CreationDate and the sample's Oid becomes OriginalStandardOid.
            return this.Create(cqAbstractSample.Name, cqAbstractSample.CreationDate, cqAbstractSample.ModificationDate ?? cqAbstractSample.CreationDate, cqAbstractSample.Oid);
        }
    }
}
