using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;

namespace Selratia.RecipeCalculation.PopupDialogs;

/// <summary>
/// The recipe wizard's "TemplateSelectionForm" view (RecipeCalculationController.ToTemplateSelection,
/// opened by the wizard's Load for a new recipe or a colour-match template without a given template):
/// the data browser's template selection dialog as a view of the task. OK loads the first picked
/// template into the task (which clears the wizard's cancel flag); any other close leaves the wizard
/// cancelled, as RecipeSelectionForm does.
/// </summary>
public class TemplateSelectionForm : DataBrowser.SelectionForms.TemplateSelectionForm, IView
{
    public TemplateSelectionForm()
    {
        FormClosed += TemplateSelectionForm_FormClosed;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ControllerBase Controller { get; set; }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ViewName { get; set; }

    Control IView.ViewControl => this;

    /// <summary>
    /// This hides the base TaskController and casts it; a controller of any other type throws.
    /// </summary>
    internal RecipeCalculationController TaskController => (RecipeCalculationController)Controller;

    public void Initialize(TaskArgumentsHolder args, ViewSettings settings)
    {
    }

    public void Enable(bool enabled)
    {
        Enabled = enabled;
    }

    private void TemplateSelectionForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (DialogResult == DialogResult.OK)
        {
            TaskController.LoadGivenTemplate(TemplateGuid);
        }
        else
        {
            TaskController.RecipeWizardCanceled = true;
        }
    }
}
