/*
 * Holds the display state of the target-related buttons of the job UI as fourteen
 * GuiElementStateEnum properties. Every setter turns DISABLED into HIDDEN before storing, so a
 * value written through a property is never kept as DISABLED. GetCopyOrCreate builds a fresh
 * instance from an existing one, or from defaults when given null, and SetAllSettings forces one
 * state onto every property. JobVisibilitySettings calls both of these from its own
 * GetCopyOrCreate and SetAllSettingsRecursive, so changes here flow into the aggregate copy and
 * bulk-reset paths.
 */
using System;

using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Produce.Cq.Entities.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility
{
    /// <summary>
    /// Job visibility target settings
    /// (Used in Webserver only - can not be moved to independent project like Colibri.* - Colibri.Startup don't have access to this file!)
    /// </summary>
    public class JobVisibilityTargetSettings : ModelBase
    {
        /// <summary>
        /// Field initializers write HIDDEN straight into the backing fields without going through
        /// the setters, so a new instance starts hidden for these buttons.
        /// </summary>
        private GuiElementStateEnum jobSubstrate = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum allSequences = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum editSequence = GuiElementStateEnum.HIDDEN;
        /// <summary>
        /// The four CMYK patch definition fields and the two nominal fields have no initializer, so
        /// they start at the enum's default value, which is not necessarily HIDDEN; a new instance
        /// or GetCopyOrCreate(null) reports that default for all six.
        /// </summary>
        private GuiElementStateEnum cmykPatchDefinitionMeasurementButton;
        private GuiElementStateEnum cmykPatchDefinitionCxFImportButton;
        private GuiElementStateEnum cmykPatchDefinitionDatabaseImportButton;
        private GuiElementStateEnum cmykPatchDefinitionCieLabButton;
        private GuiElementStateEnum targetJobMeasurementLimits = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum nominalTvi;
        private GuiElementStateEnum nominalSctv;
        private GuiElementStateEnum tviNominals = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum manualDensity = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum editTarget = GuiElementStateEnum.HIDDEN;
        private GuiElementStateEnum selectShade = GuiElementStateEnum.HIDDEN;

        /// <summary>
        /// Job substrate button
        /// </summary>
        [ModelProperty(PropertyAlias = "JoSu")]
        public GuiElementStateEnum JobSubstrate
        {
            // The getter returns the stored field as is; the mapping below only affects values
            // written through this setter, not the initial field value.
            get => jobSubstrate;
            set
            {
                // Example: assigning DISABLED stores HIDDEN, so a later read returns HIDDEN;
                // ENABLED, HIDDEN and any other state pass through unchanged.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                // The possibly rewritten value, not the caller's original, is handed to
                // ModelBase.SetValue, which writes it to the field through the ref.
                SetValue(ref jobSubstrate, value);
            }
        }

        /// <summary>
        /// All sequences button
        /// </summary>
        [ModelProperty(PropertyAlias = "AlSe")]
        public GuiElementStateEnum AllSequences
        {
            get => allSequences;
            set
            {
                // Same rule as JobSubstrate: a request to disable the all sequences button hides
                // it instead.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref allSequences, value);
            }
        }

        /// <summary>
        /// Edit sequence button
        /// </summary>
        [ModelProperty(PropertyAlias = "EdSe")]
        public GuiElementStateEnum EditSequence
        {
            get => editSequence;
            set
            {
                // Rewriting before SetValue means SetValue never sees DISABLED for this property.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref editSequence, value);
            }
        }

        /// <summary>
        /// Target job measurement limits button
        /// </summary>
        [ModelProperty(PropertyAlias = "TaLi")]
        public GuiElementStateEnum TargetJobMeasurementLimits
        {
            get => targetJobMeasurementLimits;
            set
            {
                // A caller that asks for a disabled limits button will read HIDDEN back, so code
                // comparing against DISABLED after setting it will not match.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref targetJobMeasurementLimits, value);
            }
        }

        /// <summary>
        /// TVI nominals button
        /// </summary>
        [ModelProperty(PropertyAlias = "TvNo")]
        [Obsolete("No more needed as this parameter is always displayed now (CQP milestone 2 changes)")]
        public GuiElementStateEnum TviNominals
        {
            // Although marked obsolete, this property is still copied by GetCopyOrCreate and set
            // by SetAllSettings, so its stored state keeps passing through those paths.
            get => tviNominals;
            set
            {
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref tviNominals, value);
            }
        }

        /// <summary>
        /// Manual density button
        /// </summary>
        [ModelProperty(PropertyAlias = "MDen")]
        [Obsolete("No more needed as this parameter is always displayed now (CQP milestone 2 changes)")]
        public GuiElementStateEnum ManualDensity
        {
            // Obsolete like TviNominals, yet still part of the copy and bulk-set paths below.
            get => manualDensity;
            set
            {
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref manualDensity, value);
            }
        }

        /// <summary>
        /// Edit target button
        /// </summary>
        [ModelProperty(PropertyAlias = "EdTa")]
        public GuiElementStateEnum EditTarget
        {
            get => editTarget;
            set
            {
                // Setting DISABLED hides the edit target button rather than greying it.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref editTarget, value);
            }
        }

        /// <summary>
        /// Select shade button
        /// </summary>
        /// <remarks>
        /// WasTviTarget
        /// </remarks>
        [ModelProperty(PropertyAlias = "SeSh")]
        public GuiElementStateEnum SelectShade
        {
            get => selectShade;
            set
            {
                // The same DISABLED-to-HIDDEN rewrite applies to the select shade button.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref selectShade, value);
            }
        }

        /// <summary>
        /// CMYK Patch definition measurement button
        /// </summary>
        /// <remarks>
        /// former "MeasureCmykPatchDetectionStrip"
        /// </remarks>
        [ModelProperty(PropertyAlias = "MeBu")]
        public GuiElementStateEnum CmykPatchDefinitionMeasurementButton
        {
            // Until a value is assigned, this getter returns the enum's default value, because the
            // field has no initializer.
            get => cmykPatchDefinitionMeasurementButton;
            set
            {
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref cmykPatchDefinitionMeasurementButton, value);
            }
        }

        /// <summary>
        /// CMYK Patch definition
        /// </summary>
        /// <remarks>
        /// former "MeasureCmykPatchDetectionStrip/CxF" import option.
        /// </remarks>
        [ModelProperty(PropertyAlias = "CxfBu")]
        public GuiElementStateEnum CmykPatchDefinitionCxFImportButton
        {
            get => cmykPatchDefinitionCxFImportButton;
            set
            {
                // A DISABLED request for the CxF import button becomes HIDDEN.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref cmykPatchDefinitionCxFImportButton, value);
            }
        }

        /// <summary>
        /// CMYK Patch definition database import button.<br></br>
        /// Determines whether the database button is displayed to import sequences into local cache.
        /// </summary>
        /// <remarks>
        /// former "MeasureCmykPatchDetectionStrip/Database" import option
        /// </remarks>
        [ModelProperty(PropertyAlias = "DaBu")]
        public GuiElementStateEnum CmykPatchDefinitionDatabaseImportButton
        {
            get => cmykPatchDefinitionDatabaseImportButton;
            set
            {
                // A DISABLED request for the database import button becomes HIDDEN.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref cmykPatchDefinitionDatabaseImportButton, value);
            }
        }

        /// <summary>
        /// CMYK Patch definition Cie Lab button.<br></br>
        /// Determines whether "Measure CMYK Patch detection strip" feature supports measurements in CIELab colorspace.<br></br>
        /// (this requires a spectrometer supporting CIELab - if the currently selected device doesn't support it, this looks the 'nearest' device in the selected gamut)
        /// </summary>
        /// <remarks>
        /// former "MeasureCmykPatchDetectionStrip/CieLab" import option
        /// </remarks>
        [ModelProperty(PropertyAlias = "CieLabBu")]
        public GuiElementStateEnum CmykPatchDefinitionCieLabButton
        {
            get => cmykPatchDefinitionCieLabButton;
            set
            {
                // A DISABLED request for the CIELab button becomes HIDDEN.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref cmykPatchDefinitionCieLabButton, value);
            }
        }

        /// <summary>
        /// Nominal TVI button
        /// </summary>
        [ModelProperty(PropertyAlias = "NomTVI")]
        public GuiElementStateEnum NominalTvi
        {
            get => nominalTvi;
            set
            {
                // A DISABLED request for the nominal TVI button becomes HIDDEN.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref nominalTvi, value);
            }
        }

        /// <summary>
        /// Nominal SCTV button
        /// </summary>
        [ModelProperty(PropertyAlias = "NomSCTV")]
        public GuiElementStateEnum NominalSctv
        {
            get => nominalSctv;
            set
            {
                // A DISABLED request for the nominal SCTV button becomes HIDDEN.
                if (value == GuiElementStateEnum.DISABLED)
                {
                    value = GuiElementStateEnum.HIDDEN;
                }

                SetValue(ref nominalSctv, value);
            }
        }

        /// <summary>
        /// Returns a new instance in every case, never the argument itself, so changes to the
        /// result do not touch the source object.
        /// </summary>
        public static JobVisibilityTargetSettings GetCopyOrCreate(JobVisibilityTargetSettings jobVisibilityTargetSettings)
        {
            // With a null argument nothing is copied and the result keeps its field defaults:
            // HIDDEN for the initialized fields and the enum default for the other six.
            var result = new JobVisibilityTargetSettings();
            if (jobVisibilityTargetSettings != null)
            {
                // Each value is copied through the public setter, so it is mapped again; since
                // values read from the source were themselves written through the setters, they
                // arrive unchanged apart from a DISABLED start value in a field without an
                // initializer, which would become HIDDEN.
                result.JobSubstrate = jobVisibilityTargetSettings.JobSubstrate;
                result.AllSequences = jobVisibilityTargetSettings.AllSequences;
                result.EditSequence = jobVisibilityTargetSettings.EditSequence;
                result.CmykPatchDefinitionMeasurementButton = jobVisibilityTargetSettings.CmykPatchDefinitionMeasurementButton;
                result.SelectShade = jobVisibilityTargetSettings.SelectShade;
                result.CmykPatchDefinitionCxFImportButton = jobVisibilityTargetSettings.CmykPatchDefinitionCxFImportButton;
                result.CmykPatchDefinitionDatabaseImportButton = jobVisibilityTargetSettings.CmykPatchDefinitionDatabaseImportButton;
                result.CmykPatchDefinitionCieLabButton = jobVisibilityTargetSettings.CmykPatchDefinitionCieLabButton;
                result.NominalTvi = jobVisibilityTargetSettings.NominalTvi;
                result.NominalSctv = jobVisibilityTargetSettings.NominalSctv;
                result.TargetJobMeasurementLimits = jobVisibilityTargetSettings.TargetJobMeasurementLimits;
                // The obsolete properties are copied as well, so the copy matches the source on
                // all fourteen properties.
                result.TviNominals = jobVisibilityTargetSettings.TviNominals;
                result.ManualDensity = jobVisibilityTargetSettings.ManualDensity;
                result.EditTarget = jobVisibilityTargetSettings.EditTarget;
            }

            return result;
        }

        /// <summary>
        /// Assigns the same state to all fourteen properties through their setters; the order does
        /// not matter because no property depends on another. Example: SetAllSettings(DISABLED)
        /// leaves every property reading HIDDEN, while SetAllSettings(ENABLED) leaves every one
        /// reading ENABLED.
        /// </summary>
        public void SetAllSettings(GuiElementStateEnum state)
        {
            AllSequences = state;
            EditSequence = state;
            JobSubstrate = state;
            CmykPatchDefinitionMeasurementButton = state;
            SelectShade = state;
            CmykPatchDefinitionCxFImportButton = state;
            CmykPatchDefinitionDatabaseImportButton = state;
            CmykPatchDefinitionCieLabButton = state;
            TargetJobMeasurementLimits = state;
            NominalTvi = state;
            NominalSctv = state;
            // Obsolete properties are included here too, so a bulk reset also overwrites their
            // earlier values.
            TviNominals = state;
            ManualDensity = state;
            EditTarget = state;
        }
    }
}
