/*
 * Event data that carries a list of measurement identifiers. The constructor stores the caller's
 * list reference, and Measurements returns it unchanged.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment
{
    #region java doc
    /// <summary>
    /// Class MeasurementsListEventArgs.
    /// </summary>
    #endregion
    public class MeasurementsListEventArgs
    {
        private readonly List<Guid> measurements;
        public MeasurementsListEventArgs(List<Guid> measurements)
        {
            this.measurements = measurements;
        }
        public List<Guid> Measurements => measurements;
    }
}
