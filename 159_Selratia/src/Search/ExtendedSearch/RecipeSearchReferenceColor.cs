/*
 * A search panel where the user gives a reference color as L, a, b (or as chroma C and hue h) plus
 * a ΔE limit, and these values are written into the extended-search data row. PropagateData fills
 * the editors from the single reference-color row, and CollectData writes changed editor values
 * back. The a/b and C/h handlers convert each pair into the other, pass the values to the shade
 * view and recompute its spectrum. The flag inLabCalculation keeps the two conversions from
 * re-entering each other, and inInit suppresses recalculation and mode switching while data is
 * loaded. The three spectrum buttons set the controller to Spectrum mode and open the controller's
 * input forms, while editing any Lab field switches it back to Lab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Search.ExtendedSearch
{
	/// <summary>
	/// Zusammenfassung für RecipeSearchReferenceColor.
	/// </summary>
	public class RecipeSearchReferenceColor : RootControl
	{
		#region Konstanten f—r die Berechungen
		/// <summary>
		/// Round snaps values to this grid, and the handlers use it as the tolerance below which an
		/// editor is not rewritten.
		/// </summary>
		private const double RoundPrecision = 0.001;
		#endregion

		#region Hilfsvariable f—r die Berechnung
		/// <summary>
		/// True while a conversion handler runs, so the editor writes it makes do not run either
		/// handler again.
		/// </summary>
		private bool inLabCalculation;
		/// <summary>
		/// True while editors are being filled from data or from a sample, so spectrum
		/// recalculation and the Lab mode switch are skipped.
		/// </summary>
		private bool inInit;
		/// <summary>
		/// Cleared by the constructor without the permission; PropagateData ANDs it with the stored
		/// flag, so loaded data cannot tick the checkbox again.
		/// </summary>
		private bool referenceColorAllowed = true;
		#endregion

		#region Member
		private Selratia.Controls.LABCombiShadeView combiShadeView;
		private Selratia.Controls.UI.SnapSpinEdit spinEditL;
		private DevExpress.XtraEditors.CheckEdit checkEditUseColor;
		private Selratia.Controls.UI.SnapSpinEdit numericUpDownA;
		private Selratia.Controls.UI.SnapSpinEdit numericUpDownH;
		private Selratia.Controls.UI.SnapSpinEdit numericUpDownC;
		private Selratia.Controls.UI.SnapSpinEdit numericUpDownB;
		private Selratia.Controls.UI.SnapSpinEdit numericUpDownDeltaELimit;
		private DevExpress.XtraEditors.SimpleButton buttonManual;
		private DevExpress.XtraEditors.SimpleButton buttonStandard;
		private DevExpress.XtraEditors.SimpleButton buttonMeasure;
		private DevExpress.XtraEditors.GroupControl groupBoxPreview;
		private DevExpress.XtraEditors.GroupControl groupControlColorDefinition;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private readonly System.ComponentModel.Container components;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public RecipeSearchReferenceColor()
		{
            InitializeComponent();

            // Without an object factory the permission checks are skipped and every control stays
            // enabled and visible.
            if(ServiceLocator.ObjectFactory != null)
            {
                var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

                if (!principal.HasColibriPermission(Permission.SearchForReferenceColor))
                {
                    this.checkEditUseColor.Checked = false;
                    this.referenceColorAllowed = false;
                    this.groupControlColorDefinition.Enabled = false;
                    this.groupBoxPreview.Visible = false;
                }

                if (!principal.HasColibriPermission(Permission.MeasureAllowed))
                {
                    this.buttonMeasure.Visible = false;
                }
            }
        }

		#region Eventhandler
		private void numericUpDownAB_ValueChanged(object sender, EventArgs e)
		{
			if (!inLabCalculation)
			{
				inLabCalculation = true;
				double a = (double) numericUpDownA.Value;
				double b = (double) numericUpDownB.Value;

				// Chroma is the length of (a, b), rounded. For example, a=3 and b=4 give c=5. The
				// editor is only written when it differs by at least 0.001, which avoids a
				// needless change event.
				double c = Round(Math.Sqrt(a*a + b*b));
				if (Math.Abs((double) numericUpDownC.Value - c) >= RoundPrecision)
				{
					numericUpDownC.Value = (decimal) c;
				}

				double h;
				// Atan2 is turned into degrees and moved into 0..360. For example, a=1 and b=-1
				// give -45°, and (360-45)%360 = 315. When a is 0 the hue is fixed at 90, or at 270
				// for negative b, so a=b=0 yields 90.
				if (a != 0.0)
				{
					h = Round((360.0 + Math.Atan2(b, a)*180.0/Math.PI) % 360.0);
				}
				else
				{
					h = b < 0.0 ? 270.0 : 90.0;
				}
				if (Math.Abs((double) numericUpDownH.Value - h) >= RoundPrecision)
				{
					numericUpDownH.Value = (decimal) h;
				}

				// Only the component whose editor fired is sent to the shade view. Leave events
				// also come here, and there the sender matches neither editor.
				if (sender == numericUpDownA)
				{
					combiShadeView.A = a;
				}

				if (sender == numericUpDownB)
				{
					combiShadeView.B = b;
				}

				if (!inInit)
				{
					combiShadeView.CalcSpectrumFromLab();
				}
				inLabCalculation = false;
			}
		}

		private void numericUpDownCH_ValueChanged(object sender, EventArgs e)
		{
			if (!inLabCalculation)
			{
				inLabCalculation = true;
				double c = (double) numericUpDownC.Value;
				double h = (double) numericUpDownH.Value;
					
				// The inverse conversion is a = c·cos h and b = c·sin h. For example, c=5 and h=90
				// give b=5, and the rounding turns the tiny cosine residue into an exact 0.
				double a = Round(c*Math.Cos(h*Math.PI/180.0));
				if (Math.Abs((double) numericUpDownA.Value - a) >= RoundPrecision)
				{
					numericUpDownA.Value = (decimal) a;
					combiShadeView.A = a;
				}

				double b = Round(c*Math.Sin(h*Math.PI/180.0));
				if (Math.Abs((double) numericUpDownB.Value - b) >= RoundPrecision)
				{
					numericUpDownB.Value = (decimal) b;
					combiShadeView.B = b;
				}

				if (!inInit)
				{
					combiShadeView.CalcSpectrumFromLab();
				}
				inLabCalculation = false;
			}
		}

		/// <summary>
		/// There is no inLabCalculation guard here, because L is never derived from the other
		/// fields.
		/// </summary>
		private void spinEditL_EditValueChanged(object sender, EventArgs e)
		{
			double l = (double) spinEditL.Value;
			combiShadeView.L = l;
			if (!inInit)
			{
				combiShadeView.CalcSpectrumFromLab();
			}
		}

		/// <summary>
		/// Each column is assigned only when its value differs, so unchanged columns of the data
		/// row are left untouched.
		/// </summary>
		internal override void CollectData()
		{
			// take data from fields
            ExtendedSearchDS.ReferenceColorRow boRow = SearchController.ExtendedSearchBO.ReferenceColorSet.ReferenceColor.DataRow;

			if (boRow.L != (double) spinEditL.Value)
			{
				boRow.L = (double) spinEditL.Value;
			}

			if (boRow.a != (double) numericUpDownA.Value)
			{
				boRow.a = (double) numericUpDownA.Value;
			}

			if (boRow.b != (double) numericUpDownB.Value)
			{
				boRow.b = (double) numericUpDownB.Value;
			}

			if (boRow.DeltaEmax != (double) numericUpDownDeltaELimit.Value)
			{
				boRow.DeltaEmax = (double) numericUpDownDeltaELimit.Value;
			}

			if (boRow.IncludeInSearch != checkEditUseColor.Checked)
			{
				boRow.IncludeInSearch = checkEditUseColor.Checked;
			}
		}
        
		internal override bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Gives the shade view the controller's sample, subscribes to controller state changes,
		/// and then loads the editors from the data row.
		/// </summary>
		private void OnControllerChanged(object sender, EventArgs e)
		{
			combiShadeView.SampleBO = SearchController.SampleBO;
			SearchController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(State_StateChanged);

			PropagateData();
		}

		private void State_StateChanged(object sender, StateChangedEventArgs e)
		{
			// Only a change of the sample key matters here. The view takes Lab from the new
			// spectrum, and the editors are filled with inInit set, so C/h follow but no spectrum
			// is recalculated and the mode stays.
			if (e.Key == "SearchController.SampleBO")
			{
				combiShadeView.SampleBO = SearchController.SampleBO;
				combiShadeView.RedrawSpectrum();
				combiShadeView.CalcLabFromSpectrum();

				inInit = true;
				numericUpDownA.EditValue = combiShadeView.A;
				numericUpDownB.EditValue = combiShadeView.B;
				spinEditL.EditValue = combiShadeView.L;
				inInit = false;
			}
		}

		internal override void PropagateData()
		{
			inInit = true;

			ExtendedSearchBo searchController = SearchController.ExtendedSearchBO;
			ExtendedSearchDS.ReferenceColorDataTable table = searchController.ReferenceColorSet.DataTable;

			// The editors are only loaded when exactly one row exists; otherwise they keep their
			// values and inInit is reset before returning.
			if (table == null || table.Count != 1)
			{
				inInit = false;
				return;
			}

			ExtendedSearchDS.ReferenceColorRow row = searchController.ReferenceColorSet.ReferenceColor.DataRow;

			checkEditUseColor.Checked = row.IncludeInSearch && referenceColorAllowed;
			spinEditL.EditValue = row.L;
			numericUpDownA.EditValue = row.a;
			numericUpDownB.EditValue = row.b;
			numericUpDownDeltaELimit.EditValue = row.DeltaEmax;

			// In Lab mode the spectrum is derived from the Lab values just loaded. Otherwise the
			// controller's sample spectrum is shown.
			inInit = false;

			if (SearchController.CalculationMode == ReferenceColor.CalculationModeEnum.Lab)
			{
				combiShadeView.CalcSpectrumFromLab();
			}
			else
			{
                combiShadeView.SampleBO = SearchController.SampleBO;
			}

			combiShadeView.RedrawSpectrum();
		}

		private void buttonMeasure_Click(object sender, EventArgs e)
		{
		    // WantToSwitchFromLABToSpectra returns true, so each button switches to Spectrum mode
		    // and then opens its form.
		    if (WantToSwitchFromLABToSpectra())
		    {
		        SearchController.CalculationMode =
		            ReferenceColor.CalculationModeEnum.Spectrum;

		        SearchController.ToSpectrumMeasureForm();
		    }
		}

		private void buttonManual_Click(object sender, EventArgs e)
		{
		    if (WantToSwitchFromLABToSpectra())
		    {
		        SearchController.CalculationMode =
		            ReferenceColor.CalculationModeEnum.Spectrum;

		        SearchController.ToManualSpectrumInputForm();
		    }
		}

	    private void buttonStandard_Click(object sender, EventArgs e)
	    {
	        if (WantToSwitchFromLABToSpectra())
	        {
	            SearchController.CalculationMode =
	                ReferenceColor.CalculationModeEnum.Spectrum;

	            SearchController.ToCatalogShadeSelection();
	        }
	    }

	    protected bool WantToSwitchFromLABToSpectra()
	    {
	        return true;
	    }
		#endregion

		/// <summary>
		/// When the user edits any L, a, b, C or h editor while in Spectrum mode, the mode changes
		/// to Lab; loading under inInit does not count as an edit.
		/// </summary>
		private void labch_EditValueChanging(object sender, ChangingEventArgs e)
		{
			if (searchController.CalculationMode == ReferenceColor.CalculationModeEnum.Spectrum
				&& !inInit)
			{
				searchController.CalculationMode = ReferenceColor.CalculationModeEnum.Lab;
			}
			if (searchController.CalculationMode == ReferenceColor.CalculationModeEnum.Spectrum
				&& !inInit)
			{
				searchController.CalculationMode = ReferenceColor.CalculationModeEnum.Lab;
			}
		}

		/// <summary>
		/// The checkbox enables or disables all editors, buttons and the shade view together.
		/// </summary>
		private void checkEditUseColor_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = checkEditUseColor.Checked;
			spinEditL.Enabled = enabled;
			numericUpDownA.Enabled = enabled;
			numericUpDownB.Enabled = enabled;
			numericUpDownC.Enabled = enabled;
			numericUpDownH.Enabled = enabled;
			numericUpDownDeltaELimit.Enabled = enabled;
			buttonMeasure.Enabled = enabled;
			buttonManual.Enabled = enabled;
			buttonStandard.Enabled = enabled;
			combiShadeView.Enabled = enabled;
		}

		#region Dispose


		/// <summary>
		/// Rounds to the nearest multiple of 0.001, with midpoints away from zero. For example,
		/// 5.00004 becomes 5000.04, then 5000, then 5.0.
		/// </summary>
		public static double Round(double value)
		{
			value = Math.Round(value/RoundPrecision, MidpointRounding.AwayFromZero) * RoundPrecision;
			return value;
		}
		
		/// <summary>
		/// R‰umen Sie alle verwendeten Ressourcen auf.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode fŸr die Designerunterstützung.
		/// Der Inhalt der Methode muss mit dem Code-Editor nicht geŠndert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSearchReferenceColor));
            DevExpress.XtraEditors.LabelControl label1;
            this.groupControlColorDefinition = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxPreview = new DevExpress.XtraEditors.GroupControl();
            this.combiShadeView = new Selratia.Controls.LABCombiShadeView();
            this.buttonStandard = new DevExpress.XtraEditors.SimpleButton();
            this.buttonMeasure = new DevExpress.XtraEditors.SimpleButton();
            this.numericUpDownDeltaELimit = new Selratia.Controls.UI.SnapSpinEdit();
            this.numericUpDownH = new Selratia.Controls.UI.SnapSpinEdit();
            this.checkEditUseColor = new DevExpress.XtraEditors.CheckEdit();
            this.buttonManual = new DevExpress.XtraEditors.SimpleButton();
            this.numericUpDownC = new Selratia.Controls.UI.SnapSpinEdit();
            this.spinEditL = new Selratia.Controls.UI.SnapSpinEdit();
            this.numericUpDownB = new Selratia.Controls.UI.SnapSpinEdit();
            this.numericUpDownA = new Selratia.Controls.UI.SnapSpinEdit();
            label1 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label2 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label3 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label4 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label5 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl label6 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColorDefinition)).BeginInit();
            this.groupControlColorDefinition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPreview)).BeginInit();
            this.groupBoxPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeltaELimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownB.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownA.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTipController
            // 
            this.toolTipController.Appearance.Font = new System.Drawing.Font("Tahoma", 9F);
            this.toolTipController.Appearance.Options.UseFont = true;
            // 
            // label1
            // 
            label1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label1.Appearance.Options.UseFont = true;
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            label2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label2.Appearance.Options.UseFont = true;
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            label3.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label3.Appearance.Options.UseFont = true;
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label4.Appearance.Options.UseFont = true;
            label4.Name = "label4";
            // 
            // label5
            // 
            label5.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label5.Appearance.Options.UseFont = true;
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label6
            // 
            label6.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label6.Appearance.Options.UseFont = true;
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // groupControlColorDefinition
            // 
            resources.ApplyResources(this.groupControlColorDefinition, "groupControlColorDefinition");
            this.groupControlColorDefinition.Controls.Add(this.groupBoxPreview);
            this.groupControlColorDefinition.Controls.Add(this.buttonStandard);
            this.groupControlColorDefinition.Controls.Add(this.buttonMeasure);
            this.groupControlColorDefinition.Controls.Add(this.numericUpDownDeltaELimit);
            this.groupControlColorDefinition.Controls.Add(this.numericUpDownH);
            this.groupControlColorDefinition.Controls.Add(this.checkEditUseColor);
            this.groupControlColorDefinition.Controls.Add(label4);
            this.groupControlColorDefinition.Controls.Add(this.buttonManual);
            this.groupControlColorDefinition.Controls.Add(label1);
            this.groupControlColorDefinition.Controls.Add(this.numericUpDownC);
            this.groupControlColorDefinition.Controls.Add(this.spinEditL);
            this.groupControlColorDefinition.Controls.Add(label3);
            this.groupControlColorDefinition.Controls.Add(label2);
            this.groupControlColorDefinition.Controls.Add(this.numericUpDownB);
            this.groupControlColorDefinition.Controls.Add(label6);
            this.groupControlColorDefinition.Controls.Add(label5);
            this.groupControlColorDefinition.Controls.Add(this.numericUpDownA);
            this.groupControlColorDefinition.Name = "groupControlColorDefinition";
            // 
            // groupBoxPreview
            // 
            resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
            this.groupBoxPreview.Controls.Add(this.combiShadeView);
            this.groupBoxPreview.Name = "groupBoxPreview";
            // 
            // combiShadeView
            // 
            this.combiShadeView.A = 0;
            resources.ApplyResources(this.combiShadeView, "combiShadeView");
            this.combiShadeView.B = 0;
            this.combiShadeView.L = 0;
            this.combiShadeView.Name = "combiShadeView";
            this.combiShadeView.SampleBO = null;
            // 
            // buttonStandard
            // 
            resources.ApplyResources(this.buttonStandard, "buttonStandard");
            this.buttonStandard.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonStandard.Appearance.Options.UseFont = true;
            this.buttonStandard.Name = "buttonStandard";
            this.buttonStandard.Click += new System.EventHandler(this.buttonStandard_Click);
            // 
            // buttonMeasure
            // 
            resources.ApplyResources(this.buttonMeasure, "buttonMeasure");
            this.buttonMeasure.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMeasure.Appearance.Options.UseFont = true;
            this.buttonMeasure.Name = "buttonMeasure";
            this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
            // 
            // numericUpDownDeltaELimit
            // 
            this.numericUpDownDeltaELimit.DoubleValue = 5;
            resources.ApplyResources(this.numericUpDownDeltaELimit, "numericUpDownDeltaELimit");
            this.numericUpDownDeltaELimit.Name = "numericUpDownDeltaELimit";
            this.numericUpDownDeltaELimit.Properties.AccessibleDescription = resources.GetString("numericUpDownDeltaELimit.Properties.AccessibleDescription");
            this.numericUpDownDeltaELimit.Properties.AccessibleName = resources.GetString("numericUpDownDeltaELimit.Properties.AccessibleName");
            this.numericUpDownDeltaELimit.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownDeltaELimit.Properties.Appearance.Options.UseFont = true;
            this.numericUpDownDeltaELimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numericUpDownDeltaELimit.Properties.DisplayFormat.FormatString = "##0.###";
            this.numericUpDownDeltaELimit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownDeltaELimit.Properties.EditFormat.FormatString = "##0.###";
            this.numericUpDownDeltaELimit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownDeltaELimit.Properties.Mask.EditMask = resources.GetString("numericUpDownDeltaELimit.Properties.Mask.EditMask");
            this.numericUpDownDeltaELimit.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // numericUpDownH
            // 
            this.numericUpDownH.DoubleValue = 0;
            resources.ApplyResources(this.numericUpDownH, "numericUpDownH");
            this.numericUpDownH.Name = "numericUpDownH";
            this.numericUpDownH.Properties.AccessibleDescription = resources.GetString("numericUpDownH.Properties.AccessibleDescription");
            this.numericUpDownH.Properties.AccessibleName = resources.GetString("numericUpDownH.Properties.AccessibleName");
            this.numericUpDownH.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownH.Properties.Appearance.Options.UseFont = true;
            this.numericUpDownH.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numericUpDownH.Properties.DisplayFormat.FormatString = "##0.###";
            this.numericUpDownH.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownH.Properties.EditFormat.FormatString = "##0.###";
            this.numericUpDownH.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownH.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.numericUpDownH.Properties.Mask.EditMask = resources.GetString("numericUpDownH.Properties.Mask.EditMask");
            this.numericUpDownH.Properties.MaxValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.numericUpDownH.ValueChanged += new System.EventHandler(this.numericUpDownCH_ValueChanged);
            this.numericUpDownH.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.labch_EditValueChanging);
            this.numericUpDownH.Leave += new System.EventHandler(this.numericUpDownCH_ValueChanged);
            // 
            // checkEditUseColor
            // 
            resources.ApplyResources(this.checkEditUseColor, "checkEditUseColor");
            this.checkEditUseColor.Name = "checkEditUseColor";
            this.checkEditUseColor.Properties.AccessibleDescription = resources.GetString("checkEditUseColor.Properties.AccessibleDescription");
            this.checkEditUseColor.Properties.AccessibleName = resources.GetString("checkEditUseColor.Properties.AccessibleName");
            this.checkEditUseColor.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkEditUseColor.Properties.Appearance.Options.UseFont = true;
            this.checkEditUseColor.Properties.Caption = resources.GetString("checkEditUseColor.Properties.Caption");
            this.checkEditUseColor.CheckedChanged += new System.EventHandler(this.checkEditUseColor_CheckedChanged);
            // 
            // buttonManual
            // 
            resources.ApplyResources(this.buttonManual, "buttonManual");
            this.buttonManual.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonManual.Appearance.Options.UseFont = true;
            this.buttonManual.Name = "buttonManual";
            this.buttonManual.Click += new System.EventHandler(this.buttonManual_Click);
            // 
            // numericUpDownC
            // 
            this.numericUpDownC.DoubleValue = 0;
            resources.ApplyResources(this.numericUpDownC, "numericUpDownC");
            this.numericUpDownC.Name = "numericUpDownC";
            this.numericUpDownC.Properties.AccessibleDescription = resources.GetString("numericUpDownC.Properties.AccessibleDescription");
            this.numericUpDownC.Properties.AccessibleName = resources.GetString("numericUpDownC.Properties.AccessibleName");
            this.numericUpDownC.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownC.Properties.Appearance.Options.UseFont = true;
            this.numericUpDownC.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numericUpDownC.Properties.DisplayFormat.FormatString = "##0.###";
            this.numericUpDownC.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownC.Properties.EditFormat.FormatString = "##0.###";
            this.numericUpDownC.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownC.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.numericUpDownC.Properties.Mask.EditMask = resources.GetString("numericUpDownC.Properties.Mask.EditMask");
            this.numericUpDownC.Properties.MaxValue = new decimal(new int[] {
            182,
            0,
            0,
            0});
            this.numericUpDownC.ValueChanged += new System.EventHandler(this.numericUpDownCH_ValueChanged);
            this.numericUpDownC.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.labch_EditValueChanging);
            this.numericUpDownC.Leave += new System.EventHandler(this.numericUpDownCH_ValueChanged);
            // 
            // spinEditL
            // 
            this.spinEditL.DoubleValue = 25;
            resources.ApplyResources(this.spinEditL, "spinEditL");
            this.spinEditL.Name = "spinEditL";
            this.spinEditL.Properties.AccessibleDescription = resources.GetString("spinEditL.Properties.AccessibleDescription");
            this.spinEditL.Properties.AccessibleName = resources.GetString("spinEditL.Properties.AccessibleName");
            this.spinEditL.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.spinEditL.Properties.Appearance.Options.UseFont = true;
            this.spinEditL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditL.Properties.DisplayFormat.FormatString = "##0.###";
            this.spinEditL.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditL.Properties.EditFormat.FormatString = "##0.###";
            this.spinEditL.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditL.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.spinEditL.Properties.Mask.EditMask = resources.GetString("spinEditL.Properties.Mask.EditMask");
            this.spinEditL.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditL.EditValueChanged += new System.EventHandler(this.spinEditL_EditValueChanged);
            this.spinEditL.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.labch_EditValueChanging);
            // 
            // numericUpDownB
            // 
            this.numericUpDownB.DoubleValue = 0;
            resources.ApplyResources(this.numericUpDownB, "numericUpDownB");
            this.numericUpDownB.Name = "numericUpDownB";
            this.numericUpDownB.Properties.AccessibleDescription = resources.GetString("numericUpDownB.Properties.AccessibleDescription");
            this.numericUpDownB.Properties.AccessibleName = resources.GetString("numericUpDownB.Properties.AccessibleName");
            this.numericUpDownB.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownB.Properties.Appearance.Options.UseFont = true;
            this.numericUpDownB.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numericUpDownB.Properties.DisplayFormat.FormatString = "##0.###";
            this.numericUpDownB.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownB.Properties.EditFormat.FormatString = "##0.###";
            this.numericUpDownB.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownB.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.numericUpDownB.Properties.Mask.EditMask = resources.GetString("numericUpDownB.Properties.Mask.EditMask");
            this.numericUpDownB.Properties.MaxValue = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.numericUpDownB.Properties.MinValue = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
            this.numericUpDownB.ValueChanged += new System.EventHandler(this.numericUpDownAB_ValueChanged);
            this.numericUpDownB.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.labch_EditValueChanging);
            this.numericUpDownB.Leave += new System.EventHandler(this.numericUpDownAB_ValueChanged);
            // 
            // numericUpDownA
            // 
            this.numericUpDownA.DoubleValue = 0;
            resources.ApplyResources(this.numericUpDownA, "numericUpDownA");
            this.numericUpDownA.Name = "numericUpDownA";
            this.numericUpDownA.Properties.AccessibleDescription = resources.GetString("numericUpDownA.Properties.AccessibleDescription");
            this.numericUpDownA.Properties.AccessibleName = resources.GetString("numericUpDownA.Properties.AccessibleName");
            this.numericUpDownA.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownA.Properties.Appearance.Options.UseFont = true;
            this.numericUpDownA.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numericUpDownA.Properties.DisplayFormat.FormatString = "##0.###";
            this.numericUpDownA.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownA.Properties.EditFormat.FormatString = "##0.###";
            this.numericUpDownA.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.numericUpDownA.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.numericUpDownA.Properties.Mask.EditMask = resources.GetString("numericUpDownA.Properties.Mask.EditMask");
            this.numericUpDownA.Properties.MaxValue = new decimal(new int[] {
            127,
            0,
            0,
            0});
            this.numericUpDownA.Properties.MinValue = new decimal(new int[] {
            128,
            0,
            0,
            -2147483648});
            this.numericUpDownA.ValueChanged += new System.EventHandler(this.numericUpDownAB_ValueChanged);
            this.numericUpDownA.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.labch_EditValueChanging);
            this.numericUpDownA.Leave += new System.EventHandler(this.numericUpDownAB_ValueChanged);
            // 
            // RecipeSearchReferenceColor
            // 
            this.Controls.Add(this.groupControlColorDefinition);
            this.Name = "RecipeSearchReferenceColor";
            resources.ApplyResources(this, "$this");
            this.ControllerChanged += new System.EventHandler(this.OnControllerChanged);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColorDefinition)).EndInit();
            this.groupControlColorDefinition.ResumeLayout(false);
            this.groupControlColorDefinition.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPreview)).EndInit();
            this.groupBoxPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.combiShadeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeltaELimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownC.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownB.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownA.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
