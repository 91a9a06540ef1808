using Selratia.Domain.Constants;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the can's Show... columns read and written as DISPENSING_MODE, and the AddCanDataRow
    // form every caller uses, over the first 35 columns in the order the callers pass them;
    // the two UseLocal...Defaults columns it does not name keep their default (false).
    public partial class TintingDS {
        public partial class CanDataDataTable {
            public CanDataRow AddCanDataRow(System.Guid CanData_OID, int FormulationType, string Name, double PrefilledAmount,
                    double TotalAmount, double MinimumAmount, System.Guid ColorantSet_OID, string ColorantSetName, System.Guid Result_OID,
                    System.Guid DefaultFolder_OID, string DefaultFolderName, string PrefilledName, double PrefilledTolerance, double BucketTara,
                    int NumberOfAdditionalLabels, bool LabelAutoPrint, int NumberOfDecimals, int NumberOfLabelsPerCan, int DosageUnit,
                    int NumberOfDecimalsPercent, bool ManualOnTooSmall, bool PrefilledEditable, bool PrefilledFromBalance,
                    int ShowTotalPercentage, int ShowPrefilledPercentage, int ShowTotalAmount, int ShowPrefilledAmount, int ShowDispenseAmount,
                    int ShowDispensePercentage, System.Guid Grouping_OID, string ProductName, bool ShowProductionCost, bool ShowRecipeCost,
                    bool ShowDispensedCost, System.Guid Binder_OID) {
                CanDataRow rowCanDataRow = ((CanDataRow)(this.NewRow()));
                rowCanDataRow.ItemArray = new object[] {
                        CanData_OID, FormulationType, Name, PrefilledAmount, TotalAmount, MinimumAmount, ColorantSet_OID, ColorantSetName,
                        Result_OID, DefaultFolder_OID, DefaultFolderName, PrefilledName, PrefilledTolerance, BucketTara,
                        NumberOfAdditionalLabels, LabelAutoPrint, NumberOfDecimals, NumberOfLabelsPerCan, DosageUnit, NumberOfDecimalsPercent,
                        ManualOnTooSmall, PrefilledEditable, PrefilledFromBalance, ShowTotalPercentage, ShowPrefilledPercentage,
                        ShowTotalAmount, ShowPrefilledAmount, ShowDispenseAmount, ShowDispensePercentage, Grouping_OID, ProductName,
                        ShowProductionCost, ShowRecipeCost, ShowDispensedCost, Binder_OID};
                this.Rows.Add(rowCanDataRow);
                return rowCanDataRow;
            }
        }

        public partial class CanDataRow {
            public DISPENSING_MODE ShowTotalPercentageEnum {
                get => (DISPENSING_MODE)this.ShowTotalPercentage;
                set => this.ShowTotalPercentage = (int)value;
            }

            public DISPENSING_MODE ShowPrefilledPercentageEnum {
                get => (DISPENSING_MODE)this.ShowPrefilledPercentage;
                set => this.ShowPrefilledPercentage = (int)value;
            }

            public DISPENSING_MODE ShowTotalAmountEnum {
                get => (DISPENSING_MODE)this.ShowTotalAmount;
                set => this.ShowTotalAmount = (int)value;
            }

            public DISPENSING_MODE ShowPrefilledAmountEnum {
                get => (DISPENSING_MODE)this.ShowPrefilledAmount;
                set => this.ShowPrefilledAmount = (int)value;
            }

            public DISPENSING_MODE ShowDispenseAmountEnum {
                get => (DISPENSING_MODE)this.ShowDispenseAmount;
                set => this.ShowDispenseAmount = (int)value;
            }

            public DISPENSING_MODE ShowDispensePercentageEnum {
                get => (DISPENSING_MODE)this.ShowDispensePercentage;
                set => this.ShowDispensePercentage = (int)value;
            }

            // used by the dispenser drivers: DosageUnit as DOSAGE_UNIT.
            public DOSAGE_UNIT DosageUnitEnum {
                get => (DOSAGE_UNIT)this.DosageUnit;
                set => this.DosageUnit = (int)value;
            }

            // DosageUnit as the unit list that includes SHOT (the first
            // eight values are those of DOSAGE_UNIT).
            public DOSAGE_UNIT_WITH_SHOTS DosageUnitEnumWithShots {
                get => (DOSAGE_UNIT_WITH_SHOTS)this.DosageUnit;
                set => this.DosageUnit = (int)value;
            }

            // An unset count of additional labels reads as 0.
            public int NumberOfAdditionalLabelsVal {
                get => this.IsNumberOfAdditionalLabelsNull() ? 0 : this.NumberOfAdditionalLabels;
                set => this.NumberOfAdditionalLabels = value;
            }

            // The can's folder (DefaultFolder_OID, mirrored by its
            // Folder_CanData link), Guid.Empty when it has none.
            public System.Guid FolderOID_noNullProblems =>
                this.IsDefaultFolder_OIDNull() ? System.Guid.Empty : this.DefaultFolder_OID;

            // The name of the can's folder (DefaultFolderName), "" when it has none.
            public string FolderName_noNullProblems =>
                this.IsDefaultFolderNameNull() ? "" : this.DefaultFolderName;
        }
    }
}
