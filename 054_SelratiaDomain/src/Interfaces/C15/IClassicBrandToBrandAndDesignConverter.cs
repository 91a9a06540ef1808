/*
 * Converts a classic brand, identified by its Guid, into a BrandAndDesign brand asynchronously.
 * The caller supplies conversion settings, an IProgress sink for progress and a cancellation
 * token.
 */
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.C15
{
    public interface IClassicBrandToBrandAndDesignConverter
    {
        /// <summary>
        /// Converts a classic Brand to a BrandAndDesign Brand
        /// </summary>
        Task<IConvertedBrand> ConvertAsync(
            Guid classicBrandOid,
            ClassicBrandConversionSettings classicBrandConversionSettings,
            IProgress<ProgressInformation> progress,
            CancellationToken ct);
        
    }
}
