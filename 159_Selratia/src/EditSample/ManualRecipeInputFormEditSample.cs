/*
 * Hosts a manual recipe input control in a dialog and records whether the user closed it with OK
 * or Cancel. Initialize, UpdateManualRecipe, AcceptData and the four properties all pass straight
 * through to that inner control, so the form holds no recipe data of its own. The OK and Cancel
 * handlers set the public save flag before closing, and callers read that flag once the form has
 * closed.
 */
using Selratia.BusinessObject;
using Selratia.Services;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.EditSample;

/// <summary>
/// Summary description for ManualRecipeInput.
/// </summary>
public class ManualRecipeInputFormEditSample : XtraForm
{
    /// <summary>
    /// Starts false, OK sets it to true and Cancel sets it back to false, so closing the form any
    /// other way keeps the last value set.
    /// </summary>
    public bool save = false;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    private ManualRecipeInputControl manualRecipeInputControl;
    private SimpleButton simpleButtonOK;
    private SimpleButton simpleButtonCancel;

    public ManualRecipeInputFormEditSample()
    {
        // Must run first, because every other member dereferences manualRecipeInputControl, which
        // is created only inside InitializeComponent.
        InitializeComponent();

        Icon = Selratia.Images.ImageLoader.Instance.GetStandardIcon();
    }

    public void Initialize(ColorantSetBO bo, SampleBO sampleBo, 
        Biz.Temporary.FormulationParametersBO parametersBo,
        Biz.Temporary.CalculationParametersBO calculationParametersBo)
    {
        // The colorant set, sample and both parameter objects are handed over unchanged, and the
        // inner control does all the setup with them.
        manualRecipeInputControl.Initialize(bo, sampleBo, parametersBo, calculationParametersBo);
    }

    public void UpdateManualRecipe()
    {
        manualRecipeInputControl.UpdateManualRecipe();
    }

    #region Events

    /// <summary>
    /// The flag is set before Close so it already holds true when code waiting on the form resumes.
    /// </summary>
    private void simpleButtonOK_Click(object sender, EventArgs e)
    {
        save = true;
        Close();
    }
    private void simpleButtonCancel_Click(object sender, EventArgs e)
    {
        save = false;
        Close();
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// Hidden from the designer and never serialized, because the value only lives on the inner
    /// control at run time.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("ManualRecipeInputFormEditSample")]
    public SampleBO PhysicalSample
    {
        get { return manualRecipeInputControl.PhysicalSample; }
        set { manualRecipeInputControl.PhysicalSample = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("ManualRecipeInputFormEditSample")]
    public Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS.FormulationParameterRow FormulationRow
    {
        get { return manualRecipeInputControl.FormulationRow; }
        set { manualRecipeInputControl.FormulationRow = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("ManualRecipeInputFormEditSample")]
    public ColorantSetBO ColorantSet
    {
        get { return manualRecipeInputControl.ColorantSet; }
        set { manualRecipeInputControl.ColorantSet = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Category("ManualRecipeInputFormEditSample")]
    public Biz.Temporary.FormulationParametersBO FormulationParameters
    {
        get { return manualRecipeInputControl.FormulationParameters; }
        set { manualRecipeInputControl.FormulationParameters = value; }
    }

    #endregion Properties

    #region Public Members
    public void AcceptData()
    {
        manualRecipeInputControl.AcceptData();
    }
    #endregion Public Members
    #region Protected Members

    protected override void Dispose(bool disposing) {
        // components is never assigned by InitializeComponent, so the null check stops a
        // NullReferenceException here.
        if ( disposing && (components != null) ) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion Protected Members
    #region Private initialization members

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualRecipeInputFormEditSample));
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.manualRecipeInputControl = new Selratia.EditSample.ManualRecipeInputControl();
            this.SuspendLayout();
            // 
            // simpleButtonOK
            // 
            resources.ApplyResources(this.simpleButtonOK, "simpleButtonOK");
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // manualRecipeInputControl
            // 
            resources.ApplyResources(this.manualRecipeInputControl, "manualRecipeInputControl");
            this.manualRecipeInputControl.Appearance.Options.UseBackColor = true;
            this.manualRecipeInputControl.CalculationParameters = null;
            this.manualRecipeInputControl.ColorantSet = null;
            this.manualRecipeInputControl.ConnectionString = null;
            this.manualRecipeInputControl.FormulationParameters = null;
            this.manualRecipeInputControl.Name = "manualRecipeInputControl";
            this.manualRecipeInputControl.PhysicalSample = null;
            this.manualRecipeInputControl.RecipeResultControl = null;
            this.manualRecipeInputControl.Result = null;
            this.manualRecipeInputControl.WorkingPhysicalSampleBlackSpectrum = null;
            this.manualRecipeInputControl.WorkingPhysicalSampleWhiteSpectrum = null;
            // 
            // ManualRecipeInputFormEditSample
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.manualRecipeInputControl);
            this.Name = "ManualRecipeInputFormEditSample";
            this.ResumeLayout(false);

    }
    #endregion Private initialization members
}
