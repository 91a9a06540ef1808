/*
 * Holds one attribute result of a batch measurement: the attribute type oid, the
 * illuminant/observer, an index, an optional specular component and a nullable value. The setters
 * are private, so values come only from the primary constructor.
 */
using Selratia.Compute.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.ReadModels;
using System;
namespace Selvera.Evaluation.Domain.Models.BatchAggregate;
public class BatchMeasurementAttributeResult(
    Guid attributeTypeOid, IlluminantObserverEnum illuminantObserver,
    double? value, int index, SpecularComponentEnum? specularComponent = null)
{
    public Guid AttributeTypeOid { get; private set; } = attributeTypeOid;
    public IlluminantObserverEnum IlluminantObserver { get; private set; } = illuminantObserver;
    public double? Value { get; private set; } = value;
    public int Index { get; private set; } = index;
    public SpecularComponentEnum? SpecularComponent { get; private set; } = specularComponent;
}
