/*
 * Wraps one row of the formulation parameters dataset and exposes its columns as typed properties
 * for business code. Most getters turn a database null into a default: 0, an empty string or
 * false. The exception is BatchCorrAllowLeftovers, which defaults to true, and a few columns are
 * read directly with no null check. Setters first compare the new value with the stored one,
 * treating doubles within 1e-07 as equal. Only on a real change do they write the column and call
 * Changed with the property name. The row is fixed at construction, either passed in directly or
 * taken as the first row of a FormulationParametersBO.
 */
using System;
using System.Data;
using System.Diagnostics;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using static Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS;

namespace Selratia.Biz.Sample
{
    /// <summary>
    /// Row-backed business object. Every property reads and writes through FormulationParameterRow,
    /// so that row must be non-null before any accessor is used.
    /// </summary>
    public class FormulationParametersImpl : BusinessObject.BOImpl
    {
        #region Constructors

        /// <summary>
        /// Leaves both FormulationParameters and FormulationParameterRow null. Both are get-only,
        /// so they cannot be assigned later on this instance.
        /// </summary>
        public FormulationParametersImpl()
        {
        }

        /// <summary>
        /// Binds directly to an existing row. FormulationParameters stays null, so the owning
        /// dataset is not held.
        /// </summary>
        public FormulationParametersImpl(FormulationParametersDS.FormulationParameterRow formulationParameterRow)
        {
            FormulationParameterRow = formulationParameterRow;
        }

