/*
 * Lets the user define a target color as CIELAB values with a ΔE limit, plus an optional contrast
 * value and contrast tolerance, and fills those values from a spectrum. The spectrum can be
 * measured, typed in by hand or picked from a catalog. The control owns a private State and a
 * SampleBO registered in it. Measurement results arrive through State_StateChanged, and a SampleBO
 * change calls UpdateFromSpectrum, which has combiShadeView compute Lab and loads the editors.
 * Editing a/b recomputes C/h and the reverse, guarded by inLabCalculation. Each edit pushes the
 * value into combiShadeView and recomputes its spectrum unless inInit is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Controls;
using Selratia.Library.Backend.Abstractions;
using Selratia.Framework;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings;
using Selratia.DataBrowser.SelectionForms;
using Selratia.RecipeCalculation.PopupDialogs;

using DevExpress.XtraEditors;

using Microsoft.ApplicationBlocks.UIProcess;

using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.RecipeCalculation
{
  public partial class ColorSelectionControl : XtraUserControl, ISupportInitialize
  {
    #region constants
    /// <summary>
    /// Step and tolerance for Round and for the change checks in the a/b and C/h handlers; 0.001
    /// matches the three decimals of the "##0.###" editor formats.
    /// </summary>
    private const double RoundPrecision = 0.001;
    #endregion

    #region member vars
    /// <summary>
    /// Re-entry guard: the a/b and C/h handlers set each other's editors, and that would otherwise
    /// raise ValueChanged back and forth between them.
    /// </summary>
    private bool inLabCalculation;
    /// <summary>
    /// While true, editor changes still update the Lab values but skip CalcSpectrumFromLab; it is
    /// set by BeginInit and by UpdateFromSpectrum.
    /// </summary>
    private bool inInit;

    private readonly State state;
    private readonly SampleBO sampleBo;
    #endregion

    #region ctor
    /// <summary>
    /// Erstellt eine neue Instanz der ColorSelectionControl-Klasse
    /// </summary>
    public ColorSelectionControl()
    {
      InitializeComponent();

      // init state & sampleBo
      this.state = new State(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid());
      // Subscribed before sampleBo is created; the name "ColorSelectionControl.SampleBO" passed to
      // it is one of the keys State_StateChanged switches on.
      this.state.StateChanged += this.State_StateChanged;
      this.sampleBo = new SampleBO(state, "ColorSelectionControl.SampleBO");

      // init labelIlluminantObserver
      labelIlluminantObserver.Text = ColorimetryGlobals.ILLUMINANT + "/" + ((int)ColorimetryGlobals.OBSERVER).ToString() + "°";

    }

    #endregion

    #region public event handlers
    private void numericUpDownAB_ValueChanged(object sender, EventArgs e)
    {
      if (inLabCalculation == false)
      {
        this.inLabCalculation = true;

        var a = (double)numericUpDownA.Value;
        var b = (double)numericUpDownB.Value;

        // Converts the a/b pair into chroma and hue with the current L; C and H are then rounded
        // to the 0.001 grid.
        var chv = ColorCoordinateCalculator.LabChFromLab((double) spinEditL.Value, a, b);

        var newC = Round(chv.C);

        // Writes only when the value differs by at least 0.001, so rounding noise from an a/b→C/h
        // round trip does not overwrite the user's input.
        if (Math.Abs((double) numericUpDownC.Value - newC) >= RoundPrecision) 
        {
          this.numericUpDownC.Value = (decimal)newC;
        }

        var newH = Round(chv.h);
        if (Math.Abs((double)numericUpDownH.Value - newH) >= RoundPrecision)
        {
          numericUpDownH.Value = (decimal)newH;
        }

        // Only the edited coordinate is pushed to the shade view; when this handler runs because
        // of Leave or a property setter, the sender still identifies which coordinate that was.
        if (sender == numericUpDownA) combiShadeView.A = a;
        if (sender == numericUpDownB) combiShadeView.B = b;

        if (inInit == false) combiShadeView.CalcSpectrumFromLab();

        this.inLabCalculation = false;
      }
    }

    private void numericUpDownCH_ValueChanged(object sender, EventArgs e)
    {
      if (inLabCalculation == false)
      {
        this.inLabCalculation = true;

        var c = (double)numericUpDownC.Value;
        var h = (double)numericUpDownH.Value;

        // Polar to Cartesian with h in degrees, e.g. C=10, h=90 gives a=Round(10·cos 90°)=0 (the
        // tiny floating residue rounds away) and b=10.
        var a = Round(c * Math.Cos(h * Math.PI / 180.0));
        if (Math.Abs((double)numericUpDownA.Value - a) >= RoundPrecision)
        {
          numericUpDownA.Value = (decimal)a;
          // Unlike the a/b handler, the view is updated here only when the editor value actually
          // changed.
          combiShadeView.A = a;
        }

        var b = Round(c * Math.Sin(h * Math.PI / 180.0));
        if (Math.Abs((double)numericUpDownB.Value - b) >= RoundPrecision)
        {
          numericUpDownB.Value = (decimal)b;
          combiShadeView.B = b;
        }
        if (inInit == false) combiShadeView.CalcSpectrumFromLab();

        this.inLabCalculation = false;
      }
    }

    /// <summary>
    /// L has changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void spinEditL_EditValueChanged(object sender, EventArgs e)
    {
      var l = (double)spinEditL.Value;
      
    
      // L feeds only the shade view; C and H are not recomputed here.
      combiShadeView.L = l;
      
      if (!inInit)
      {
        combiShadeView.CalcSpectrumFromLab();
      }
    }

    #endregion

    #region private event handlers
   
    /// <summary>
    /// State changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void State_StateChanged(object sender, StateChangedEventArgs e)
    {
      switch (e.Key)
      {
        // Cases are the names given to the BOs when they were created, not the GUID keys they are
        // stored under in state.
        case "ColorSelectionControl.SpectrumBO":
          // Measurement from MeasureForm received in state
          this.sampleBo.ClearSpectrumTables();
          // A new over-white measurement replaces all existing spectra and becomes spectrum 0.
          this.sampleBo.SetOverWhiteSpectrum(state["{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}"] as SpectrumBO, 0);
          sampleBo.AcceptChanges();
          break;
        case "ColorSelectionControl.SampleBO":
          this.UpdateFromSpectrum();
          break;
        // The over-black spectrum is attached to the first spectrum row of the first sample, so it
        // relies on the over-white spectrum already being present.
        case "ColorSelectionControl.SpectrumBoOverBlack":
          // Measurement from MeasureForm received in state
          this.sampleBo.SetOverBlackSpectrum(this.state["{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}"] as SpectrumBO,
            this.sampleBo.Sample[0].GetSample_SpectrumRows()[0]);
          this.sampleBo.AcceptChanges();
          break;
      }
    }

    /// <summary>
    /// Get current LAB coordinates and show them in edit fields
    /// </summary>
    private void UpdateFromSpectrum()
    {
      this.combiShadeView.SampleBO = this.sampleBo;
      combiShadeView.RedrawSpectrum();
      combiShadeView.CalcLabFromSpectrum();

      // Setting the editors below raises the a/b handlers, which fill C/H; inInit keeps them from
      // recomputing the spectrum that was just measured.
      inInit = true;
      numericUpDownA.EditValue = combiShadeView.A;
      numericUpDownB.EditValue = combiShadeView.B;
      spinEditL.EditValue = combiShadeView.L;
      if (checkEditContrast.Checked)
      {
        // Contrast is read from the sample's measurement only when contrast is enabled; with no
        // measurement, the contrast field keeps its value.
        var sampleImpl = new SampleImpl(sampleBo);
        var measurement = sampleImpl.Measurement;
        if (measurement != null)
        {
          snapSpinEditContrast.EditValue = measurement.ColorCoordinate.Contrast;
        }
      }

      inInit = false;
    }
    #endregion

    #region button event handling
    private void buttonMeasure_Click(object sender, EventArgs e)
    {
      ToSpectrumMeasureForm();
    }
    public void ToSpectrumMeasureForm()
    {
      try
      {
        var literals = Literals.Instance;

        // build argument container
        TaskArgumentContainer ac = new TaskArgumentContainer();
        ac.DataObject = null;
        ac.ParentState = this.state;

        // The over-white SpectrumBO is created once per control and reused on later measurements;
        // its name makes its changes reach State_StateChanged.
        if (!this.state.Contains("{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}"))
        {
          SpectrumBO overWhiteSpectrumBO = new SpectrumBO(this.state, "ColorSelectionControl.SpectrumBO");
          this.state["{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}"] = overWhiteSpectrumBO;
        }

        ac.ParentObjectKey = "{C6E0507A-F600-4f90-A3A1-C03CCE40CC14}";

        // An over-black target is requested only in contrast mode, because contrast needs both
        // backings.
        if (this.checkEditContrast.Checked)
        {
          if (!this.state.Contains("{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}"))
          {
            SpectrumBO overBlackSpectrumBoDS = new SpectrumBO(this.state, "ColorSelectionControl.SpectrumBoOverBlack");
            this.state["{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}"] = overBlackSpectrumBoDS;
          }
          ac.ParentObjectKey2 = "{AA313CE6-ADCF-46fd-B27E-25BD978B6FC1}";
        }

        ac.Message = literals.GetLiteral("MEASURE_OVER_WHITE"); // "Messen des Spektrums über Weiß";
        Selratia.Spectrometer.Legacy.Biz.EMeasApi.MeasureSpectrum(ac);
      }
      catch (Exception exc)
      {
        // Any failure while preparing or starting the measurement is shown as a fatal error
        // instead of propagating to the click handler.
        MessageBoxHelper.Instance.FatalError(exc);
      }

    }

    private void buttonManual_Click(object sender, EventArgs e)
    {
      ToManualSpectrumInputForm();
    }

    public void ToManualSpectrumInputForm()
    {
      ManualSpectrumInputForm dialog = new ManualSpectrumInputForm();
      // The dialog works on the control's own sampleBo instance; the dialog is disposed after it
      // closes.
      dialog.SampleBO = this.sampleBo;
      dialog.ShowDialog(this.FindForm());
      dialog.Dispose();
    }

    private void buttonStandard_Click(object sender, EventArgs e)
    {
      ToCatalogShadeSelection();
    }

    public void ToCatalogShadeSelection()
    {
      var dialog = new CatalogShadeSelectionForm();

      dialog.SampleBO = this.sampleBo;
      dialog.ShowDialog(this.FindForm());
      dialog.Dispose();
    }
    #endregion

    #region private methods
    private void checkEditUseColor_CheckedChanged(object sender, EventArgs e)
    {
      bool showEditFields = checkEditUseColor.Checked;
      // The source buttons and the shade view stay usable as long as either option is checked;
      // checkEditContrast_CheckedChanged mirrors this rule.
      bool showMeasureButtons = checkEditContrast.Checked || checkEditUseColor.Checked;
      
      spinEditL.Enabled = showEditFields;
      numericUpDownA.Enabled = showEditFields;
      numericUpDownB.Enabled = showEditFields;
      numericUpDownC.Enabled = showEditFields;
      numericUpDownH.Enabled = showEditFields;
      numericUpDownDeltaELimit.Enabled = showEditFields;

      buttonMeasure.Enabled = showMeasureButtons;
      buttonManual.Enabled = showMeasureButtons;
      buttonStandard.Enabled = showMeasureButtons;
      combiShadeView.Enabled = showMeasureButtons;
    }

    private void checkEditContrast_CheckedChanged(object sender, EventArgs e)
    {
      var showContrastFields = checkEditContrast.Checked;
      var showMeasureButgtons = checkEditContrast.Checked || checkEditUseColor.Checked;

      snapSpinEditContrast.Enabled = showContrastFields;
      snapSpinEditDeltaContrast.Enabled = showContrastFields;

      buttonMeasure.Enabled = showMeasureButgtons;
      buttonManual.Enabled = showMeasureButgtons;
      buttonStandard.Enabled = showMeasureButgtons;
      combiShadeView.Enabled = showMeasureButgtons;
    }
    #endregion

    #region public static methods
    // http://msdn.microsoft.com/en-us/library/vstudio/system.math.round%28v=vs.80%29.aspx
    // http://msdn.microsoft.com/en-us/library/system.midpointrounding.aspx

    /// <summary>
    /// Round value with precision of +/- 0.001
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static double Round(double value)
    {
      // Snaps to the 0.001 grid, e.g. 1.23456/0.001=1234.56 → 1235 → 1.235, and -1.2344 → -1234.4
      // → -1234 → -1.234.
      value = Math.Round(value / RoundPrecision, MidpointRounding.AwayFromZero) * RoundPrecision;
      return value;
    }
    #endregion

    private void ColorSelectionControl_Load(object sender, EventArgs e)
    {
      // container not initialized 
      if (ServiceLocator.ObjectFactory == null) return;

      // Without the reference-color permission, the whole group is locked and the color definition
      // is turned off.
      if (!DesignMode && !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchForReferenceColor))
      {
        checkEditUseColor.Checked = false;
        groupControlColorDefinition.Enabled = false;
      }

      if (!DesignMode && !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.MeasureAllowed))
      {
        buttonMeasure.Visible = false;
      }
    }

    #region public members, properties
    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double L
    {
      get
      {
        return (double)spinEditL.Value;
      }
      set
      {
        // Setting a coordinate through a property raises the same ValueChanged handlers as typing,
        // so A and B also refresh C and H and the reverse.
        spinEditL.Value = (decimal)value;
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double A
    {
      get
      {
        return (double)numericUpDownA.Value;
      }
      set
      {
        numericUpDownA.Value = (decimal)value;
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double B
    {
      get
      {
        return (double)numericUpDownB.Value;
      }
      set
      {
        numericUpDownB.Value = (decimal)value;
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double C
    {
      get
      {
        return (double)numericUpDownC.Value;
      }
      set
      {
        numericUpDownC.Value = (decimal)value;
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double H
    {
      get
      {
        return (double)numericUpDownH.Value;
      }
      set
      {
        numericUpDownH.Value = (decimal)value;
      }
    }

   
    [Category("ColorSelectionControl")]
    [DefaultValue(5)]
    public double MaxDeltaE
    {
      get
      {
        return (double)numericUpDownDeltaELimit.Value;
      }
      set
      {
        numericUpDownDeltaELimit.Value = (decimal)value;
      }
    }


    [Category("ColorSelectionControl")]
    [DefaultValue(true)]
    public bool UseColorDefinition
    {
      get
      {
        return checkEditUseColor.Checked;
      }
      set
      {
        // The checkbox can only become checked if the current principal has the reference-color
        // permission; otherwise it is forced to false.
        checkEditUseColor.Checked = value
          && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchForReferenceColor);
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double Contrast
    {
      get
      {
        return (double)snapSpinEditContrast.Value;
      }
      set
      {
        snapSpinEditContrast.Value = (decimal)value;
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public double DeltaContrast
    {
      get
      {
        return (double)snapSpinEditDeltaContrast.Value;
      }
      set
      {
        snapSpinEditDeltaContrast.Value = (decimal)value;
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(0)]
    public bool UseContrast
    {
      get
      {
        return checkEditContrast.Checked;
      }
      set
      {
        // With no factory configured, the setter leaves the checkbox unchanged.
        if (ServiceLocator.ObjectFactory != null)
          checkEditContrast.Checked = value
            && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchForReferenceColor);
      }
    }

    [Category("ColorSelectionControl")]
    [DefaultValue(null)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SampleBO SampleBO
    {
      get
      {
        return this.sampleBo;
      }
      set
      {
        // The field is readonly and already registered with the state and the shade view, so the
        // setter clears it or passes the value to Set instead of replacing it.
        if (value == null)
        {
          this.sampleBo.Clear();
        }
        else
        {
          this.sampleBo.Set(value);
        }
      }
    }
    #endregion

    #region ISupportInitialize
    public void BeginInit()
    {
      // Lets a host set several coordinates in a row without recomputing the shade view's spectrum
      // after each one.
      this.inInit = true;
    }

    public void EndInit()
    {
      this.inInit = false;
    }


    #endregion
  }
}
