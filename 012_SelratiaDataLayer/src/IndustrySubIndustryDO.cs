/*
 * Loads industries, sub-industries and the table linking them into the given dataset, one
 * procedure per table, in a single fill call; results are written into the passed dataset and
 * nothing is returned.
 */
using Selratia.Biz.Datasets;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer;

public class IndustrySubIndustryDO : DataLayerBase
{
    public void GetIndustrySubIndustry(IndustrySubIndustryDS industrySubIndustryDs)
    {
        DataHelper.FillDataset(FillDataSetParameters.Create(industrySubIndustryDs).AddFillDataSetQuery(new string[1] { industrySubIndustryDs.Industry.TableName }, Query.Create("usp_Select_Industry")).AddFillDataSetQuery(new string[1] { industrySubIndustryDs.SubIndustry.TableName }, Query.Create("usp_Select_SubIndustry")).AddFillDataSetQuery(new string[1] { industrySubIndustryDs.Industry_SubIndustry.TableName }, Query.Create("usp_Select_Industry_SubIndustry")));
    }
}
