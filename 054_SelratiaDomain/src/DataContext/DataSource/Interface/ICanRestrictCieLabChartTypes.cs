/*
 * Two interfaces that narrow a full set of CIELab chart delta types down to a list for one
 * condition; the second also takes a process color index, and both raise property-change
 * notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Constants;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface ICanRestrictCieLabChartTypes : INotifyPropertyChanged
    {
        List<CieLabChartDeltaType> RestrictCieLabChartDeltaTypes(IEnumerable<CieLabChartDeltaType> allCieLabChartDeltaTypes, System.Guid conditionOid);
    }

    public interface ICanRestrictCieLabChartTypesForAProcessColorIndex : INotifyPropertyChanged
    {
        List<CieLabChartDeltaType> RestrictCieLabChartDeltaTypes(ProcessColorIndex processColorIndex, IEnumerable<CieLabChartDeltaType> allCieLabChartDeltaTypes, System.Guid conditionOid);
    }
}
