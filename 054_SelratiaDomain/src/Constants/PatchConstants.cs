/*
 * Default patch layout: 10 by 10 millimetre patches, a patch count of zero, one row and no spacing
 * between columns or rows.
 */
namespace Selratia.Domain.Constants
{
    public static class PatchConstants
    {
        public static readonly int defaultPatchHeightInMM = 10;

        public static readonly int defaultPatchWidthInMM = 10;

        public static readonly int defaultPatchCount = 0;

        public static readonly int defaultRowCount = 1;

        public static readonly int defaultColumnSpaceInMM = 0;

        public static readonly int defaultRowSpaceInMM = 0;
    }
}
