/*
 * Maps an int ProductId to System and Brand strings, with ValidSysBrands held as one plain string;
 * SelveraMasterTable carries a ProductId of the same type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraProductTable : ModelBase
    {
        public int ProductId { get; set; }
        public string System { get; set; }
        public string Brand { get; set; }
        public string ValidSysBrands { get; set; }      
    }
}
