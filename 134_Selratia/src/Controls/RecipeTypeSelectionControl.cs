/*
 * Lets the user pick one of four recipe types through four check boxes, each paired with an image
 * panel inside its own container panel. Clicking an image checks its box, and the shared
 * CheckedChanged handler unchecks the other three, so at most one box stays checked. RecipeType
 * reads the boxes in a fixed priority order and writes a value by checking the matching box. The
 * four Enabled* properties switch whole container panels on or off, and every resize lays the four
 * containers out side by side at equal widths.
 */
using System;
using System.Drawing;
using Constants = Selratia.Domain.Constants;
using Selratia.Images;

using DevExpress.XtraEditors;

namespace Selratia.Controls;

public class RecipeTypeSelectionControl : XtraUserControl
{
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// RecipeType reads this box as RECIPE_TYPE.INPRODUCTION, but it sits inside
    /// panelControlProduced and is checked by clicking panelImageProduced.
    /// </summary>
    private DevExpress.XtraEditors.CheckEdit checkEditRecipeTypeProduction;
    private DevExpress.XtraEditors.CheckEdit checkEditRecipeTypeMaster;
    private DevExpress.XtraEditors.CheckEdit checkEditRecipeTypeDevelopment;
    private DevExpress.XtraEditors.PanelControl panelImageDevelopment;
    private DevExpress.XtraEditors.PanelControl panelControlDevelopment;
    private DevExpress.XtraEditors.PanelControl panelControlMaster;
    private DevExpress.XtraEditors.PanelControl panelImageMaster;
    /// <summary>
    /// Switched by EnabledProduction, and placed in the fourth slot by the resize handler.
    /// </summary>
    private DevExpress.XtraEditors.PanelControl panelControlProduced;
    private DevExpress.XtraEditors.PanelControl panelImageProduced;
    private DevExpress.XtraEditors.LabelControl labelControlType;
    private DevExpress.XtraEditors.PanelControl panelControlInProduction;
    private DevExpress.XtraEditors.PanelControl panelImageInProduction;
    /// <summary>
    /// RecipeType reads this box as RECIPE_TYPE.PRODUCED, but it sits inside
    /// panelControlInProduction and is checked by clicking panelImageInProduction.
    /// </summary>
    private DevExpress.XtraEditors.CheckEdit checkEditRecipeTypeProduced;

    public RecipeTypeSelectionControl()
	{
		// This must run first because it creates the image panels; setting ContentImage before it
		// would dereference null fields.
		InitializeComponent();
		ImageLoader images = ImageLoader.Instance;
		panelImageDevelopment.ContentImage = images.GetRecipeTypeDevelopment();
		panelImageMaster.ContentImage = images.GetRecipeTypeMaster();
		panelImageProduced.ContentImage = images.GetRecipeTypeProduced();
		panelImageInProduction.ContentImage = images.GetRecipeTypeInProduction();
    }

	private void RecipeTypeSelectionControl_Resize(object sender, EventArgs e)
	{
        int spacing = 50;
        // Integer division over four equal columns after a 50-pixel left margin. For Width 450
        // each panel is 100 wide, at Left 50, 150, 250 and 350. Panels touch with no gap, and any
        // remainder stays at the right edge.
        int panelWidth = (Width - spacing) / 4;
        panelControlDevelopment.Left = spacing;
        panelControlDevelopment.Width = panelWidth;
        panelControlMaster.Left = panelWidth + spacing;
        panelControlMaster.Width = panelWidth;
		// The in-production container takes the third slot and the produced container the fourth.
		panelControlInProduction.Left = 2 * panelWidth + spacing;
		panelControlInProduction.Width = panelWidth;
		panelControlProduced.Left = 3 * panelWidth + spacing;
		panelControlProduced.Width = panelWidth;
	}

	[System.ComponentModel.Category("RecipeTypeSelectionControl")]
	[System.ComponentModel.DefaultValue(true)]
	public bool EnabledDevelopment
	{
		get { return panelControlDevelopment.Enabled; }
		set { panelControlDevelopment.Enabled = value; }
	}

