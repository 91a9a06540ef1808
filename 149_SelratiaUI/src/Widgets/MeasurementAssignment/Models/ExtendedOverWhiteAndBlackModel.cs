/*
 * Adds an editable-attributes model to the over-white and over-black measurement pair. The pair
 * goes unchanged to the base constructor, and the attributes are fixed once the object is built.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples.Measurements;

namespace Selratia.Ui.Widgets.MeasurementAssignment.Models;

    public class ExtendedOverWhiteAndBlackModel : OverWhiteAndBlackModel, IExtendedOverWhiteAndBlackModel
    {
        public ExtendedOverWhiteAndBlackModel(ISingleMeasurementModel overWhiteModel, ISingleMeasurementModel overBlackModel, MeasurementEditableAttributesModel editableAttributes) : base(overWhiteModel, overBlackModel)
        {
            EditableAttributes = editableAttributes;
        }

        public MeasurementEditableAttributesModel EditableAttributes { get; }
    }
