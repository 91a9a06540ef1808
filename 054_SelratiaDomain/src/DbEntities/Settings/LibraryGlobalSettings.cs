/*
 * Holds one library-wide download flag, which is false until set.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings
{
    public class LibraryGlobalSettings
    {
        [ModelProperty(PropertyAlias = "PrDeNaDo")]
        public bool PreferDefaultNameForDownload { get; set; }
    }
}
