/*
 * Holds a FormulaDetailsText with an Order number under a FormulaDetailsKey, the int key also
 * found on SelveraBrand and SelveraMasterTable.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraFormulaDetails : ModelBase
    {

        public int FormulaDetailsKey { get; set; }
        public string FormulaDetailsText { get; set; }
        public int Order { get; set; }


    }

}