	[System.ComponentModel.Category("RecipeTypeSelectionControl")]
	[System.ComponentModel.DefaultValue(true)]
	public bool EnabledMaster
	{
		get { return panelControlMaster.Enabled; }
        set { panelControlMaster.Enabled = value; }
	}
	[System.ComponentModel.Category("RecipeTypeSelectionControl")]
	[System.ComponentModel.DefaultValue(true)]
	public bool EnabledProduction
	{
		// Switches the container that holds checkEditRecipeTypeProduction, which RecipeType reads
		// as INPRODUCTION.
		get { return panelControlProduced.Enabled; }
        set { panelControlProduced.Enabled = value; }
	}

	[System.ComponentModel.Category("RecipeTypeSelectionControl")]
	[System.ComponentModel.DefaultValue(true)]
	public bool EnabledInProduction
	{
		get { return panelControlInProduction.Enabled; }
		set { panelControlInProduction.Enabled = value; }
	}

	[System.ComponentModel.Category("RecipeTypeSelectionControl")]
	[System.ComponentModel.DefaultValue(Constants.RECIPE_TYPE.DEVELOPMENT)]
	public Constants.RECIPE_TYPE RecipeType
	{
		get
		{
			// Development is the fallback when no box is checked, for example after the user
			// unchecks the only checked box.
			Constants.RECIPE_TYPE RecipeType = Constants.RECIPE_TYPE.DEVELOPMENT;

			// The checks run in a fixed order, so if several boxes were checked, the earliest one
			// here wins.
			if (checkEditRecipeTypeDevelopment.Checked)
			{
				RecipeType = Constants.RECIPE_TYPE.DEVELOPMENT;
			}
			else if (checkEditRecipeTypeMaster.Checked)
			{
				RecipeType = Constants.RECIPE_TYPE.MASTER;
			}
			else if (checkEditRecipeTypeProduction.Checked)
			{
				RecipeType = Constants.RECIPE_TYPE.INPRODUCTION;
			}
            else if (checkEditRecipeTypeProduced.Checked)
			{
				RecipeType = Constants.RECIPE_TYPE.PRODUCED;
			}
			return RecipeType;
		}
		set
		{
			// Every box is written, so a value that matches none of the four leaves them all
			// unchecked, and the getter then reports DEVELOPMENT.
			checkEditRecipeTypeDevelopment.Checked = (value == Constants.RECIPE_TYPE.DEVELOPMENT);
			checkEditRecipeTypeMaster.Checked = (value == Constants.RECIPE_TYPE.MASTER);
			checkEditRecipeTypeProduction.Checked = (value == Constants.RECIPE_TYPE.INPRODUCTION);
			checkEditRecipeTypeProduced.Checked = (value == Constants.RECIPE_TYPE.PRODUCED);

			if (value == Constants.RECIPE_TYPE.UNKNOWN)
			{
				checkEditRecipeTypeDevelopment.Checked = true;
			}
        }
	}

	private void panelImageDevelopment_Click(object sender, EventArgs e)
	{
		checkEditRecipeTypeDevelopment.Checked = true;
	}

	private void panelImageMaster_Click(object sender, EventArgs e)
	{
		checkEditRecipeTypeMaster.Checked = true;
	}

	private void panelImageProduction_Click(object sender, EventArgs e)
	{
		checkEditRecipeTypeProduction.Checked = true;
	}

	/// <summary>
	/// Checks the PRODUCED box, which shares panelControlInProduction with this image.
	/// </summary>
	private void panelImageInProduction_Click(object sender, EventArgs e)
	{
		checkEditRecipeTypeProduced.Checked = true;
	}

