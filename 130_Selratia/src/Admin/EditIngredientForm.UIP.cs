/*
 * Before the form loads, copies the selected ingredient's row and the controller's colorant set,
 * current ingredient colour, edit mode, default-ingredient flag and calibration samples into the
 * base editing form.
 */
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Computation;

namespace Selratia.Admin;

/// <summary>
/// View for an EditIngredientForm <see cref="EditIngredientForm"/>.<para/>
/// Editiert einen Inhaltsstoff.
/// </summary>
public class EditIngredientFormUIP : EditIngredientForm
{

    #region InitBeforeLoad

    protected override void InitBeforeLoad()
    {
        // The as cast gives null when the selected ingredient's row is not an IngredientRow, and
        // the base form then receives a null row.
        base.IngredientRow =
            TaskController.SelectedIngredient.Row as ColorantSetDS.IngredientRow;
        ColorantSet = TaskController.ColorantSet;
        CurrentIngredientColor = TaskController.CurrentIngredientColor;
        EditMode = TaskController.EditMode;
        ForceAsDefaultIngredient = TaskController.ForceAsDefaultIngredient;
        CalibrationSamples = base.TaskController.CalibrationSamples;
    }

    #endregion
}
