/*
 * Declares the IBO that joins one artwork to one sample, exposing both OIDs, the ISample and the
 * backing DataSet and DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.Biz.Interfaces
{
    public interface IArtworkSample : IBO
    {
        Guid ArtworkSampleOID { get; set; }
        Guid ArtworkOID { get; set; }
        Guid SampleOID { get; set; }
        DataSet DataSet { get; }
        DataRow DataRow { get; }
        ISample Sample { get; set; }
        Int32 Number { get; }
        String Name { get; }
        String ColorPreview { get; }

        void Delete();
        /// <summary>
        /// The list has no setter, so measurement points are added through CreateMeasurementPoint
        /// and removed through DeleteMeasurementPoint.
        /// </summary>
        IList<IMeasurementPoint> MeasurementPoints { get; }
        IMeasurementPoint CreateMeasurementPoint();
        void DeleteMeasurementPoint(IMeasurementPoint measurementPoint);
    }
}
