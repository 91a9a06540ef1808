/*
 * A measurement object placed at X/Y coordinates and optionally linked by Guid. It carries a
 * classification, a selection flag and a generated name, and holds its assigned measurements as a
 * settable list.
 */
using Selratia.Domain.Constants;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using System.Collections.Generic;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels
{
    public interface IMeasurementObject
    {
        Guid? LinkedOid { get; set; }
        int XCoord { get; set; }
        int YCoord { get; set; }
        PrintMeasurementClassification Classification { get; set; }
        bool IsSelected { get; set; }
        string GeneratedName { get; }
        List<MeasurementModel> AssignedMeasurements { get; set; }
    }
}
