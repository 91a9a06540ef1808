using Selratia.Domain.DbEntities.ColorQualityAggregate;

using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Converts the ISO12642 descriptor into Selratia Engine 15 domain instances.
    /// </summary>
    public interface IIso12642DescriptorToJobMeasurementConverter
    {
        /// <summary>
        /// Determines the <see cref="Constants.StdIlluminantObserver"/> out of the <see cref="IIso12642Descriptor"/> input parameter.
        /// </summary>
        /// <param name="iso12642Descriptor">ISO12642 Descriptor</param>
        /// <returns>Standard illuminant standard observer combination as selectable in SelratiaControl</returns>
        Constants.StdIlluminantObserver GetIlluminantObserver(IIso12642Descriptor iso12642Descriptor);

        /// <summary>
        /// Add samples to the job condition object in the order they are given in the data sets object.
        /// </summary>
        /// <param name="iso12642Descriptor">ISO12642 descriptor object</param>
        /// <param name="numberOfColumns">Defines the measurement line color ignoring the ID, Label and Pressrun column</param>
        /// <param name="condition">Condition object to add measurements to</param>
        /// <returns>Measurements in the same order as the data sets object.</returns>
        IList<JobMeasurement> Convert(IIso12642Descriptor iso12642Descriptor, int numberOfColumns, JobCondition condition);
    }
}
