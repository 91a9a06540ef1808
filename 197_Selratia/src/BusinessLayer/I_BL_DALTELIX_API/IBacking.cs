/*
 * Contract for fetching backing samples, all or one, for a language.
 */
using System;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    public interface IBacking
	{
        SampleDS GetBackings(Guid languageOID);
        SampleDS GetBacking(Guid backingOID, Guid languageOID);
    }
}
