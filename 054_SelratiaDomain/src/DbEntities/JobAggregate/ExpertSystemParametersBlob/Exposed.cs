/*
 * Holds two persisted colorant set references, each as an Oid plus an alias. These are plain
 * auto-properties with short ModelProperty aliases and no ModelBase setter calls.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

public class Exposed : ModelBase {
    [ModelProperty(PropertyAlias = "CoSe1")]
    public Guid ColorantSetOid1 { get; set; }

    [ModelProperty(PropertyAlias = "CoSe2")]
    public Guid ColorantSetOid2 { get; set; }

    [ModelProperty(PropertyAlias = "CoAl1")]
    public string ColorantSetAlias1 { get; set; }

    [ModelProperty(PropertyAlias = "CoAl2")]
    public string ColorantSetAlias2 { get; set; }
}
