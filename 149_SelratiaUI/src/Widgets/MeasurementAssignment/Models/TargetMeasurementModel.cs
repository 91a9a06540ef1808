using Selratia.Framework.Architecture;
using Selratia.Domain.Abstractions.Notification;

namespace Selratia.Ui.Widgets.MeasurementAssignment.Models;

/// <summary>
/// Model representing a target measurement.
/// </summary>
/// <param name="id">The unique identifier of the target.</param>
/// <param name="measurement">The measurement model.</param>
/// <param name="measurementPoints">The list of measurement points.</param>
public class TargetMeasurementModel: NotifyingObject
    {
        bool isSelected;

        /// <summary>
        /// The measurement must not be null; the point list may be null, which gives an empty
        /// label.
        /// </summary>
        public TargetMeasurementModel(int id, OverWhiteAndBlackMeasurementModel measurement, List<MeasurementPointModel>? measurementPoints = null)
        {
            Check.ArgumentNullCheck(measurement, nameof(measurement), ".ctor");
            Id = id;
            Measurement = measurement;
            MeasurementPoints = measurementPoints;
        }

        public int Id { get; }
        public bool IsSelected
        {
            get => isSelected;
            set => this.SetValue(ref isSelected, value);
        }
        /// <summary>
        /// The first measurement point's label stands for the whole target; with no points or a
        /// null list, the label is empty.
        /// </summary>
        public string Label => MeasurementPoints?.FirstOrDefault()?.Label ?? "";
        public List<MeasurementPointModel>? MeasurementPoints{ get; }
        public OverWhiteAndBlackMeasurementModel Measurement { get; }
        /// <summary>
        /// Unlike Measurement, this is settable and raises no change notification, so views will
        /// not update on their own when it changes.
        /// </summary>
        public OverWhiteAndBlackMeasurementModel? AssignedMeasurement { get; set; }

        /// <summary>
        /// Model representing a measurement with over white and black values.
        /// </summary>
        public class OverWhiteAndBlackMeasurementModel
        {
            /// <summary>
            /// The tooltip must not be null, but the colour preview is not checked.
            /// </summary>
            public OverWhiteAndBlackMeasurementModel(string tooltip, string colorPreview)
            {
                Check.ArgumentNullCheck(tooltip, nameof(tooltip), ".ctor");
                Tooltip = tooltip;
                ColorPreview = colorPreview;
            }

            public string Tooltip { get; }
            public string ColorPreview { get; }
        }
    }
