/*
 * Lightweight preview model of production data, made of plain auto-properties with no SetValue
 * calls or model attributes, holding display strings, a float total and the id of the linked
 * result.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using System;

namespace Selratia.Domain.DbEntities.JobAggregate
{
    public class ProductionDataForPreview : ModelBase, IPreviewProductionDataModel
    {

        public string ColorPreview { get; set; }
        public string Name { get; set; }
        public string ColorantSet { get; set; }
        public string User { get; set; }
        public string Can { get; set; }
        public string ProductName { get; set; }
        public float Total { get; set; }
        public string Remark { get; set; }
        public string OrderNumber { get; set; }
        public Guid ResultOid { get; set; }
    }
}
