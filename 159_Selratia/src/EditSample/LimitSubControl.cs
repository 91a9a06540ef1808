/*
 * Builds a panel of labelled numeric editors for one group of limit attributes at run time, then
 * sizes itself to fit them. After construction, Init2 fills the designer-created groupControl with
 * one of two layouts: a single CustomBreakdownLevelControl for breakdown-level groups, or one row
 * per attribute plus an optional row of parameter fields. Init2 then stacks the visible side
 * buttons and sets Size. Each editor is named after its field, so GetAttribute,
 * ShowHideInnerLimitTextFields and the breakdown-limit getters later find controls inside
 * groupControl by name or by type. Editor changes raise ValueChanged, and the remove, up and down
 * buttons raise RemoveClicked, UpClicked and DownClicked for the hosting form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using DevExpress.XtraEditors;
using Selratia.Framework.Windows;

namespace Selratia.EditSample
{
	public class LimitSubControl : DevExpress.XtraEditors.XtraUserControl
	{
		#region Constants
	#pragma warning disable 0169
	    /// <summary>
	    /// Resolved once from the service locator and null when ObjectFactory is null, which is why
	    /// every logging call in this class goes through ?. and is then skipped.
	    /// </summary>
	    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
	#pragma warning restore 0169
		private static readonly Literals Lit = Literals.Instance;
		/// <summary>
		/// Layout metrics in pixels used by Init2: a row starts at x 8 with a 120-wide label plus a
		/// 2-pixel gap, so the first field of a row sits at 130 and the next at 130 + 65 + 2 = 197.
		/// </summary>
		public const int LabelStartXDefault = 8;
		public const int StartYDefault = 8;
		public const int LabelWidthDefault = 120;
		/// <summary>
		/// A height of -1 means not yet known. Init2 takes the real height from the first label or
		/// editor it creates; labelHeight is then kept for all later rows, while fieldHeight is
		/// reset for each attribute row.
		/// </summary>
		public const int LabelHeightDefault = -1;
		public const int FieldHeightDefault = -1;
		public const int XGapDefault = 2;
		public const int YLineSpacingDefault = 2;
		public const int FieldWidthDefault = 65;
		/// <summary>
		/// Parameter row metrics: each parameter gets a 12-wide label followed by a 45-wide editor.
		/// </summary>
		public const int ParameterWidthDefault = 45;
		public const int ParameterLabelWidthDefault = 12;
	    #endregion

	    #region Members

		/// <summary>
		/// Both fields stay null until Init2 runs, so AttributeNames, AttributeGroup and
		/// ShowHideInnerLimitTextFields only give useful results after it.
		/// </summary>
		private IList<string> fieldNames = null;
		private AttributeGroup attributeGroup = null;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControl;
		private DevExpress.XtraEditors.SimpleButton simpleButtonRemove;
		private DevExpress.XtraEditors.SimpleButton simpleButtonDown;
		private DevExpress.XtraEditors.SimpleButton simpleButtonUp;

		#endregion

		#region Constructors - Finalizers

		public LimitSubControl()
		{
			InitializeComponent();
		}

		#endregion

        #region Events

        /// <summary>
        /// Fired through FireValueChanged for every value change in any generated editor, with this
        /// control as sender rather than the editor.
        /// </summary>
        public EventHandler ValueChanged;

        private void FireValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }
        #endregion

		#region properties

        public event EventHandler RemoveClicked;
        /// <summary>
        /// Up and down clicks carry an UpDownClickedEventArgs whose DIRECTION tells the handler
        /// which way to move this control.
        /// </summary>
        public delegate void UpDownClickedEventHandler(object sender, UpDownClickedEventArgs e);
        public event UpDownClickedEventHandler DownClicked;
        public event UpDownClickedEventHandler UpClicked;

		/// <summary>
		/// buttons on right side ( button & updown control)
		/// </summary>
		[System.ComponentModel.DefaultValue(false), System.ComponentModel.Category("LimitSubControl")]
		public bool HasRemoveButton
		{
			// Write-only. Init2 reads the button's Visible state when it stacks the buttons and
			// adds their width, so a change made after Init2 does not resize the control.
			set
			{
				this.simpleButtonRemove.Visible = value;
			}
		}

		[System.ComponentModel.DefaultValue(false), System.ComponentModel.Category("LimitSubControl")]
		public bool HasUpButton
		{
			// When the remove button is also visible, Init2 moves the up button directly below it.
			set
			{
				this.simpleButtonUp.Visible = value;
			}
		}

		[System.ComponentModel.DefaultValue(false), System.ComponentModel.Category("LimitSubControl")]
        public bool HasDownButton
		{
			set
			{
				this.simpleButtonDown.Visible = value;
			}
		}

        [System.ComponentModel.DefaultValue(null), System.ComponentModel.Category("LimitSubControl")]
        public AttributeGroup AttributeGroup { get { return this.attributeGroup; } }

        #endregion

		// for some limits not all of the 12 fields are used the raster must be reduced to the used fields
		// attributesCount = number of fields in the limits i.e. lower ,upper, tolerance = attributesCount = 3
		// and for each attributes the maximum of 3 limit block must be shown: 
		// i.e. for number limits the block for lower /upper + block for tolerance
		private static int[] GetColumnsLayout(int attributesCount, DELTA_TYPE limitType)
		{
			// A known limit type decides the column pattern outright; only unknown types fall
			// through to the count table. For example, DELTA_E always yields eight entries,
			// whatever attributesCount is.
			switch (limitType)
			{
				case DELTA_TYPE.DensityIsoE:
				case DELTA_TYPE.DotGain:
				// TONE_VALUE_INCREASE of another version: the tone value increase is DotGain here (the domain's DeltaAttributeType.ToneValueIncrease), the label above
				case DELTA_TYPE.SPOT_COLOR_DENSITY:
				case DELTA_TYPE.DeltaSpotColorToneValue:
				case DELTA_TYPE.MidToneSpread:
					return new int[] { 0, 1 };

				case DELTA_TYPE.DELTA_L_STAR:
				case DELTA_TYPE.DELTA_L_CHANNEL:
					return new int[] { 0, 1, 0, 1, 2, 3 };

				case DELTA_TYPE.DELTA_E:
					return new int[] { 0, 1, 0, 1, 2, 3, 4, 5 };

				case DELTA_TYPE.COLOR_RATIO:
					return new int[] { 0, 1, 0, 1 };

				case DELTA_TYPE.FOGGING:
				case DELTA_TYPE.HUE:
					return new int[] { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3 };

				default:
					Log?.DebugFormat("GetColumnsLayout: limitType not found -> trying with attributesCount: {0} -> {1}", new object[] { limitType, attributesCount });
					break;
			}

			// Fallback by count: 3 attributes give {0, 0, 1}, so the first two share column 0.
			// Counts without an entry, including 0, get the identity sequence, so 7 gives
			// {0,...,6} and 0 gives an empty array.
			switch (attributesCount)
			{
				case 1:
					return new int[] { 0 };
				case 2:
					return new int[] { 0, 0 };
				case 3:
					return new int[] { 0, 0, 1 };

				case 4:
					return new int[] { 0, 0, 1, 2 };

				case 5:
					return new int[] { 0, 1, 0, 1, 0 };

				case 6:
					return new int[] { 0, 1, 0, 1, 0, 1 };

				case 12:
					return new int[] { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3 };

				default:
					Log?.DebugFormat("GetColumnsLayout: attributesCount not found in raster -> trying with attributesCount: {0}", new object[] { attributesCount });
					int[] layout = new int[attributesCount];
					for (int i = 0; i < attributesCount; i++)
					{
						layout[i] = i;
					}
					return layout;
			}
		}

		#region methods
		/// <summary>
		/// Places the controls and then sets Size from the widest and lowest things placed. limit
		/// must not be null, because IsJobLimit, the limit blob and the attribute array are all
		/// read from it.
		/// </summary>
		public void Init2(AttributeGroup theAttributeGroup, IList<string> theFieldNames,
            ICollection<string> parameters, DELTA_TYPE limitType, ILimit limit)
		{
			Log?.DebugFormat("LimitSubControl Init2 {0} {1} {2}", limitType, theAttributeGroup, theFieldNames);

			// For job limits, fields that are also parameters are left out of the attribute rows,
			// and the parameter row is not built at all.
			bool isJobLimit = limit.IsJobLimit;

			this.fieldNames = theFieldNames;
			this.attributeGroup = theAttributeGroup;
			string attributeName = this.attributeGroup.Name;

			string text = Lit.GetLiteral("LIMIT") + " " + Lit.GetLiteral(attributeName);

			Log?.DebugFormat("Init LimitSubControl: {0}", text);

			groupControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

			int[] layout = GetColumnsLayout(theFieldNames.Count, limitType);

			int startY = StartYDefault;
			int labelHeight = LabelHeightDefault;
			int fieldHeight = FieldHeightDefault;

			// maxWidth tracks the right edge of the furthest control placed. tabIndex numbers the
			// editors in creation order from 1, attribute rows first and parameters last.
			int maxWidth = 10;
			int tabIndex = 1;


			// Breakdown-level groups get one fixed 388 by 150 CustomBreakdownLevelControl instead
			// of editor rows. The group's DeltaType must be one that
			// GetCustomBreakdownLevelLimitFactory maps, or that call throws.
			if (attributeGroup.IsBreakdownLevelLimit())
			{
				// only one FieldName
				int fieldStartX = LabelStartXDefault;
				ICustomBreakdownLevelLimitFactory factory = GetCustomBreakdownLevelLimitFactory(attributeGroup.DeltaType);
				var c = new CustomBreakdownLevelControl(
                    limit.GetLimitBlob().GetBreakdownLimits(attributeGroup.DeltaType),
                    limit, factory, attributeGroup.DeltaType);
				c.Size = new System.Drawing.Size(388, 150);

				// fieldHeight is still -1 here, so it takes the control's height after the Size
				// above. With a height of 150, the next free y is 8 + 150 + 2 = 160.
				if (fieldHeight < 0)
				{
					fieldHeight = Math.Max(fieldHeight, c.Height);
				}
				c.SetBounds(fieldStartX, startY + 3, 388, 150);
                groupControl.Controls.Add(c);

				// The right edge becomes 8 + 390 = 398, which is what maxWidth records.
				fieldStartX += 390;

				labelHeight = -1;
				maxWidth = Math.Max(maxWidth, fieldStartX);

				// Row height and vertical gap
				startY += Math.Max(fieldHeight, labelHeight);
				startY += YLineSpacingDefault;
			}
			else
			{
                // The group's attribute indices are cast to int to pick entries from this array,
                // so each index must lie inside it.
                ILimitAttribute[] attrs = LimitAttribute.GetAllLimitAttributes(limit);
				// One row per BasicLimit
                foreach (LimitAttribute.AttributeIndex attrIndex in this.attributeGroup.Attributes)
				{
					// Each row restarts at x 8 and begins at the y left by the previous row.
					int curX = LabelStartXDefault;
                    LimitAttribute attr = (LimitAttribute)attrs[(int)attrIndex];

					// Add Label
					LabelControl labelControl = new LabelControl();
                    labelControl.Text = Lit.GetLiteral("Limit " + attr.LimitName);
					// Only the first label sets labelHeight; later rows and the parameter row
					// reuse it.
					if (labelHeight < 0)
					{
						labelHeight = Math.Max(labelHeight, labelControl.Height);
					}
					labelControl.SetBounds(curX, startY + 3, LabelWidthDefault, labelHeight);
					this.groupControl.Controls.Add(labelControl);
					curX += LabelWidthDefault + XGapDefault;

					// Add fields in blocks
					fieldHeight = -1;
                    string[] names = attr.AttributeNames;
					// Two-field attributes skip two field slots, (65 + 2) * 2 = 134 pixels, so
					// their first field starts at 264 instead of 130.
					if (names.Length == 2)
					{
                        // Insert extra empty block to align with layout "0, 0, 1"
						curX += (FieldWidthDefault + XGapDefault) * 2;
					}
					foreach (string fieldName in names)
					{
						Log?.DebugFormat("Init2 fieldName {0}", new object[] { fieldName });
						bool isParameter = parameters.Contains(fieldName);

						// do not show the limit as parameter for JobLimit
						// limits of type parameter often contain pass or reject limit
						// but for proofing a job the reject direction is fixed 
						if (!isParameter || !isJobLimit)
						{
							// Reached unless the field is both a parameter and part of a job
							// limit. Skipped fields get no editor, so GetAttribute returns null
							// for them.
							BaseEdit editControl;
							// Fields with a known range get a SnapSpinEdit bounded by it, with the
							// range reversed first for lower-limit fields. Any NaN bound or step
							// leaves the spin editor's own default in place. Fields without a
							// range get a plain TextEdit.
							var range = LimitAttribute.GetRange(fieldName);
							if (range != null)
							{
								if (LimitImpl.IsLowerLimit(fieldName)) range = range.Reverse();
								SpinEdit spin = new SnapSpinEdit();
                                editControl = spin;
								if (!double.IsNaN(range.Upper))
									spin.Properties.MaxValue = (decimal)range.Upper;
								if (!double.IsNaN(range.Lower))
									spin.Properties.MinValue = (decimal)range.Lower;
								if (!double.IsNaN(range.Step))
									spin.Properties.Increment = (decimal)range.Step;
							}
							else
							{
								editControl = new DevExpress.XtraEditors.TextEdit();
							}
							// Both editor kinds edit as numbers with up to three decimals, and
							// field_LostFocus clears text that does not parse as a double.
							editControl.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
							editControl.Properties.EditFormat.FormatString = "#####0.###";
							editControl.LostFocus += new EventHandler(field_LostFocus);
							editControl.EditValueChanged += new EventHandler(Field_EditValueChanged);

							if (fieldHeight < 0)
							{
								fieldHeight = Math.Max(fieldHeight, editControl.Height);
							}

							// The field name becomes the control's Name, the key that GetAttribute
							// and ShowHideInnerLimitTextFields use to find the editor later.
							editControl.Name = fieldName;
							editControl.SetBounds(curX, startY, FieldWidthDefault, fieldHeight);
							curX += FieldWidthDefault + XGapDefault;
							// Keeping the largest right edge means the widest row decides the
							// control's width.
							maxWidth = Math.Max(maxWidth, curX);

							// Attribute editors are switched on explicitly only when they are
							// parameters; the others keep their default Enabled state.
							if (isParameter)
							{
								editControl.Enabled = true;
							}
							editControl.TabIndex = tabIndex++;
							this.groupControl.Controls.Add(editControl);
						}
					}

					// Row height and vertical gap
					startY += Math.Max(labelHeight, fieldHeight);
					startY += YLineSpacingDefault;
				}

                // Process Parameters
                // not shown for job limits
                if (!isJobLimit && parameters.Count > 0)
                {
                    // The parameter row starts at x 10. Each parameter takes a 12-wide label, a
                    // 2-pixel gap, a 45-wide editor and a 20-pixel gap, so the first editor sits
                    // at 24 and the next label at 89.
                    int curX = LabelStartXDefault+2;

                    foreach (string fieldName in parameters)
                    {
                        bool isDoubleParameter = true;
                        if (isDoubleParameter)
                        {
                            // Add Label
                            LabelControl labelControl = new LabelControl();
                            labelControl.Text = Lit.GetLiteral("Limit " + fieldName);
                            // labelHeight is normally already set by the attribute rows; it is
                            // taken from this label only when no attribute row produced a label.
                            if (labelHeight < 0)
                            {
                                labelHeight = labelControl.Height;
                            }
                            int width = ParameterLabelWidthDefault;
                            labelControl.SetBounds(curX, startY + 3, width, labelHeight);
                            curX += width + XGapDefault;
                            this.groupControl.Controls.Add(labelControl);

                            // Add Field 
                            BaseEdit editControl;
                            var range = LimitAttribute.GetRange(fieldName);
                            if (range != null)
                            {
                                if (LimitImpl.IsLowerLimit(fieldName)) range = range.Reverse();
                                SpinEdit spin = new SnapSpinEdit();
                                editControl = spin;
                                if (!double.IsNaN(range.Upper))
                                    spin.Properties.MaxValue = (decimal)range.Upper;
                                if (!double.IsNaN(range.Lower))
                                    spin.Properties.MinValue = (decimal)range.Lower;
                                if (!double.IsNaN(range.Step))
                                    spin.Properties.Increment = (decimal)range.Step;
                            }
                            else
                            {
                                editControl = new DevExpress.XtraEditors.TextEdit();
                            }
                            editControl.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                            editControl.Properties.EditFormat.FormatString = "#####0.###";
                            editControl.LostFocus += new EventHandler(field_LostFocus);
                            editControl.EditValueChanged += new EventHandler(Field_EditValueChanged);

                            // fieldHeight carries over from the last attribute row, so parameter
                            // editors use that height unless it is still -1.
                            if (fieldHeight < 0)
                            {
                                fieldHeight = editControl.Height;
                            }

                            editControl.Name = fieldName;
                            width = isDoubleParameter ? ParameterWidthDefault : FieldWidthDefault;
                            editControl.SetBounds(curX, startY, width, fieldHeight);
                            curX += width + 10 * XGapDefault;
							maxWidth = Math.Max(maxWidth, curX);

							editControl.Enabled = true;
							editControl.TabIndex = tabIndex++;
                            this.groupControl.Controls.Add(editControl);
                        }
                    }

                    //start next row
                    startY += Math.Max(labelHeight, fieldHeight);
                    startY += YLineSpacingDefault;
                }
			} // END attributeGroup.Attributes

            // Stacks the side buttons starting from the remove button's current top. The remove
            // button itself is not moved; the up and down buttons are placed below it in that
            // order. buttonMaxWidth keeps the widest visible button plus 2.
            int buttonY = simpleButtonRemove.Top;
            int buttonMaxWidth = 0;

            if (simpleButtonRemove.Visible)
            {
                buttonY += simpleButtonRemove.Height + XGapDefault;
                buttonMaxWidth = simpleButtonRemove.Width + XGapDefault;
            }

            if (this.simpleButtonUp.Visible)
            {
                this.simpleButtonUp.Top = buttonY;
                buttonY += simpleButtonUp.Height + 2;
                buttonMaxWidth = Math.Max(buttonMaxWidth, this.simpleButtonUp.Width + XGapDefault);
            }

            if (this.simpleButtonDown.Visible)
            {
                this.simpleButtonDown.Top = buttonY;
                buttonY += this.simpleButtonDown.Height + XGapDefault; ;
                buttonMaxWidth = Math.Max(buttonMaxWidth, this.simpleButtonDown.Width + XGapDefault);
            }

            // The final height covers both the rows and the button stack, and the width adds the
            // button column plus 15. For example, rows ending at 197 with only a 20-wide remove
            // button visible give a width of 197 + 22 + 15 = 234.
            startY = Math.Max(startY, buttonY + XGapDefault);
            maxWidth += buttonMaxWidth + 15;

            this.Size = new Size(maxWidth, startY);
		}

		private ICustomBreakdownLevelLimitFactory GetCustomBreakdownLevelLimitFactory(DELTA_TYPE deltaType)
		{
			// Maps each of the four supported breakdown delta types to its factory interface,
			// resolved through ServiceLocator. Any other type throws ArgumentOutOfRangeException,
			// which aborts Init2.
			switch (deltaType)
			{
				case DELTA_TYPE.DotGain:
					return ServiceLocator.ObjectFactory.Create<IDotGainBreakdownLevelLimitFactory>();
				case DELTA_TYPE.SpotColorToneValueIncrease:
					return ServiceLocator.ObjectFactory.Create<ISpotColorToneValueIncreaseBreakdownLevelLimitFactory>();
				case DELTA_TYPE.ToneSpread:
					return ServiceLocator.ObjectFactory.Create<IToneSpreadBreakdownLevelLimitFactory>();
				case DELTA_TYPE.DeltaSpotColorToneValue:
					return ServiceLocator.ObjectFactory.Create<IDeltaSpotColorToneValueBreakdownLevelLimitFactory>();
				default:
					throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType, "Unknown delta type.");
			}
		}

		public void ShowHideInnerLimitTextFields(LimitImpl limit)
		{
			bool visible;
			// Inner limit fields are hidden only when UseExplicitInnerLimits equals false; any
			// other value shows them.
			visible = limit.UseExplicitInnerLimits == false ? false : true;

			bool newLocationRequired = false;
			// Controls[0] is groupControl, the only control InitializeComponent adds to this, so
			// breakdown controls are searched among its children.
			if (AttributeGroup.IsBreakdownLevelLimit() && this.Controls.Count > 0)
			{
				foreach (Control control in this.Controls[0].Controls)
				{
					CustomBreakdownLevelControl customBreakdownLevelControl = control as CustomBreakdownLevelControl;
					if (customBreakdownLevelControl != null)
					{
						customBreakdownLevelControl.SetVisibleColumns(visible);
					}
				}
			}

			newLocationRequired = false;
			// Walks the value fields in order. Showing or hiding an inner-limit editor sets
			// newLocationRequired, and later editors that are neither lower nor inner limits are
			// then shifted 134 pixels left when hiding or right when showing. Fields before the
			// first inner field never move, and repeating a call with the same visibility moves
			// nothing.
			foreach (string attrName in AttributeGroup.ValueFields)
			{
				// Names that got no editor, such as parameters of a job limit, come back null here
				// and are skipped.
				BaseEdit edit = GetAttribute(attrName) as BaseEdit;
				if (edit != null)
				{
					if (LimitImpl.IsInnerLimit(attrName))
					{
						newLocationRequired = edit.Visible == visible ? false : true;
						edit.Visible = visible;
					}
					else if (edit.Name != null && !LimitImpl.IsLowerLimit(edit.Name) && !LimitImpl.IsInnerLimit(edit.Name))
					{
						if (!visible && newLocationRequired == true)
						{
							edit.SetBounds(edit.Location.X - 134, edit.Location.Y, edit.Width, edit.Height);
						}
						if (visible && newLocationRequired == true)
						{
							edit.SetBounds(edit.Location.X + 134, edit.Location.Y, edit.Width, edit.Height);
						}
					}
				}
			}
		}

		/// <summary>
		/// Forwards every editor value change to ValueChanged before logging the editor's name.
		/// </summary>
		private void Field_EditValueChanged(object sender, EventArgs e)
		{
            // inform the parent form
			FireValueChanged(e);
			BaseEdit edit = sender as BaseEdit;
			if (edit != null)
			{
				Log?.DebugFormat("Field_EditValueChanged {0}", new object[] { edit.Name });
			}
		}

		/// <summary>
		/// Returns the list passed to Init2 itself, or null before Init2.
		/// </summary>
		public IEnumerable<string> AttributeNames
		{
			get { return this.fieldNames; }
		}

		/// <summary>
		/// Returns the IgnoringCast result from the first DotGain breakdown control. It returns
		/// null when no such control exists or the result is empty, never an empty list. The three
		/// getters below repeat this search for their own delta type.
		/// </summary>
		public List<DotGainBreakdownLimit> DotGainBreakdownLevelLimits
		{
			get
			{
				if (this.Controls.Count <= 0) return null;

				foreach (var control in this.Controls[0].Controls)
				{
					CustomBreakdownLevelControl customBreakdownLevelControl = control as CustomBreakdownLevelControl;
					if (customBreakdownLevelControl != null && customBreakdownLevelControl.DeltaType == DELTA_TYPE.DotGain)
					{
                        List<DotGainBreakdownLimit> result = customBreakdownLevelControl.CustomBreakdownLimits.IgnoringCast<DotGainBreakdownLimit>();
						if (result.Count > 0)
						{
							return result;
						}
					}
				}
				return null;
			}
		}

		public List<SpotColorToneValueIncreaseBreakdownLimit> SpotColorToneValueIncreaseBreakdownLimits
		{
			get
			{
				if (this.Controls.Count <= 0) return null;

				foreach (var control in this.Controls[0].Controls)
				{
					CustomBreakdownLevelControl customBreakdownLevelControl = control as CustomBreakdownLevelControl;
					if (customBreakdownLevelControl != null && customBreakdownLevelControl.DeltaType == DELTA_TYPE.SpotColorToneValueIncrease)
					{
						var result = customBreakdownLevelControl.CustomBreakdownLimits.IgnoringCast<SpotColorToneValueIncreaseBreakdownLimit>();
						if (result.Count > 0)
						{
							return result;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Matches DELTA_TYPE.ToneSpread, the same type GetCustomBreakdownLevelLimitFactory maps to
		/// the tone spread factory.
		/// </summary>
		public List<ToneSpreadBreakdownLimit> SpreadBreakdownLimits
		{
			get
			{
				if (this.Controls.Count <= 0) return null;

				foreach (Control control in this.Controls[0].Controls)
				{
					CustomBreakdownLevelControl customBreakdownLevelControl = control as CustomBreakdownLevelControl;
					if (customBreakdownLevelControl != null && customBreakdownLevelControl.DeltaType == DELTA_TYPE.ToneSpread)
					{
						var result = customBreakdownLevelControl.CustomBreakdownLimits.IgnoringCast<ToneSpreadBreakdownLimit>();
						if (result.Count > 0)
						{
							return result;
						}
					}
				}
				return null;
			}
		}

		public List<DeltaSpotColorToneValueBreakdownLimit> DeltaSpotColorToneValueBreakdownLimits
		{
			get
			{
				if (this.Controls.Count <= 0) return null;

				foreach (Control control in this.Controls[0].Controls)
				{
					CustomBreakdownLevelControl customBreakdownLevelControl = control as CustomBreakdownLevelControl;
					if (customBreakdownLevelControl != null && customBreakdownLevelControl.DeltaType == DELTA_TYPE.DeltaSpotColorToneValue)
					{
                        List<DeltaSpotColorToneValueBreakdownLimit> result = customBreakdownLevelControl.CustomBreakdownLimits.IgnoringCast<DeltaSpotColorToneValueBreakdownLimit>();
						if (result.Count > 0)
						{
							return result;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Looks up a generated editor by Name among groupControl's children. The WinForms key
		/// lookup ignores case and returns null when no child has that name.
		/// </summary>
		public Control GetAttribute(string attrName)
		{
			return groupControl.Controls[attrName];
		}

		#endregion
		#region event handlers
		/// <summary>
		/// Applies to editors derived from TextEdit, spin editors included. Text that does not
		/// parse as a double under the current culture is replaced by an empty string.
		/// </summary>
		private static void field_LostFocus(object sender, System.EventArgs e)
		{
			var tb = sender as TextEdit;
			if (tb == null) return;

			// Remove unacceptable data.
			double x;
			if (!double.TryParse(tb.Text, out x))
				tb.Text = "";
		}

		private void simpleButtonRemove_Click(object sender, System.EventArgs e)
		{
			// Raised with this control as sender so the host knows which sub-control the click
			// came from.
			if (this.RemoveClicked != null) this.RemoveClicked(this, e);
		}

		private void simpleButtonUp_Click(object sender, System.EventArgs e)
        {
            // Up and down clicks carry their direction, so the host can handle both with one
            // handler.
            if (this.UpClicked != null) this.UpClicked(this, new UpDownClickedEventArgs(UpDownClickedEventArgs.DIRECTION.UP));
        }

        private void simpleButtonDown_Click(object sender, System.EventArgs e)
        {
            if (this.DownClicked != null) this.DownClicked(this, new UpDownClickedEventArgs(UpDownClickedEventArgs.DIRECTION.DOWN));
        }
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose call, not on the
			// finalizer path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitSubControl));
			this.groupControl = new DevExpress.XtraEditors.GroupControl();
			this.simpleButtonRemove = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonDown = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonUp = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.groupControl)).BeginInit();
			this.groupControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupControl
			// 
			resources.ApplyResources(this.groupControl, "groupControl");
			this.groupControl.Controls.Add(this.simpleButtonRemove);
			this.groupControl.Controls.Add(this.simpleButtonDown);
			this.groupControl.Controls.Add(this.simpleButtonUp);
			this.groupControl.Name = "groupControl";
			// 
			// simpleButtonRemove
			// 
			resources.ApplyResources(this.simpleButtonRemove, "simpleButtonRemove");
            this.simpleButtonRemove.Appearance.Font = new System.Drawing.Font("Symbol", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.simpleButtonRemove.Appearance.Options.UseFont = true;
			this.simpleButtonRemove.Appearance.Options.UseTextOptions = true;
            this.simpleButtonRemove.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
			this.simpleButtonRemove.Name = "simpleButtonRemove";
			this.simpleButtonRemove.Click += new System.EventHandler(this.simpleButtonRemove_Click);
			// 
			// simpleButtonDown
			// 
			resources.ApplyResources(this.simpleButtonDown, "simpleButtonDown");
            this.simpleButtonDown.Appearance.Font = new System.Drawing.Font("Wingdings", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.simpleButtonDown.Appearance.Options.UseFont = true;
			this.simpleButtonDown.Appearance.Options.UseTextOptions = true;
            this.simpleButtonDown.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.simpleButtonDown.Name = "simpleButtonDown";
			this.simpleButtonDown.Click += new System.EventHandler(this.simpleButtonDown_Click);
			// 
			// simpleButtonUp
			// 
			resources.ApplyResources(this.simpleButtonUp, "simpleButtonUp");
            this.simpleButtonUp.Appearance.Font = new System.Drawing.Font("Wingdings", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.simpleButtonUp.Appearance.Options.UseFont = true;
			this.simpleButtonUp.Appearance.Options.UseTextOptions = true;
            this.simpleButtonUp.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
			this.simpleButtonUp.Name = "simpleButtonUp";
			this.simpleButtonUp.Click += new System.EventHandler(this.simpleButtonUp_Click);
			// 
			// LimitSubControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupControl);
			this.Name = "LimitSubControl";
			((System.ComponentModel.ISupportInitialize)(this.groupControl)).EndInit();
			this.groupControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
