/*
 * Reads and writes single flag bits in a folder row's nullable MeasurePolicy bitmask, one bit per
 * MEASURE_POLICY_TYPE value.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.QC
{
    using Selratia.Domain.Constants;

    public static class MEASURE_POLICY {

        public static bool IsSet(FolderDS.FolderRow folderRow, MEASURE_POLICY_TYPE type) {
          if (folderRow.IsMeasurePolicyNull()) {
            return false;
          }
          else {
            // A null policy counts as no flags set.
            return ((folderRow.MeasurePolicy & (int)type) != 0);
          }
        }
        
        public static void Set(FolderDS.FolderRow folderRow, MEASURE_POLICY_TYPE type, bool on) {
          if (folderRow.IsMeasurePolicyNull()) {
            // A null policy becomes 0 first, so after Set the row is never left null, even when a
            // flag is cleared.
            folderRow.MeasurePolicy = 0; 
          }
          
          if (on) {
            folderRow.MeasurePolicy = folderRow.MeasurePolicy | (int)type;
          } else {
            folderRow.MeasurePolicy = folderRow.MeasurePolicy & ~(int)type;
          }
        }
    }
}
