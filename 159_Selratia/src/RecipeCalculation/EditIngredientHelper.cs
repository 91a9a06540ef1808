/*
 * Wraps an ingredient editing form that is created at run time through the instance factory, so
 * this class only handles it as a plain Form. Callers set the write-only properties, which are
 * pushed onto the form by reflection, and then call ShowDialog to open it modally over an owner
 * form.
 */
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Biz.Datasets;
using Selratia.Factory;

namespace Selratia.RecipeCalculation;

internal class EditIngredientHelper
{

    #region Fields

    private readonly Form editIngredientForm;

    #endregion Fields

    #region Constructors
    public EditIngredientHelper()
    {
        // The created object is cast straight to Form, so the factory must return a Form or this
        // constructor throws.
        editIngredientForm = (Form)SelratiaInstanceFactory.CreateSelratiaInstance("c19.windows", "Selratia.Admin.EditIngredientForm");
    }

    #endregion Constructors

    #region Properties

    public ColorantSetDS.IngredientRow IngredientRow
    {
        set
        {
            // Each reflective setter needs a public property with exactly this name on the form's
            // runtime type; if there is none, GetProperty returns null and the assignment throws.
            editIngredientForm.GetType().GetProperty("IngredientRow").SetValue(editIngredientForm, value, null);
        }
    }

    public ColorantSetBO ColorantSet
    {
        set
        {
            editIngredientForm.GetType().GetProperty("ColorantSet").SetValue(editIngredientForm, value, null);
        }
    }

    public IngredientColor CurrentIngredientColor
    {
        set
        {
            editIngredientForm.GetType().GetProperty("CurrentIngredientColor").SetValue(editIngredientForm, value, null);
        }
    }

    public COLORANTSET_EDIT_MODE EditMode
    {
        set
        {
            editIngredientForm.GetType().GetProperty("EditMode").SetValue(editIngredientForm, value, null);
        }
    }

    public ColorGroup ForceAsDefaultIngredient
    {
        set
        {
            editIngredientForm.GetType().GetProperty("ForceAsDefaultIngredient").SetValue(editIngredientForm, value, null);
        }
    }

    public CalibrationSampleBO CalibrationSamples
    {
        set
        {
            editIngredientForm.GetType().GetProperty("CalibrationSamples").SetValue(editIngredientForm, value, null);
        }
    }

    public bool StartedFromRecipeModule
    {
        set
        {
            // Unlike the other setters, this one goes through the interface, and the value is
            // silently dropped when the form does not implement it.
            if (editIngredientForm is IEditIngredientForm frm)
            {
                frm.StartedFromRecipeModule = value;
            }
        }
    }

    #endregion Properties

    #region Methods
    public DialogResult ShowDialog(Form form)
    {
        return this.editIngredientForm.ShowDialog(form);
    }
    #endregion Methods
}
