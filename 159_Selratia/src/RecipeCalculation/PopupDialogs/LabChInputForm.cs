using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using Selratia.Dialogs;
using Selratia.Spectrometer.Legacy.Biz;

namespace Selratia.RecipeCalculation.PopupDialogs;

/// <summary>
/// The recipe wizard's "LabChInputForm" view (RecipeCalculationController.ToLabLChSelection): the
/// Lab/LCh input dialog of Selratia.Dialogs as a view of the task. The standard is made from the
/// entered colour, under the current driver's spectrum conditions and the calculation's illuminant
/// and observer, as the standard selection step does it with the dialog; it is replaced only when
/// the dialog closes with OK.
/// </summary>
public class LabChInputForm : LabChInputDialog, IView
{
    public LabChInputForm() : base(CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions)
    {
        FormClosed += LabChInputForm_FormClosed;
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

    /// <summary>Called once by the navigator after it made the view, before it shows it.</summary>
    public void Initialize(TaskArgumentsHolder args, ViewSettings settings)
    {
        // The entered values are interpreted under the conditions the recipe is calculated with.
        Illuminant = TaskController.CurrentCoordCalcCondition.Illuminant;
        Observer = TaskController.CurrentCoordCalcCondition.Observer;
    }

    public void Enable(bool enabled)
    {
        Enabled = enabled;
    }

    private void LabChInputForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (DialogResult == DialogResult.OK)
        {
            TaskController.Standard.Set(Sample, true, false);
        }
    }
}
