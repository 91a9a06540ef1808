/*
 * A settable record of a site's name and three label address lines. Each property carries a
 * ModelProperty attribute that gives it a short alias.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Biz.Reporting;

namespace Selratia.Domain.Reporting
{
    public class SiteReport : ISiteData
    {

        [ModelProperty(PropertyAlias =  "LaAd1")]
        public string LabelAddr1 { get; set;}

        [ModelProperty(PropertyAlias =  "LaAd2")]
        public string LabelAddr2 { get; set;}

        [ModelProperty(PropertyAlias =  "LaAd3")]
        public string LabelAddr3 { get; set;}

        [ModelProperty(PropertyAlias =  "LaNa")]
        public string LabelName {get;set;}

        [ModelProperty(PropertyAlias =  "Na")]
        public string Name {get;set;}

    }
}
