/*
 * Creates MasterStandard entities, either blank or filled from an existing Standard by delegating
 * the copying to StandardFactory.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.SampleAggregate
{
    public class MasterStandardFactory : EntityFactoryBase<MasterStandard>, IMasterStandardFactory
    {
        private readonly StandardFactory standardFactory; 
        
        /// <summary>
        /// Requires the injected IStandardFactory to be a StandardFactory. Any other implementation
        /// leaves the field null, and Create(Standard) would then throw NullReferenceException.
        /// </summary>
        public MasterStandardFactory(IStandardFactory standardFactory)
        {
            this.standardFactory = standardFactory as StandardFactory;
        }
        
        public MasterStandard Create(Standard standard)
        {
            MasterStandard masterStandard = Create();
            
            standardFactory.Copy(masterStandard, standard);
            
            return masterStandard;
        }

        public MasterStandard CreateMasterStandard()
        {
            return Create();
        }
    }
}
