/*
 * Holds four fields that SelveraMasterTable also has: FormulaDetailsKey, ColorName, ColorNumber
 * and MfgProductName, without any formula amounts.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraMasterSlim : ModelBase
    {
        public int FormulaDetailsKey { get; set; }
        public string ColorName { get; set; }
        public string ColorNumber { get; set; }
        public string MfgProductName { get; set; }
    }


}
