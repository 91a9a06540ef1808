/*
 * One row of a colorimetry table: a parameter name with optional target, sample and predicted
 * values and their deltas. Null marks a missing value, distinct from zero. Oid serves as the row
 * identity for both entity interfaces.
 */
using Selratia.Domain.Abstractions.Interfaces;
using ObriLin.Core.Notification;
using System;

namespace Selratia.Ui.Widgets.Colorimetry.App
{
    public class ColorimetryRowModel : NotifyingObject, IEntity<Guid>, IHasReadableOid<Guid>
    {
        public string Parameter { get; set; }
        public double? Target { get; set; }
        public double? Sample { get; set; }
        public double? SampleDelta { get; set; }
        public double? Predicted { get; set;}
        public double? PredictedDelta { get; set;}
        public Guid Oid { get; set; }
    }
}