        /// <summary>
        /// Keeps the dataset and uses its first row as the backing row.
        /// </summary>
        public FormulationParametersImpl(FormulationParametersBO formulationParameters)
        {
            FormulationParameters = formulationParameters;
            // The null-conditional turns the test into null > 0, which is false, so a null dataset
            // leaves the row null. An empty FormulationParameter table also leaves it null. With
            // three rows, only row 0 is used.
            FormulationParameterRow = formulationParameters?.FormulationParameter.Count > 0
                ? formulationParameters.FormulationParameter[0]
                : null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A null column reads as 0. The setter compares against the stored column and returns
        /// early when they are equal, so a no-op assignment raises no change notification.
        /// </summary>
        public int FormulationType
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsFormulationTypeNull() ? 0 : FormulationParameterRow.FormulationType;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.FormulationType)
                    return;
                FormulationParameterRow.FormulationType = value;
                // The string passed to Changed repeats the property name by hand. Nothing ties the
                // two together, so keep them in step when renaming.
                Changed("FormulationType");
            }
        }

        /// <summary>
        /// Doubles use an absolute tolerance. With 2.5 stored, assigning 2.50000005 differs by
        /// 5e-08 and is ignored, while 2.5000002 differs by 2e-07 and is stored and reported.
        /// </summary>
        public double Weight
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsWeightNull() ? 0 : FormulationParameterRow.Weight;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.Weight) < 1e-07)
                    return;
                FormulationParameterRow.Weight = value;
                Changed("Weight");
            }
        }

        public double Volume
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsVolumeNull() ? 0 : FormulationParameterRow.Volume;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.Volume) < 1e-07)
                    return;
                FormulationParameterRow.Volume = value;
                Changed("Volume");
            }
        }

        /// <summary>
        /// A stored 0 and a null column both read as 0, so callers cannot tell them apart through
        /// this property.
        /// </summary>
        public double MasterBatch_Dosage
        {
            [DebuggerStepThrough]
            get =>
                FormulationParameterRow.IsMasterBatch_DosageNull() ? 0 : FormulationParameterRow.MasterBatch_Dosage;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.MasterBatch_Dosage) < 1e-07)
                    return;
                FormulationParameterRow.MasterBatch_Dosage = value;
                Changed("MasterBatch_Dosage");
            }
        }

        public double MasterBatch_Production
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsMasterBatch_ProductionNull()
                ? 0
                : FormulationParameterRow.MasterBatch_Production;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.MasterBatch_Production) < 1e-07)
                    return;
                FormulationParameterRow.MasterBatch_Production = value;
                Changed("MasterBatch_Production");
            }
        }

        public double PigmentLoadLimit
        {
            [DebuggerStepThrough]
            get =>
                FormulationParameterRow.IsPigmentLoadLimitNull() ? 0 : FormulationParameterRow.PigmentLoadLimit;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.PigmentLoadLimit) < 1e-07)
                    return;
                FormulationParameterRow.PigmentLoadLimit = value;
                Changed("PigmentLoadLimit");
            }
        }

        /// <summary>
        /// A null column reads as an empty string. The setter compares strings with ==, which is
        /// ordinal, so a change of letter case counts as a change and is written.
        /// </summary>
        public string MasterBatch_Carrier
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsMasterBatch_CarrierNull()
                ? ""
                : FormulationParameterRow.MasterBatch_Carrier;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.MasterBatch_Carrier)
                    return;
                FormulationParameterRow.MasterBatch_Carrier = value;
                Changed("MasterBatch_Carrier");
            }
        }

        /// <summary>
        /// Read straight from the column with no null check, so unlike the nullable properties no
        /// default is substituted.
        /// </summary>
        public bool IsPHR
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsPHR;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.IsPHR)
                    return;
                FormulationParameterRow.IsPHR = value;
                Changed("IsPHR");
            }
        }

        public bool IsBinderAndWhiteCombined
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsBinderAndWhiteCombined;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.IsBinderAndWhiteCombined)
                    return;
                FormulationParameterRow.IsBinderAndWhiteCombined = value;
                Changed("IsBinderAndWhiteCombined");
            }
        }

        public double ExistingBatchAmount
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsExistingBatchAmountNull()
                ? 0
                : FormulationParameterRow.ExistingBatchAmount;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.ExistingBatchAmount) < 1e-07)
                    return;
                FormulationParameterRow.ExistingBatchAmount = value;
                Changed("ExistingBatchAmount");
            }
        }

        public int BatchCalculationMode
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsBatchCalculationModeNull()
                ? 0
                : FormulationParameterRow.BatchCalculationMode;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.BatchCalculationMode)
                    return;
                FormulationParameterRow.BatchCalculationMode = value;
                Changed("BatchCalculationMode");
            }
        }

        public double Viscosity
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsViscosityNull() ? 0 : FormulationParameterRow.Viscosity;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.Viscosity) < 1e-07)
                    return;
                FormulationParameterRow.Viscosity = value;
                Changed("Viscosity");
            }
        }

        public int ViscosityUnit
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsViscosityUnitNull() ? 0 : FormulationParameterRow.ViscosityUnit;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.ViscosityUnit)
                    return;
                FormulationParameterRow.ViscosityUnit = value;
                Changed("ViscosityUnit");
            }
        }

        /// <summary>
        /// A null column reads as false; only a stored true reports the flag as on.
        /// </summary>
        public bool IsViscosityOn
        {
            [DebuggerStepThrough]
            get => !FormulationParameterRow.IsIsViscosityOnNull() && FormulationParameterRow.IsViscosityOn;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.IsViscosityOn)
                    return;
                FormulationParameterRow.IsViscosityOn = value;
                Changed("IsViscosityOn");
            }
        }

        public int InkDisplayType
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsInkDisplayTypeNull() ? 0 : FormulationParameterRow.InkDisplayType;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.InkDisplayType)
                    return;
                FormulationParameterRow.InkDisplayType = value;
                Changed("InkDisplayType");
            }
        }

        public string Ink_TechnicalBinderName
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsInk_TechnicalBinderNameNull()
                ? ""
                : FormulationParameterRow.Ink_TechnicalBinderName;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.Ink_TechnicalBinderName)
                    return;
                FormulationParameterRow.Ink_TechnicalBinderName = value;
                Changed("Ink_TechnicalBinderName");
            }
        }

        public double Ink_TechnicalBinderConc
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsInk_TechnicalBinderConcNull()
                ? 0
                : FormulationParameterRow.Ink_TechnicalBinderConc;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.Ink_TechnicalBinderConc) < 1e-07)
                    return;
                FormulationParameterRow.Ink_TechnicalBinderConc = value;
                Changed("Ink_TechnicalBinderConc");
            }
        }

        /// <summary>
        /// ShotRounding, ShotVolume and ShotFraction read their columns directly with no null
        /// default. Their setters use the same 1e-07 tolerance as the other doubles.
        /// </summary>
        public double ShotRounding
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.ShotRounding;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.ShotRounding) < 1e-07)
                    return;
                FormulationParameterRow.ShotRounding = value;
                Changed("ShotRounding");
            }
        }

        public double ShotVolume
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.ShotVolume;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.ShotVolume) < 1e-07)
                    return;
                FormulationParameterRow.ShotVolume = value;
                Changed("ShotVolume");
            }
        }

        public double ShotFraction
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.ShotFraction;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.ShotFraction) < 1e-07)
                    return;
                FormulationParameterRow.ShotFraction = value;
                Changed("ShotFraction");
            }
        }

        /// <summary>
        /// Reads through the row's GetKeepPigmentLoadDuringCorrection helper rather than the raw
        /// column. The setter compares against that same helper result, so its no-op check matches
        /// what the getter reports.
        /// </summary>
        public bool KeepPigmentLoadDuringCorrection
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.GetKeepPigmentLoadDuringCorrection();
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.GetKeepPigmentLoadDuringCorrection())
                    return;
                FormulationParameterRow.KeepPigmentLoadDuringCorrection = value;
                Changed("KeepPigmentLoadDuringCorrection");
            }
        }

        /// <summary>
        /// Like IsPHR, read straight from the column with no default substituted.
        /// </summary>
        public bool UseTintStrength
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.UseTintStrength;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.UseTintStrength)
                    return;
                FormulationParameterRow.UseTintStrength = value;
                Changed("UseTintStrength");
            }
        }

        public double SubstrateFactor
        {
            [DebuggerStepThrough]
            get =>
                FormulationParameterRow.IsSubstrateFactorNull() ? 0 : FormulationParameterRow.SubstrateFactor;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.SubstrateFactor) < 1e-07)
                    return;
                FormulationParameterRow.SubstrateFactor = value;
                Changed("SubstrateFactor");
            }
        }

        /// <summary>
        /// BatchAdditionLimit and BatchAdditionDeltaE follow the double pattern: a null column
        /// reads as 0, and changes smaller than 1e-07 are dropped without notification.
        /// </summary>
        public double BatchAdditionLimit
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsBatchAdditionLimitNull()
                ? 0
                : FormulationParameterRow.BatchAdditionLimit;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.BatchAdditionLimit) < 1e-07)
                    return;
                FormulationParameterRow.BatchAdditionLimit = value;
                Changed("BatchAdditionLimit");
            }
        }

        public bool ShowPercentage
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.ShowPercentage;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.ShowPercentage)
                    return;
                FormulationParameterRow.ShowPercentage = value;
                Changed("ShowPercentage");
            }
        }

        /// <summary>
        /// A null column reads as 0 here as well; integer setters compare exactly, with no
        /// tolerance.
        /// </summary>
        public int MaxAddPigmentsInCorrection
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsMaxAddPigmentsInCorrectionNull()
                ? 0
                : FormulationParameterRow.MaxAddPigmentsInCorrection;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.MaxAddPigmentsInCorrection)
                    return;
                FormulationParameterRow.MaxAddPigmentsInCorrection = value;
                Changed("MaxAddPigmentsInCorrection");
            }
        }

        public double BatchAdditionDeltaE
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsBatchAdditionDeltaENull()
                ? 0
                : FormulationParameterRow.BatchAdditionDeltaE;
            [DebuggerStepThrough]
            set
            {
                if (Math.Abs(value - FormulationParameterRow.BatchAdditionDeltaE) < 1e-07)
                    return;
                FormulationParameterRow.BatchAdditionDeltaE = value;
                Changed("BatchAdditionDeltaE");
            }
        }

        public int BatchAdditionType
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsBatchAdditionTypeNull()
                ? 0
                : FormulationParameterRow.BatchAdditionType;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.BatchAdditionType)
                    return;
                FormulationParameterRow.BatchAdditionType = value;
                Changed("BatchAdditionType");
            }
        }

        /// <summary>
        /// Unlike the other flags, a null column reads as true. The getter returns true when the
        /// column is null or holds true, and false only when it holds false.
        /// </summary>
        public bool BatchCorrAllowLeftovers
        {
            [DebuggerStepThrough]
            get => FormulationParameterRow.IsBatchCorrAllowLeftoversNull() ||
                   FormulationParameterRow.BatchCorrAllowLeftovers;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.BatchCorrAllowLeftovers)
                    return;
                FormulationParameterRow.BatchCorrAllowLeftovers = value;
                Changed("BatchCorrAllowLeftovers");
            }
        }

        /// <summary>
        /// A null column reads as false, the same as IsViscosityOn.
        /// </summary>
        public bool FixFormulationConcentration
        {
            [DebuggerStepThrough]
            get => !FormulationParameterRow.IsFixFormulationConcentrationNull() &&
                   FormulationParameterRow.FixFormulationConcentration;
            [DebuggerStepThrough]
            set
            {
                if (value == FormulationParameterRow.FixFormulationConcentration)
                    return;
                FormulationParameterRow.FixFormulationConcentration = value;
                Changed("FixFormulationConcentration");
            }
        }

        /// <summary>
        /// Null is a meaningful value here. The getter reads through GetExternalOriginalData, and
        /// the setter maps null to the database null instead of storing it as a string.
        /// </summary>
        public string ExternalOriginalData
        {
            get => FormulationParameterRow.GetExternalOriginalData();
            set
            {
                // Assigning null when the column is already null changes nothing and raises no
                // notification.
                if (value == null && FormulationParameterRow.IsExternalOriginalDataNull()) return;

                if (value == null)
                {
                    // Reached only when the column held a value, so clearing it to database null
                    // always counts as a change.
                    FormulationParameterRow.SetExternalOriginalDataNull();
                }
                else
                {
                    // A non-null value is compared with the current getter result, so reassigning
                    // the text already stored is ignored.
                    if (value == ExternalOriginalData) return;
                    FormulationParameterRow.ExternalOriginalData = value;
                }

                // Reached only after a real write, whether that write cleared the column or stored
                // a new string.
                Changed("ExternalOriginalData");
            }
        }

        #endregion

        #region Implemented Interfaces

        #region IBusinessObject

        public override Guid OID => throw new NotImplementedException();

        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override DataRowState RowState => throw new NotImplementedException();

        #endregion

        #endregion

        /// <summary>
        /// The dataset passed to the FormulationParametersBO constructor; null when either of the
        /// other two constructors was used.
        /// </summary>
        public FormulationParametersBO FormulationParameters { get; }

        /// <summary>
        /// The row that every property reads and writes. It is set once by a constructor and never
        /// replaced.
        /// </summary>
        public FormulationParametersDS.FormulationParameterRow FormulationParameterRow { get; }
    }
}
