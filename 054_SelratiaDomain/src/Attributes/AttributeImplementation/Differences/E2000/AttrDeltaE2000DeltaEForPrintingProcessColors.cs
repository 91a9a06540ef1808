/*
 * Reports delta E 2000 only for targets classified as Primary; the printing base class does the
 * check.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

public class AttrDeltaE2000DeltaEForPrintingProcessColors : AttrDeltaE2000DeltaEForPrintingBase
{
    protected override PrintMeasurementClassificationType GetClassification() => PrintMeasurementClassificationType.Primary;
}
