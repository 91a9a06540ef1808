/*
 * Holds one design data object from construction until Dispose. It loads a brand's designs into a
 * new DesignDS and passes edited DataSets back to the same object to be saved. Dispose releases
 * that object and sets the field to null, so any call made after Dispose hits a null field.
 */
using System;

namespace Selratia.BusinessLayer
{
    public class Designs : IDisposable
    {
        private Selratia.DataLayer.DesignDO designDO;

        public Designs()
        {
            designDO = new Selratia.DataLayer.DesignDO();
        }

        public void Dispose()
        {
            if (designDO != null)
            {
                designDO.Dispose();
                designDO = null;
            }
        }

        public Selratia.Biz.Datasets.DesignDS GetDesignsByBrand(Guid brandOID)
        {
            Selratia.Biz.Datasets.DesignDS designDS = new Selratia.Biz.Datasets.DesignDS();

            designDO.GetDesignsByBrand(designDS, brandOID);

            return designDS;
        }

        public void SaveResults(Selratia.Biz.Datasets.DesignDS designDS)
        {
            designDO.SaveDesigns(designDS);
        }
    }
}
