/*
 * A bindable model of one selectable target: an id, a color preview string, a tooltip and three
 * flags, each stored through the SetValue helper of NotifyingObject. A new instance starts with
 * IsUndefined true and every other field at its type default.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Widgets.SingleAndMultiTargetSelection.Models
{
    public class TargetModel : NotifyingObject, ITargetModel, IHasId
    {
        private int id;
        private string colorPreview;
        private string tooltip;
        /// <summary>
        /// Starts true, so a newly created target counts as undefined until a caller clears the
        /// flag.
        /// </summary>
        private bool isUndefined = true;
        private bool isSelected;
        private bool hasOverBlackMeasurement;
        public int Id
        {
            get => id;
            set => SetValue(ref id,value);
        }
        public string ColorPreview
        {
            get => colorPreview;
            set => SetValue(ref colorPreview,value);
        }
        
        public string Tooltip
        {
            get => tooltip;
            set => SetValue(ref tooltip,value);
        }

        public bool IsUndefined 
        {
            get => isUndefined;
            set => SetValue(ref isUndefined, value);
        }
        public bool IsSelected
        {
            get => isSelected;
            set => SetValue(ref isSelected, value);
        }

        public bool HasOverBlackMeasurement
        {
            get => hasOverBlackMeasurement;
            set => SetValue(ref hasOverBlackMeasurement, value);
        }
    }
}
