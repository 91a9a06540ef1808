using System;

using Selratia.Biz.Datasets;

using Selratia.DataLayer;

namespace Selratia.BusinessLayer
{
    public class IndustriesBO
    {
        private readonly IndustrySubIndustryDO _industrySubIndustryDO;

        public IndustriesBO()
        {
            _industrySubIndustryDO = new IndustrySubIndustryDO();
        }

        /// <summary>
        /// languageOID is never used, so this returns the same result as the overload without
        /// arguments.
        /// </summary>
        public IndustrySubIndustryDS GetIndustrSubIndustry(Guid languageOID)
        {
            IndustrySubIndustryDS industrySubIndustryDS = new IndustrySubIndustryDS();

            this._industrySubIndustryDO.GetIndustrySubIndustry(industrySubIndustryDS);

            return industrySubIndustryDS;
        }

        public IndustrySubIndustryDS GetIndustrSubIndustry()
        {
            IndustrySubIndustryDS industrySubIndustryDS = new IndustrySubIndustryDS();

            this._industrySubIndustryDO.GetIndustrySubIndustry(industrySubIndustryDS);

            return industrySubIndustryDS;
        }

        /// <summary>
        /// Loads the full industry list once, then copies only the requested industries with their
        /// links and sub-industries into a new DataSet. An id that is not found gives a null row,
        /// and the GetIndustry_SubIndustryRows call then throws. A sub-industry shared by two
        /// requested industries is imported only once.
        /// </summary>
        public IndustrySubIndustryDS GetIndustrSubIndustry(Guid[] industries)
        {
            IndustrySubIndustryDS completeDS = new IndustrySubIndustryDS();

            this._industrySubIndustryDO.GetIndustrySubIndustry(completeDS);

            IndustrySubIndustryDS returnDS = new IndustrySubIndustryDS();
                
            for (int i = 0; i < industries.Length; i++)
            {
                IndustrySubIndustryDS.IndustryRow industryRow = completeDS.Industry.FindByIndustry_OID(industries[i]);

                returnDS.Industry.ImportRow(industryRow);

                IndustrySubIndustryDS.Industry_SubIndustryRow[] isiRows = industryRow.GetIndustry_SubIndustryRows();
                
                for (int j = 0; j < isiRows.Length; j++)
                {
                    if (returnDS.SubIndustry.FindBySubIndustry_OID(isiRows[j].SubIndustry_OID) == null)
                    {
                        returnDS.SubIndustry.ImportRow(isiRows[j].SubIndustryRow);
                    }
                    returnDS.Industry_SubIndustry.ImportRow(isiRows[j]);
                }
            }

            return returnDS;
        }

        /// <summary>
        /// The body is empty, so calling this method saves nothing.
        /// </summary>
        public void SaveIndustrSubIndustry(IndustrySubIndustryDS industrySubIndustryDS, Guid languageOID)
        {
        }
    }
}
