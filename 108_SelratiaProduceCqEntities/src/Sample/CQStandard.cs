/*
 * Standard sample that extends CQSample with L, a, b, C, h and gloss offsets, an expiration date,
 * a whitebase, attached limits and dependent standards. Children are added only through the Add
 * methods, which stamp this standard's Oid on them.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQStandard : CQSample
{
    public double? Offset_L { get; set; }
    public double? Offset_a { get; set; }
    public double? Offset_b { get; set; }
    public double? Offset_C { get; set; }
    public double? Offset_h { get; set; }
    public double? Offset_Gloss { get; set; }
    public DateTime? ExpirationDate { get; set; }

    public CQWhitebase? Whitebase { get; set; }

    public Guid? WhitebaseOid { get; set; }

    private readonly List<CQLimit> limits = [];

    private readonly List<CQStandard> dependents = [];

    public IReadOnlyCollection<CQLimit> Limits => limits.AsReadOnly();

    public IReadOnlyCollection<CQStandard> Dependents => dependents.AsReadOnly();
    public Guid? MasterOid { get; private set; }

    /// <summary>
    /// Copies the current Oid into the dependent's MasterOid, so a later change of this Oid is not
    /// carried over. Adding the same dependent twice lists it twice.
    /// </summary>
    public void AddDependent(CQStandard dependent)
    {
        dependents.Add(dependent);
        dependent.MasterOid = Oid;
    }

    /// <summary>
    /// Sets each limit's StandardOid to this Oid as it is appended, with no duplicate check.
    /// </summary>
    public void AddLimits(IList<CQLimit> newLimits)
    {
        if (newLimits.Count == 0)
        {
            return;
        }

        foreach (var limit in newLimits)
        {
            limits.Add(limit);
            limit.StandardOid = Oid;
        }
    }
}
