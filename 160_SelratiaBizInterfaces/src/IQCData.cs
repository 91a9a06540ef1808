using System;
using System.Collections.Generic;
using System.ComponentModel;
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
	public interface IQCData
	{
        IResult GetResult(IDependentStandard standard);
        
        // separated per angle (multi angle only)
        BindingList<IResultGridData> GetIResultGridData(Guid resultOid, ILimit limit);
	    ISlot Slot { get; }

        /// <summary>
        /// Alle oder nur die aktiven Samples der Jobliste
        /// </summary>
        bool ShowInactiveSamples { get; }

        /// <summary>
        /// Der aktuelle/geöffnete QC Job
        /// </summary>
        IJob Job { get; set; }

	    /// <summary>
	    /// Removes result sequences that the QC settings hide, such as inactive samples.
	    /// </summary>
	    IList<IResultSequence> ResultSequenceListFilterAccordingQcSettings(IList<IResultSequence> list);

        // multi angle only
        BindingList<IResultGridData> GetPagedIResultGridData(Guid resultOid, ILimit limit);
	}
}
