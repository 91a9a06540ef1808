/*
 * Exposes a patch model's ink colour, CMYK composition and tone value for editing, together with
 * the allowed value ranges and a validity flag. Initialize binds the model, re-announces all bound
 * properties and fixes a lock flag. The getters read through to the model, and the setters write
 * to the model before updating local fields. DisableChanges and EnableChanges toggle editing only
 * while the lock is off. UpdateUi and UpdatePatchValidation re-announce properties after the model
 * changes elsewhere.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;
using ObriLin.Core.Commands;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition.ViewModels
{
    public class InkDefinitionViewModel : ColibriViewModel
    {
        private bool patchCannotBeModified;
        private bool noChangesAllowed;
        private IPatchModel patchModel;
        private Guid? selectedInkColorOid;
        private double cyanComposition;
        private double magentaComposition;
        private double yellowComposition;
        private double blackComposition;
        private double toneValue;

        /// <summary>
        /// Must run before any setter: the getters tolerate a null model, but the setters and
        /// SelectInkColor dereference it. SelectedInkColorOid is updated only when the model has an
        /// ink colour; otherwise it keeps its previous value.
        /// </summary>
        public void Initialize(IPatchModel aPatchModel, bool newPatchCannotBeModified)

        {
            patchModel = aPatchModel;
            if (patchModel.HasInkColor())
            {
                SelectedInkColorOid = patchModel.InkColor?.Oid;
            }

            UpdateUi();
            // The lock flag is set before the tooltip is re-announced, because the tooltip text is
            // derived from it.
            patchCannotBeModified = newPatchCannotBeModified;
            OnPropertyChanged(nameof(ActionNotPossibleToolTip));
            // Assigned directly rather than through DisableChanges or EnableChanges, so
            // re-initializing with false is how a locked view model becomes editable again.
            NoChangesAllowed = newPatchCannotBeModified;
        }

        public void UpdateUi()
        {
            OnPropertyChanged(nameof(DisplayInkDefinition));

            OnPropertyChanged(nameof(HasInkColor));

            OnPropertyChanged(nameof(HasCyanComposition));
            OnPropertyChanged(nameof(CyanComposition));

            OnPropertyChanged(nameof(HasMagentaComposition));
            OnPropertyChanged(nameof(MagentaComposition));

            OnPropertyChanged(nameof(HasYellowComposition));
            OnPropertyChanged(nameof(YellowComposition));

            OnPropertyChanged(nameof(HasBlackComposition));
            OnPropertyChanged(nameof(BlackComposition));

            OnPropertyChanged(nameof(HasToneValue));
            OnPropertyChanged(nameof(ToneValue));

            OnPropertyChanged(nameof(IsInkDefinitionValid));
            OnPropertyChanged(nameof(InkCompositionMinValue));
            OnPropertyChanged(nameof(InkCompositionMaxValue));
        }

        public void DisableChanges()
        {
            // A locked patch stays read-only, so this returns without touching NoChangesAllowed.
            // EnableChanges behaves the same way.
            if (patchCannotBeModified)
            {
                return;
            }

            NoChangesAllowed = true;
        }

        public void EnableChanges()
        {
            if (patchCannotBeModified)
            {
                return;
            }

            NoChangesAllowed = false;
        }

        public string ActionNotPossibleToolTip => !patchCannotBeModified
            ? string.Empty
            : LiteralsResx.ActionIsNotPossibleBecauseJobHasMeasurements;

        public bool NoChangesAllowed
        {
            get => noChangesAllowed;
            private set => SetValue(ref noChangesAllowed, value);
        }

        /// <summary>
        /// True when any of the six ink aspects applies. With no model, every part is false, so
        /// this is false.
        /// </summary>
        public bool DisplayInkDefinition => HasInkColor || HasCyanComposition || HasMagentaComposition ||
                                            HasYellowComposition || HasBlackComposition || HasToneValue;

        public bool HasInkColor => patchModel?.HasInkColor() ?? false;

        public Guid? SelectedInkColorOid
        {
            get => selectedInkColorOid;
            private set => SetValue(ref selectedInkColorOid, value);
        }

        /// <summary>
        /// An Oid with no matching InkColor sets the model's colour to null, while
        /// SelectedInkColorOid still holds that Oid. ToneValue is re-announced because its getter
        /// reads the model that was just changed.
        /// </summary>
        [RamphastosCommand]
        public void SelectInkColor(Guid selectedIndexOid)
        {
            SelectedInkColorOid = selectedIndexOid;
            patchModel.InkColor = InkColor.FromOidOrNull(selectedIndexOid);
            OnPropertyChanged(nameof(ToneValue));
        }

        public bool HasCyanComposition => patchModel?.HasCyanComposition() ?? false;

        public double CyanComposition
        {
            get => patchModel?.CyanComposition ?? 0;
            set
            {
                // The model is written before SetValue, so the getter, which reads the model,
                // already returns the new value when SetValue runs.
                patchModel.CyanComposition = value;
                SetValue(ref cyanComposition, value);
            }
        }

        public bool HasMagentaComposition => patchModel?.HasMagentaComposition() ?? false;

        public double MagentaComposition
        {
            get => patchModel?.MagentaComposition ?? 0;
            set
            {
                patchModel.MagentaComposition = value;
                SetValue(ref magentaComposition, value);
            }
        }

        public bool HasYellowComposition => patchModel?.HasYellowComposition() ?? false;

        public double YellowComposition
        {
            get => patchModel?.YellowComposition ?? 0;
            set
            {
                patchModel.YellowComposition = value;
                SetValue(ref yellowComposition, value);
            }
        }

        public bool HasBlackComposition => patchModel?.HasBlackComposition() ?? false;

        public double BlackComposition
        {
            get => patchModel?.BlackComposition ?? 0;
            set
            {
                patchModel.BlackComposition = value;
                SetValue(ref blackComposition, value);
            }
        }

        public bool HasToneValue => patchModel?.HasToneValue() ?? false;

        public double? ToneValue
        {
            get => patchModel?.ToneValue;
            set
            {
                // A null from the binding is ignored, and the model's tone value stays unchanged.
                if (!value.HasValue)
                {
                    return;
                }

                patchModel.ToneValue = value.Value;
                SetValue(ref toneValue, value.Value);
            }
        }

        /// <summary>
        /// Reported as valid when no model is bound.
        /// </summary>
        public bool IsInkDefinitionValid => patchModel?.HasValidInkDefinition ?? true;

        public double InkCompositionMinValue
        {
            get
            {
                // Gray-balance patches get a range of 0.1 to 99.9. All other types get 0 to 100,
                // including a missing model, whose null type matches neither check.
                if (patchModel?.PatchType != PatchType.GrayBalanceCmy && patchModel?.PatchType != PatchType.GrayBalanceK)
                {
                    return 0;
                }

                return 0.1;
            }
        }

        public double InkCompositionMaxValue
        {
            get
            {
                if (patchModel?.PatchType != PatchType.GrayBalanceCmy && patchModel?.PatchType != PatchType.GrayBalanceK)
                {
                    return 100;
                }

                return 99.9;
            }
        }

        /// <summary>
        /// Raises only the validity notification, for callers that changed the model and do not
        /// need a full UpdateUi.
        /// </summary>
        public void UpdatePatchValidation()
        {
            OnPropertyChanged(nameof(IsInkDefinitionValid));
        }
        
        /// <summary>
        /// A snapshot of the four ink colours, taken when the view model is constructed.
        /// </summary>
        public readonly IReadOnlyCollection<InkColor> InkColors = InkColor.AllTypes;
    }
}