	private void checkEditRecipeType_CheckedChanged(object sender, EventArgs e)
	{
		// Only a box that has just been checked acts here. Unchecking the others re-enters this
		// handler with Checked false and stops, so the calls do not recurse.
		if (((CheckEdit)sender).Checked)
		{
			checkEditRecipeTypeDevelopment.Checked = (sender == checkEditRecipeTypeDevelopment);
            checkEditRecipeTypeMaster.Checked = (sender == checkEditRecipeTypeMaster);
			checkEditRecipeTypeProduction.Checked = (sender == checkEditRecipeTypeProduction);
			checkEditRecipeTypeProduced.Checked = (sender == checkEditRecipeTypeProduced);
		}
	}

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
        if (disposing && (components != null))
        {
			components.Dispose();
        }
		base.Dispose(disposing);
	}
    #region Windows Form Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeTypeSelectionControl));
        this.labelControlType = new DevExpress.XtraEditors.LabelControl();
        this.checkEditRecipeTypeProduction = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditRecipeTypeMaster = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditRecipeTypeDevelopment = new DevExpress.XtraEditors.CheckEdit();
        this.panelImageDevelopment = new DevExpress.XtraEditors.PanelControl();
        this.panelControlDevelopment = new DevExpress.XtraEditors.PanelControl();
        this.panelControlMaster = new DevExpress.XtraEditors.PanelControl();
        this.panelImageMaster = new DevExpress.XtraEditors.PanelControl();
        this.panelControlProduced = new DevExpress.XtraEditors.PanelControl();
        this.panelImageProduced = new DevExpress.XtraEditors.PanelControl();
        this.panelControlInProduction = new DevExpress.XtraEditors.PanelControl();
        this.panelImageInProduction = new DevExpress.XtraEditors.PanelControl();
        this.checkEditRecipeTypeProduced = new DevExpress.XtraEditors.CheckEdit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeProduction.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeMaster.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeDevelopment.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelImageDevelopment)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlDevelopment)).BeginInit();
        this.panelControlDevelopment.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlMaster)).BeginInit();
        this.panelControlMaster.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelImageMaster)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlProduced)).BeginInit();
        this.panelControlProduced.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelImageProduced)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlInProduction)).BeginInit();
        this.panelControlInProduction.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.panelImageInProduction)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeProduced.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // labelControlType
        // 
        resources.ApplyResources(this.labelControlType, "labelControlType");
        this.labelControlType.Name = "labelControlType";
        // 
        // checkEditRecipeTypeProduction
        // 
        resources.ApplyResources(this.checkEditRecipeTypeProduction, "checkEditRecipeTypeProduction");
        this.checkEditRecipeTypeProduction.Name = "checkEditRecipeTypeProduction";
        this.checkEditRecipeTypeProduction.Properties.Caption = resources.GetString("checkEditRecipeTypeProduction.Properties.Caption");
        this.checkEditRecipeTypeProduction.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
        this.checkEditRecipeTypeProduction.Properties.RadioGroupIndex = 3;
        this.checkEditRecipeTypeProduction.TabStop = false;
        this.checkEditRecipeTypeProduction.CheckedChanged += new System.EventHandler(this.checkEditRecipeType_CheckedChanged);
        // 
        // checkEditRecipeTypeMaster
        // 
        resources.ApplyResources(this.checkEditRecipeTypeMaster, "checkEditRecipeTypeMaster");
        this.checkEditRecipeTypeMaster.Name = "checkEditRecipeTypeMaster";
        this.checkEditRecipeTypeMaster.Properties.Caption = resources.GetString("checkEditRecipeTypeMaster.Properties.Caption");
        this.checkEditRecipeTypeMaster.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
        this.checkEditRecipeTypeMaster.Properties.RadioGroupIndex = 1;
        this.checkEditRecipeTypeMaster.TabStop = false;
        this.checkEditRecipeTypeMaster.CheckedChanged += new System.EventHandler(this.checkEditRecipeType_CheckedChanged);
        // 
        // checkEditRecipeTypeDevelopment
        // 
        resources.ApplyResources(this.checkEditRecipeTypeDevelopment, "checkEditRecipeTypeDevelopment");
        this.checkEditRecipeTypeDevelopment.Name = "checkEditRecipeTypeDevelopment";
        this.checkEditRecipeTypeDevelopment.Properties.Caption = resources.GetString("checkEditRecipeTypeDevelopment.Properties.Caption");
        this.checkEditRecipeTypeDevelopment.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
        this.checkEditRecipeTypeDevelopment.Properties.RadioGroupIndex = 0;
        this.checkEditRecipeTypeDevelopment.TabStop = false;
        this.checkEditRecipeTypeDevelopment.CheckedChanged += new System.EventHandler(this.checkEditRecipeType_CheckedChanged);
        // 
        // panelImageDevelopment
        // 
        this.panelImageDevelopment.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(this.panelImageDevelopment, "panelImageDevelopment");
        this.panelImageDevelopment.Name = "panelImageDevelopment";
        this.panelImageDevelopment.Click += new System.EventHandler(this.panelImageDevelopment_Click);
        // 
        // panelControlDevelopment
        // 
        this.panelControlDevelopment.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlDevelopment.Controls.Add(this.panelImageDevelopment);
        this.panelControlDevelopment.Controls.Add(this.checkEditRecipeTypeDevelopment);
        resources.ApplyResources(this.panelControlDevelopment, "panelControlDevelopment");
        this.panelControlDevelopment.Name = "panelControlDevelopment";
        // 
        // panelControlMaster
        // 
        this.panelControlMaster.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlMaster.Controls.Add(this.panelImageMaster);
        this.panelControlMaster.Controls.Add(this.checkEditRecipeTypeMaster);
        resources.ApplyResources(this.panelControlMaster, "panelControlMaster");
        this.panelControlMaster.Name = "panelControlMaster";
        // 
        // panelImageMaster
        // 
        this.panelImageMaster.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(this.panelImageMaster, "panelImageMaster");
        this.panelImageMaster.Name = "panelImageMaster";
        this.panelImageMaster.Click += new System.EventHandler(this.panelImageMaster_Click);
        // 
        // panelControlProduced
        // 
        this.panelControlProduced.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlProduced.Controls.Add(this.panelImageProduced);
        this.panelControlProduced.Controls.Add(this.checkEditRecipeTypeProduction);
        resources.ApplyResources(this.panelControlProduced, "panelControlProduced");
        this.panelControlProduced.Name = "panelControlProduced";
        // 
        // panelImageProduced
        // 
        this.panelImageProduced.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(this.panelImageProduced, "panelImageProduced");
        this.panelImageProduced.Name = "panelImageProduced";
        this.panelImageProduced.Click += new System.EventHandler(this.panelImageProduction_Click);
        // 
        // panelControlInProduction
        // 
        this.panelControlInProduction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.panelControlInProduction.Controls.Add(this.panelImageInProduction);
        this.panelControlInProduction.Controls.Add(this.checkEditRecipeTypeProduced);
        resources.ApplyResources(this.panelControlInProduction, "panelControlInProduction");
        this.panelControlInProduction.Name = "panelControlInProduction";
        // 
        // panelImageInProduction
        // 
        this.panelImageInProduction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(this.panelImageInProduction, "panelImageInProduction");
        this.panelImageInProduction.Name = "panelImageInProduction";
        this.panelImageInProduction.Click += new System.EventHandler(this.panelImageInProduction_Click);
        // 
        // checkEditRecipeTypeProduced
        // 
        resources.ApplyResources(this.checkEditRecipeTypeProduced, "checkEditRecipeTypeProduced");
        this.checkEditRecipeTypeProduced.Name = "checkEditRecipeTypeProduced";
        this.checkEditRecipeTypeProduced.Properties.Caption = resources.GetString("checkEditRecipeTypeProduced.Properties.Caption");
        this.checkEditRecipeTypeProduced.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
        this.checkEditRecipeTypeProduced.Properties.RadioGroupIndex = 2;
        this.checkEditRecipeTypeProduced.TabStop = false;
        this.checkEditRecipeTypeProduced.CheckedChanged += new System.EventHandler(this.checkEditRecipeType_CheckedChanged);
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.panelControlInProduction);
        this.Controls.Add(this.labelControlType);
        this.Controls.Add(this.panelControlDevelopment);
        this.Controls.Add(this.panelControlMaster);
        this.Controls.Add(this.panelControlProduced);
        this.Name = "RecipeTypeSelectionControl";
        this.Resize += new System.EventHandler(this.RecipeTypeSelectionControl_Resize);
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeProduction.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeMaster.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeDevelopment.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelImageDevelopment)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlDevelopment)).EndInit();
        this.panelControlDevelopment.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelControlMaster)).EndInit();
        this.panelControlMaster.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelImageMaster)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlProduced)).EndInit();
        this.panelControlProduced.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelImageProduced)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.panelControlInProduction)).EndInit();
        this.panelControlInProduction.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.panelImageInProduction)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeTypeProduced.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

}
