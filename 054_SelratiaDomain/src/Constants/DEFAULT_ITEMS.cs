using System;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Fixed Oids of the default records every database holds: the default templates and the
    /// default folders. Code looks these records up, and creates them when missing, under exactly
    /// these Oids, so the values must never change.
    /// </summary>
    public static class DEFAULT_ITEMS
    {
        public static readonly Guid DEFAULT_COLORMATCH_TEMPLATE_OID = new Guid("93A94C02-0951-457C-B217-A035FCF6D693");
        public static readonly Guid DEFAULT_QC_TEMPLATE_OID = new Guid("B339CD3B-4C80-4C3E-95B1-0667F6D4148F");
        public static readonly Guid DEFAULT_STANDARD_OID = new Guid("EC6E6A3D-9991-4A2E-879C-39077263D672");
        public static readonly Guid DefaultColorQualityTemplateOid = new Guid("D7B6B22D-D76B-4276-8966-6E331D103DE0");
        public static readonly Guid DefaultColorQualityReportTemplateOid = new Guid("7EF3D0EA-A0C1-407C-A56A-3B1F20FED342");
        public static readonly Guid DEFAULT_CNW_RECIPES_FOLDER_OID = new Guid("0BC08004-BC67-42AE-B7A4-B9D27F27A701");
        public static readonly Guid DEFAULT_CNW_STANDARD_FOLDER_OID = new Guid("9F9F9F13-467A-4373-AAF9-A174F1750D02");
        public static readonly Guid DEFAULT_CNW_SUBSTRATES_FOLDER_OID = new Guid("748B9F08-BAC9-42B2-8D38-F49F305B6A81");
    }
}
