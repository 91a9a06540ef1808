/*
 * Holds a Description string with two id strings, IllumId and IllumIdSecondary; no factory sets
 * defaults, so all three start null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions.Tracking;


namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraIllumTable : ModelBase
    {

        public string Description { get; set; }
        public string IllumId { get; set; }
        public string IllumIdSecondary { get; set; }

    }



}
