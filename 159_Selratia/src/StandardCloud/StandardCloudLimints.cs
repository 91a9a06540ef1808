/*
 * Lets a user view and edit the color-difference tolerance for one standard sample under a chosen
 * difference formula, together with a borderline percentage, the formula's weighting factors and
 * the illuminant condition. LimitModel holds the sample and resolves its first limit. UpdateUI
 * copies that limit into the text boxes, and UpdateModel parses the boxes back into it, clamping
 * every number to 0..100. The lookup's item index decides which tolerance field and which
 * weighting boxes are in play, and UpdateTextBoxes relabels and shows or hides the boxes to match.
 * SetSample must come before anything that reads the limit, and listeners hear of edits through
 * the model's FireValueChanged, raised by Apply, by a formula change or by the public
 * FireValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Controls.UI;
using Selratia.Colorimetry;
using Selratia.Utils;

namespace Selratia.StandardCloud
{
    public partial class StandardCloudLimints : XtraUserControl
	{        
		/// <summary>
		/// One model instance for the control's lifetime; the LimitModel property hands out this
		/// same object, so outside code sees every value written into it.
		/// </summary>
		private readonly LimitModel model = new LimitModel();
        /// <summary>
        /// Order matters: a formula's position here is the ItemIndex tested by the switches in
        /// UpdateUI, UpdateModel and UpdateTextBoxes, so CIELAB is 0, CMC 1, E94 2, E2000 3 and
        /// HUNTER 4.
        /// </summary>
        private readonly string[] deltas = new string[] { "CIELAB", "CMC", "E94", "E2000", "HUNTER" };
        /// <summary>
        /// Tolerance shown when the selected field is null, and the value the weighting boxes are
        /// reset to when the formula changes.
        /// </summary>
        private const double defaultValue = 1.0d;
        /// <summary>
        /// Set only by UpdateTextBoxes; until that runs it holds the enum's default value.
        /// </summary>
        private DELTA_TYPE deltaType;

        public StandardCloudLimints()
		{
            InitializeComponent();
            LiteralsService.UntranslateLookUpEdits(this, lookUpEditColorDiff);
            // Runs after InitializeComponent because it fills the lookup and checkbox created
            // there; its EditValue assignment raises EditValueChanged, which returns early because
            // no sample is set yet.
            LoadColorDiff();
		}

        public LimitModel LimitModel
        {
            get { return model; }
        }

        public void SetSample(ISample sample)
        {           
            model.Sample = sample;            
            // UpdateUI runs before UpdateModel so the boxes first show the new sample's limit;
            // UpdateModel then writes them back, which clears every tolerance except the selected
            // formula's.
            UpdateUI();
            UpdateModel();
        }

        public void SetMaxValues(double max_dE, double max_CMC, double max_HUNTER, double max_E2000, double max_E94)
        {
            // Without auto limits the call is ignored and typed tolerances stay as they are. All
            // five fields are written whatever formula is selected, and UpdateUI shows only the
            // selected one; nothing is parsed back and no change is fired.
            if (checkBoxAutoLimits.Checked)
            {
                // Each tolerance is the maximum plus 0.01, so the two-decimal display never
                // rounds it below the largest difference.
                model.Limit.Sample_LimitsRow.dE_CIELab = max_dE + 0.01;
                model.Limit.Sample_LimitsRow.dCMC = max_CMC + 0.01;
                model.Limit.Sample_LimitsRow.dE_Hunter = max_HUNTER + 0.01;
                model.Limit.Sample_LimitsRow.dE_2000 = max_E2000 + 0.01;
                model.Limit.Sample_LimitsRow.dE_94 = max_E94 + 0.01;
                UpdateUI();
            }
        }
        
        private void UpdateUI()
		{
            double min = defaultValue;
            // Reads model.Limit, so a sample must already be set; the illuminant control is synced
            // from the limit's calculation condition.
            illuminantControl1.IlluminantModel.CoordCalcCondition = model.Limit.CoordCalcCondition;
            
            // BorderlinePercent may hold NaN; Math.Min and Math.Max pass
            // NaN through, so the box then shows the NaN symbol rather than a clamped number.
            double borderline = model.Limit.BorderlinePercent;
            borderline = Math.Min(100.00d, borderline);
            borderline = Math.Max(0.0d, borderline);
            textBoxBorderline.Text = borderline.ToString("##0.##");
            // set the color diff formula.
            switch (lookUpEditColorDiff.ItemIndex)
            {
                // Each case reads the tolerance field of the formula at that index; for example,
                // CMC with a stored dCMC of 150 shows "100". The default branch covers index 0 and
                // no selection.
                case 1:
                    min = model.Limit.Sample_LimitsRow.IsdCMCNull() ? min : (double)model.Limit.Sample_LimitsRow.dCMC;                     
                    break;
                case 4:                        
                    min = model.Limit.Sample_LimitsRow.IsdE_HunterNull() ? min : (double)model.Limit.Sample_LimitsRow.dE_Hunter;  
                    break;
                case 3:
                    min = model.Limit.Sample_LimitsRow.IsdE_2000Null() ? min : (double)model.Limit.Sample_LimitsRow.dE_2000;                     
                    break;
                case 2:
                    min = model.Limit.Sample_LimitsRow.IsdE_94Null() ? min : (double)model.Limit.Sample_LimitsRow.dE_94;
                    break;
                case 5:
                    min = model.Limit.Sample_LimitsRow.IsdFMC2Null() ? min : (double)model.Limit.Sample_LimitsRow.dFMC2;
                    break;
                default:
                    min = model.Limit.Sample_LimitsRow.IsdE_CIELabNull() ? min : (double)model.Limit.Sample_LimitsRow.dE_CIELab;                 
                    break;
            }
            // The shown tolerance is the stored value, or 1.0 when the field is null. A stored
            // 2.50 shows as 2.5; the result is then clamped to 0..100 and
            // printed with at most two decimals.
            min = Math.Min(100.00d, min);
            min = Math.Max(0.0d, min);
            textBoxColorDeltaE.Text = min.ToString("##0.##");
		}
        
        /// <summary>
        /// Parses with the current culture and clamps into minValue..maxValue: with 0..100, "250"
        /// gives 100, "-3" gives 0 and "abc" gives NaN, which callers treat as leaving the field
        /// unchanged.
        /// </summary>
        private static double GetDouble(string s, double minValue, double maxValue)
        {
            double i;
            if (double.TryParse(s, out i))
            {                
                i = Math.Min(maxValue, i);
                i = Math.Max(minValue, i);
                return i;
            }
            return double.NaN;                    
        }

        public void UpdateModel()
        {
            model.Limit.CoordCalcCondition = illuminantControl1.IlluminantModel.CoordCalcCondition;
            // All five tolerances are cleared first, so only the selected formula's survives; if
            // its box does not parse it stays null and UpdateUI later shows 1. dFMC2 and the
            // weighting factors are not cleared, so an unparsable weighting box keeps its previous
            // value.
            model.Limit.Sample_LimitsRow.SetdE_CIELabNull();
            model.Limit.Sample_LimitsRow.SetdCMCNull();
            model.Limit.Sample_LimitsRow.SetdE_HunterNull();
            model.Limit.Sample_LimitsRow.SetdE_2000Null();
            model.Limit.Sample_LimitsRow.SetdE_94Null();
            // Like the other fields, the borderline is written only when it parses.
            double d = GetDouble(textBoxBorderline.Text, 0.0d, 100.0d);
            if (!double.IsNaN(d))
            {
                model.Limit.BorderlinePercent = d;
            }
            // set the color diff formula.
            switch (lookUpEditColorDiff.ItemIndex)
            {
                // CMC takes the tolerance plus two weighting factors from K1 and K2; K3 is hidden
                // for CMC and is not read.
                case 1:
                    d = GetDouble(textBoxColorDeltaE.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dCMC = d;
                    }
                    d = GetDouble(textBoxK1.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dCMC_l = d;
                    }
                    d = GetDouble(textBoxK2.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dCMC_c = d;                        
                    }
                    break;
                // Hunter has no weighting factors, so only the tolerance box is read.
                case 4:                    
                    d = GetDouble(textBoxColorDeltaE.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_Hunter = d;
                    }
                    break;
                // E2000, and E94 below, read K1, K2 and K3 into kl, kc and kh respectively.
                case 3:
                    d = GetDouble(textBoxColorDeltaE.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_2000 = d;
                    }
                    d = GetDouble(textBoxK1.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_2000_kl = d;
                    }
                    d = GetDouble(textBoxK2.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_2000_kc = d;
                    }
                    d = GetDouble(textBoxK3.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_2000_kh = d;
                    }
                    break;
                case 2:
                    d = GetDouble(textBoxColorDeltaE.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_94 = d;
                    }
                    d = GetDouble(textBoxK1.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_94_kl = d;
                    }
                    d = GetDouble(textBoxK2.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_94_kc = d;
                    }
                    d = GetDouble(textBoxK3.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_94_kh = d;
                    }
                    break;
                // FMC2 likewise reads only the tolerance box.
                case 5:
                    d = GetDouble(textBoxColorDeltaE.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dFMC2 = d;                        
                    }
                    break;
                // Index 0 (CIELAB) and any unmatched index write dE_CIELab.
                default:
                    d = GetDouble(textBoxColorDeltaE.Text, 0.0d, 100.0d);
                    if (!double.IsNaN(d))
                    {
                        model.Limit.Sample_LimitsRow.dE_CIELab = d;
                    }
                    break;
            }                        
        }

        /// <summary>
        /// The formula chosen at the most recent UpdateTextBoxes call.
        /// </summary>
        public DELTA_TYPE StandardCloudDeltaType
        {
            get { return deltaType; }
        }

        public void LoadColorDiff()
        {
            lookUpEditColorDiff.Properties.DataSource = this.deltas;
            lookUpEditColorDiff.EditValue = deltas[0];
            // Five rows show the whole list without scrolling.
            lookUpEditColorDiff.Properties.DropDownRows = 5;
            // Auto limits start on, which disables the tolerance box; if this changes Checked, the
            // handler relabels the boxes without resetting the weighting values.
            checkBoxAutoLimits.Checked = true;
        }

        private void checkBoxAutoLimits_CheckedChanged(object sender, EventArgs e)
        {
            // Passing false keeps the weighting boxes' text; only the tolerance box's enabled
            // state and the labels are refreshed.
            UpdateTextBoxes(false);            
        }

        public IlluminantModel IlluminantModel
        {
            get { return illuminantControl1.IlluminantModel; }
        }

        private void lookUpEditColorDiff_EditValueChanged(object sender, EventArgs e)
        {                    
            // Changes before SetSample, such as the initial selection made in LoadColorDiff, are
            // ignored because the model has no limit to write to.
            if (model.Sample == null)
            {
                return;
            }
            // Resets K1..K3 to 1 before UpdateModel, so a new formula starts with weighting
            // factors of 1. The tolerance box keeps its text, so the number shown for the old
            // formula is written as the new formula's tolerance.
            UpdateTextBoxes(true);
            UpdateModel();
            model.FireValueChanged(null);
        }

        private void UpdateTextBoxes(bool limitTypeChanged)
        {
            bool isAutoLimitChecked = checkBoxAutoLimits.Checked;
            // With auto limits on, the tolerance comes from SetMaxValues, so typing into the box
            // is blocked.
            textBoxColorDeltaE.Enabled = !isAutoLimitChecked;           
            if (limitTypeChanged)
            {
                // defaultValue.ToString() uses the current culture and gives "1".
                textBoxK1.Text = defaultValue.ToString();
                textBoxK2.Text = defaultValue.ToString();
                textBoxK3.Text = defaultValue.ToString();                
            }
            switch (lookUpEditColorDiff.ItemIndex)
            {
                // Each case sets deltaType, the tolerance caption and the visible weighting rows:
                // none for Hunter, FMC2 and CIELAB, two for CMC, three for E94 and E2000.
                case 4:
                    this.deltaType = DELTA_TYPE.HUNTER;
                    labelColorLimitDeltaE.Text = Literals.Instance.GetLiteral("Delta dE_Hunter");
                    labelK1.Visible = false;
                    labelK2.Visible = false;
                    labelK3.Visible = false;
                    textBoxK1.Visible = false;
                    textBoxK2.Visible = false;
                    textBoxK3.Visible = false;                    
                    break;
                case 1:
                    this.deltaType = DELTA_TYPE.CMC;                    
                    labelColorLimitDeltaE.Text = Literals.Instance.GetLiteral("Limit dCMC");
                    labelK1.Visible = true;
                    labelK2.Visible = true;
                    labelK3.Visible = false;
                    labelK1.Text = Literals.Instance.GetLiteral("Limit dCMC_l");
                    labelK2.Text = Literals.Instance.GetLiteral("Limit dCMC_c");
                    textBoxK1.Visible = true;
                    textBoxK2.Visible = true;
                    textBoxK3.Visible = false;                    
                    break;
                case 3:
                    this.deltaType = DELTA_TYPE.E2000;
                    labelColorLimitDeltaE.Text = Literals.Instance.GetLiteral("Limit dE_2000");
                    labelK1.Text = Literals.Instance.GetLiteral("Limit dE_2000_kl");
                    labelK2.Text = Literals.Instance.GetLiteral("Limit dE_2000_kc");
                    labelK3.Text = Literals.Instance.GetLiteral("Limit dE_2000_kh");
                    labelK1.Visible = true;
                    labelK2.Visible = true;
                    labelK3.Visible = true;
                    textBoxK1.Visible = true;
                    textBoxK2.Visible = true;
                    textBoxK3.Visible = true;                    
                    break;
                case 2:
                    this.deltaType = DELTA_TYPE.E94;
                    labelColorLimitDeltaE.Text = Literals.Instance.GetLiteral("Limit dE_94");
                    labelK1.Text = Literals.Instance.GetLiteral("Limit dE_94_kl");
                    labelK2.Text = Literals.Instance.GetLiteral("Limit dE_94_kc");
                    labelK3.Text = Literals.Instance.GetLiteral("Limit dE_94_kh");
                    labelK1.Visible = true;
                    labelK2.Visible = true;
                    labelK3.Visible = true;
                    textBoxK1.Visible = true;
                    textBoxK2.Visible = true;
                    textBoxK3.Visible = true;                    
                    break;
                case 5:
                    this.deltaType = DELTA_TYPE.FMC2;
                    labelColorLimitDeltaE.Text = Literals.Instance.GetLiteral("FMC2");
                    labelK1.Visible = false;
                    labelK2.Visible = false;
                    labelK3.Visible = false;
                    textBoxK1.Visible = false;
                    textBoxK2.Visible = false;
                    textBoxK3.Visible = false;
                    break;
                default:
                    this.deltaType = DELTA_TYPE.CIELAB;
                    labelColorLimitDeltaE.Text = Literals.Instance.GetLiteral("Delta dE");
                    labelK1.Visible = false;
                    labelK2.Visible = false;
                    labelK3.Visible = false;
                    textBoxK1.Visible = false;
                    textBoxK2.Visible = false;
                    textBoxK3.Visible = false;
                    break;
            }
        }

        private void simpleButtonApply_Click(object sender, EventArgs e)
        {
            // Writes the boxes into the model before notifying, so listeners see the applied
            // values.
            UpdateModel();
            model.FireValueChanged(null);            
        }

        /// <summary>
        /// Notifies listeners without reading the boxes, which suits changes such as SetMaxValues
        /// that write the model but fire nothing.
        /// </summary>
        public void FireValueChanged()
        {
            model.FireValueChanged(null);
        }
	}

    /// <summary>
    /// Pairs a sample with its limit; setting Sample raises a change that carries the new sample.
    /// </summary>
    public class LimitModel : DataModel
	{
        private ISample sample;
        private ILimit limit;

        public ISample Sample
        {
            get { return sample; }
            set
            {
                sample = value;
                FireValueChanged(sample);
               }
        }

		public ILimit Limit
		{
			get
			{
				// Resolved again on every access: the first limit in the sample's enumeration is
				// returned, and when there is none a new one with the default calculation
				// condition is added. Sample must be set and must implement IStandard.
				if (sample != null)
				{
                    IEnumerator<ILimit> limits = ((IStandard)sample).LimitEnum;
					if (limits.MoveNext())
					{
						// The field only records the latest result; the getter never returns it
						// without enumerating again.
						this.limit = limits.Current;
						return this.limit;
					}
				}
                this.limit = ((IStandard)sample).AddLimit(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);
				return limit;
			}
		}
	}
}
