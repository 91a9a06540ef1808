/*
 * Builds a vertical stack of trend charts from quality-control results: one chart per pair of
 * limit and visible, known attribute column, with one series per standard that has data. Callers
 * assign TrendChartSettingsDs and QcData, add standards with AddStandard, and then call
 * CreateChart. Assigning the settings dataset copies the saved user configuration into the
 * editors. The check boxes and the combo box each write one field of settings row 0 and then
 * rebuild. CreateChartNew collects the standards and their breakdowns, chooses the limits,
 * replaces the child charts and writes the editor state back to the user configuration. The Layout
 * handler divides the visible height evenly among the charts, and SetSequence either refreshes the
 * existing charts or rebuilds them when the limits differ.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;

using C5.Windows.Utils;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Framework.Enum;
using Selratia.QC.Model;

using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Selratia.QC
{
	public class TrendChartControl : DetachableUserControl, Selratia.Print.IRepaintable, ISupportInitialize
	{
		#region Constants

		/// <summary>
		/// AddStandard checks Count &gt; 50 before it adds, so the list can hold 51 entries; the
		/// 52nd call drops the oldest entry first.
		/// </summary>
		private const int MaxNrStandards = 50;

		#endregion // Constants

		#region Variables

		/// <summary>
		/// Every handler and CreateChartNew read or write TrendChartSettings[0], so any dataset
		/// assigned here must contain at least one settings row.
		/// </summary>
		private TrendChartSettingsDS trendChartSettingsDs;
		private QcData qcData = null;
		private List<IDependentStandard> standards = new List<IDependentStandard>();
		/// <summary>
		/// Rebuilt on every chart build: the standards without duplicate OIDs, plus their
		/// breakdowns when grouping is active.
		/// </summary>
		private List<IDependentStandard> standardsIncludingBreakdowns = new List<IDependentStandard>();
		/// <summary>
		/// Stays 0 when the skin's scroll shaft element has no image; the layout subtracts it from
		/// the usable width and height while a scrollbar is visible.
		/// </summary>
		private readonly int scrollbarSize;
		/// <summary>
		/// True while LoadUserSettings sets the editors. Their handlers still update settings row
		/// 0, but CreateChartNew returns at once, so no rebuild runs per editor.
		/// </summary>
		private bool supressUpdate = false;
		private IResultSequence sequence;
		private bool showLegend = true;
		/// <summary>
		/// Null or empty means the limits are derived from the results. The QcData setter resets
		/// it, SetSequence replaces it, and a build that finds exactly one limit stores it here.
		/// </summary>
		private IList<ILimit> selectedLimits = null;
		/// <summary>
		/// Grouping by breakdowns needs both this flag and the GroupByBreakdowns setting to be
		/// true.
		/// </summary>
		private bool groupByBreakdownPossible = true;

		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControlTop;
		private DevExpress.XtraEditors.PanelControl panelConfiguration;
		private DevExpress.XtraEditors.PanelControl panelBar;
		private DevExpress.XtraEditors.CheckEdit checkEditExpand;
		private DevExpress.XtraEditors.PanelControl panelControlBottom;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLineStyle;
		private DevExpress.XtraEditors.LabelControl labelControlDisplay;
		private DevExpress.XtraEditors.CheckEdit checkEditMarkDots;
		private DevExpress.XtraEditors.CheckEdit checkEditBorderline;
		private DevExpress.XtraEditors.CheckEdit checkEditFilledArea;
		private DevExpress.XtraEditors.CheckEdit checkEditLine;
		private DevExpress.XtraEditors.LabelControl labelControlTolerances;
		private DevExpress.XtraEditors.CheckEdit checkEditTolerances;
		private DevExpress.XtraEditors.CheckEdit checkEditGroupBreakdowns;
		private DevExpress.XtraEditors.PanelControl panelControlScrollableArea;

		#endregion // Variables

		#region Constructors

		public TrendChartControl()
		{
			this.InitializeComponent();

			// Reads the scroll shaft element of the current skin so its image width can serve as
			// the scrollbar size in layout.
			Skin skin = CommonSkins.GetSkin(xtraScrollableControlTop.LookAndFeel);
			string skin_prop = CommonSkins.SkinScrollShaft;
			SkinElement element = skin[skin_prop];
			if (element.Image != null)
			{
				scrollbarSize = element.Image.Image.Size.Width;
			}

			DevExpressHelperWin.SetImagesFromSkin(this.checkEditExpand);

			this.trendChartSettingsDs = new TrendChartSettingsDS();
			// Gives the default dataset one settings row, so that TrendChartSettings[0] exists
			// even when a caller never assigns a dataset.
			this.trendChartSettingsDs.TrendChartSettings.AddTrendChartSettingsRow(Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), false, true, true, true, true, LineStyle.LINE_WITH_DOTS.Code, true);
			// LoadUserSettings and CreateChartNew store the line style as a SelectedIndex, so the
			// saved index refers to a position in LineStyle.LineStyles.
			this.comboBoxEditLineStyle.Properties.Items.AddRange(LineStyle.LineStyles);
		}

		#endregion // Constructors

		#region Methods

		private void LoadUserSettings()
		{
			supressUpdate = true;
			UserSettings.TrendChartConfig config = UserSettings.Instance.GetTrendChartConfig();
			this.checkEditFilledArea.Checked = config.FillTolerances;
			// The Filled and Line editors form one radio group, and only the Line editor has a
			// handler; that handler turns this value into FillTolerances on the settings row.
			this.checkEditLine.Checked = !config.FillTolerances;
			this.checkEditGroupBreakdowns.Checked = config.GroupByBreakdowns;
			this.comboBoxEditLineStyle.SelectedIndex = config.LineStyle;
			this.checkEditMarkDots.Checked = config.MarkDots;
			this.checkEditBorderline.Checked = config.ShowBorderline;
			this.checkEditTolerances.Checked = config.ShowTolerances;
			// The Expand handler only runs layout and is not gated by supressUpdate.
			this.checkEditExpand.Checked = config.IsExpanded;
			supressUpdate = false;
		}

		#endregion // Methods

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool GroupByBreakdownPossible
		{
			set
			{
				groupByBreakdownPossible = value;
				// Hiding the check box alone is not enough; CreateChartNew also tests this flag,
				// so a stored GroupByBreakdowns setting is ignored while it is false.
				checkEditGroupBreakdowns.Visible = groupByBreakdownPossible;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TrendChartSettingsDS TrendChartSettingsDs
		{
			set
			{
				this.trendChartSettingsDs = value;

				// Runs after the new dataset is stored, so the editor handlers write the saved
				// configuration into the new dataset's row 0.
				LoadUserSettings();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public QcData QcData
		{
			set
			{
				this.qcData = value;
				// New data makes the earlier limit choice stale; the next build derives its limits
				// from the new results again.
				this.selectedLimits = null;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowLegend
		{
			// Takes effect only for charts created by the next CreateChart.
			set { this.showLegend = value; }
		}

		#endregion // Properties

		#region Public methods

		/// <summary>
		/// No duplicate or null check is made here; CreateChartNew skips nulls and repeated OIDs.
		/// </summary>
		public void AddStandard(IDependentStandard standard)
		{
			if (this.standards.Count > MaxNrStandards)
			{
				this.standards.RemoveAt(0);
			}

			this.standards.Add(standard);
		}

		public void ClearStandards()
		{
			// Replaces the list object instead of clearing it.
			this.standards = new List<IDependentStandard>();
		}

		public void CreateChart()
		{
			CreateChartNew();
		}

		/// <summary>
		/// Rebuilds all charts from scratch. It needs QcData to be set, because qcData is
		/// dereferenced without a null check, while a null Job is tolerated.
		/// </summary>
		private void CreateChartNew()
		{
			if (supressUpdate)
			{
				return;
			}

			// Handlers are detached before the charts are cleared so the removed charts keep no
			// reference to this control. The removed charts are disposed after clearing.
			List<Control> oldCharts = new List<Control>();
			foreach (Control control in this.panelControlScrollableArea.Controls)
			{
				oldCharts.Add(control);
				TrendChartAttribute trendChartAttribute = control as TrendChartAttribute;
				if (trendChartAttribute != null)
				{
					trendChartAttribute.DoubleClick -= TrendChartAttribute_DoubleClick;
				}
			}

			this.panelControlScrollableArea.Controls.Clear();
			foreach (Control control in oldCharts)
			{
				control.Dispose();
			}

			/*
			 * Put all standards and their respective breakdowns (if option is selected) in a list.
			 * This is the selection on which it has to be seen if any (all) data is available for.
			 */
			ISet<Guid> doneBreakdowns = new HashSet<Guid>();
			standardsIncludingBreakdowns = new List<IDependentStandard>();

			foreach (IDependentStandard standard in this.standards)
			{
				if (standard != null)
				{
					// The first occurrence of an OID wins, so a standard that was already added as
					// another standard's breakdown is not added again.
					if (!doneBreakdowns.Contains(standard.OID))
					{
						standardsIncludingBreakdowns.Add(standard);
						doneBreakdowns.Add(standard.OID);
					}

					if (this.trendChartSettingsDs.TrendChartSettings[0].GroupByBreakdowns && this.groupByBreakdownPossible)
					{
						// Standards are grouped by their Fulltone, or by themselves when Fulltone
						// is null. Example: if A has Fulltone F, and the job lists F (no Fulltone)
						// and B (Fulltone F), then F and B are appended after A.
						IDependentStandard breakdownStandard = standard.Fulltone ?? standard;
						if (qcData.Job != null)// can be null when opening QC winform and selecting Trend tab
						{
							foreach (IDependentStandard standard2 in qcData.Job.DependentStandardList)
							{
								if ((standard2.Fulltone ?? standard2).OID == breakdownStandard.OID &&
									!doneBreakdowns.Contains(standard2.OID))
								{
									standardsIncludingBreakdowns.Add(standard2);
									doneBreakdowns.Add(standard2.OID);
								}
							}
						} // if (this.qcData.Job != null)
					}
				}
			}

			/*
			 * Generate the selected list of limits.
			 * If no limits are enabled, use all ('default') limits.
			 */
			IList<ILimit> firstIterationLimits = new List<ILimit>();

			// The stored selection is copied into a new list, so the loops below never change the
			// caller's list.
			if (selectedLimits != null && selectedLimits.Count > 0)
			{
				foreach (ILimit limit in selectedLimits)
				{
					firstIterationLimits.Add(limit);
				}
			}
			else
			{
				foreach (IDependentStandard std in standardsIncludingBreakdowns)
				{
					IEnumerator<ILimit> limitEnum = qcData.GetResult(std).LimitEnum;
					if (limitEnum.Count() == 0)
					{
						// A result with no limits contributes the LimitImpl.GetSomeLimits set
						// instead.
						limitEnum = LimitImpl.GetSomeLimits().GetEnumerator();
					}

					while (limitEnum.MoveNext())
					{
						ILimit limit =  limitEnum.Current;

						// Duplicates are matched with EqualLimit rather than by reference. The
						// inner loop keeps scanning after a match, which costs n² comparisons for
						// n limits.
						bool add = true;
						// Only add if the limit isn't yet in the list
						foreach (ILimit limit2 in firstIterationLimits)
						{
							if (limit2.EqualLimit(limit))
							{
								add = false;
							}
						}

						if (add)
						{
							firstIterationLimits.Add(limit);
						}
					}
				}
				if (firstIterationLimits.Count == 1)
				{
					// Remember, so in the period a 'default' limit is selected, the single limit is selected
					this.selectedLimits = firstIterationLimits;
				}
			}

			// Reached, for example, when there are no standards at all, so the attribute loop
			// still has a limit set to iterate.
			if (firstIterationLimits.Count == 0)
			{
				firstIterationLimits = LimitImpl.GetSomeLimits();
			}

			/*
			 * Iterate over all selected limits
			 */
			foreach (ILimit limit in firstIterationLimits)
			{
				/*
				 * Iterate over all enabled columns
				 */
				foreach (TrendChartSettingsDS.AttributesRow attribute in this.trendChartSettingsDs.Attributes)
				{
					// Attributes whose name has no QCTableColumn are skipped, just like the hidden
					// ones.
					if (attribute.Visible && QCTableColumn.GetColumn(attribute.Name) != null)
					{
						TrendChartAttribute trendChartAttribute = new TrendChartAttribute(this.trendChartSettingsDs);
						// Detached again at the start of the next rebuild and in Dispose.
						trendChartAttribute.DoubleClick += TrendChartAttribute_DoubleClick;

						trendChartAttribute.Attribute = attribute.Name;
						trendChartAttribute.Title = QCTableColumn.GetTitle(attribute.Name);
						trendChartAttribute.Limit = limit;

						// The key has the form "attributeName|limitOID". GetAttributeValue reads
						// each row's value for this attribute under this limit with it.
						string legendKey = attribute.Name + "|" + limit.OID.ToString();

						/*
						 * Gather the data for all standards.
						 */
						foreach (IDependentStandard std in standardsIncludingBreakdowns)
						{
							IResult result = qcData.GetResult(std);

							List<double> data = new List<double>();
							List<Color> points = new List<Color>();
							List<int> sequences = new List<int>();

							// Stays 0 when no StandardGridData row is present. A NaN value
							// suppresses the reference line, and if several standard rows occur,
							// the last one wins.
							double standardValue = 0;

							foreach (ResultGridData resultGridData in qcData.GetPagedResultGridData(result.OID, limit))
							{
								double value = resultGridData.GetAttributeValue(legendKey);

								// Store the value in the correct variable - determined in QcData
								if (resultGridData is StandardGridData)
								{
									standardValue = value;
								}
								else
								{
									// Store the data for the tolerance line
									data.Add(value);

									// Determine the point colour for this line
									if (Passed.PASSED == resultGridData.ResultSequenceLine.GetPassed())
									{
										points.Add(Color.Green);
									}
									else if (Passed.BORDERLINE == resultGridData.ResultSequenceLine.GetPassed())
									{
										points.Add(Color.Orange);
									}
									else if (Passed.FAILED == resultGridData.ResultSequenceLine.GetPassed())
									{
										points.Add(Color.Red);
									}
									else
									{
										points.Add(Color.Gray);
									}

									// Store the sequence number
									sequences.Add(resultGridData.ResultSequenceLine.ResultSequence.Sequence);
								}
							}

							// A standard without measured rows gets neither a series nor a
							// reference line, even when a standard value exists.
							if (data.Count > 0)
							{
								if (!double.IsNaN(standardValue))
								{
									trendChartAttribute.AddLine(std.Name, standardValue, DevExpressHelperWin.GetColorPreview(std.ColorPreview)[0]);
								}

								// Create the line and add it to the chart
								trendChartAttribute.AddSeries(std, data, points, sequences);
							}
						} // foreach (IDependentStandard std in standardsIncludingBreakdowns)

						trendChartAttribute.ShowLegend = this.showLegend;
						trendChartAttribute.SelectedSequence = this.sequence;
						// Called only after every series, line and property is set on the chart.
						trendChartAttribute.CreateChart();

						this.panelControlScrollableArea.Controls.Add(trendChartAttribute);
					}
				}
			}

			// The minimum height grows with the chart count; for example, with a MinimumHeight of
			// 200, three charts give 600, so the area can scroll.
			this.panelControlScrollableArea.MinimumSize = new Size(TrendChartAttribute.MinimumWidth, TrendChartAttribute.MinimumHeight * panelControlScrollableArea.Controls.Count);

			// Runs the layout at once, so the new charts are sized and positioned without waiting
			// for a Layout event.
			TrendChartControl_Layout(null, null);

			// Copies the current editor state into the user configuration object returned by
			// GetTrendChartConfig.
			UserSettings.TrendChartConfig config = UserSettings.Instance.GetTrendChartConfig();
			config.FillTolerances = this.checkEditFilledArea.Checked;
			config.GroupByBreakdowns = this.checkEditGroupBreakdowns.Checked;
			config.IsExpanded = this.checkEditExpand.Checked;
			config.LineStyle = this.comboBoxEditLineStyle.SelectedIndex;
			config.MarkDots = this.checkEditMarkDots.Checked;
			config.ShowBorderline = this.checkEditBorderline.Checked;
			config.ShowTolerances = this.checkEditTolerances.Checked;
		}

		public void Repaint(Graphics graphics, Rectangle bounds)
		{
		}

		#endregion // Public methods

		#region Interface ISupportInitialize ISupportInitialize members

		#region Methods

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		#endregion // Methods

		#endregion // Interface ISupportInitialize members

		#region Public methods

		/// <summary>
		/// Starts from a 1x1 bitmap and appends each chart below it. Two charts of 400x200 and
		/// 500x150 give a result of 500x351 pixels, the extra pixel coming from the seed. Tooltips
		/// and crosshair are turned off during the export and then set back to True, whatever they
		/// were before.
		/// </summary>
		public Bitmap GetImage()
		{
			Bitmap bitmap = new Bitmap(1, 1);

			for (int i = 0; i < panelControlScrollableArea.Controls.Count; i++)
			{
				TrendChartAttribute trendChartAttribute = this.panelControlScrollableArea.Controls[i] as TrendChartAttribute;
				if (trendChartAttribute != null)
				{
					System.IO.Stream stream = new System.IO.MemoryStream();

					trendChartAttribute.ToolTipEnabled = DevExpress.Utils.DefaultBoolean.False;
					trendChartAttribute.CrosshairEnabled = DefaultBoolean.False;
					trendChartAttribute.ExportToImage(stream, ImageFormat.Bmp);
					Bitmap trendChartBitmap = new Bitmap(stream);

					int width = Math.Max(bitmap.Width, trendChartBitmap.Width);
					int height = bitmap.Height + trendChartBitmap.Height;

					Bitmap tempBitmap = new Bitmap(width, height);
					Graphics canvas = Graphics.FromImage(tempBitmap);

					// The previous composite is drawn at the top and the new chart under it, at
					// the old height.
					canvas.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
					canvas.DrawImage(trendChartBitmap, 0, bitmap.Height);

					bitmap = tempBitmap;

					trendChartAttribute.ToolTipEnabled = DevExpress.Utils.DefaultBoolean.True;
					trendChartAttribute.CrosshairEnabled = DefaultBoolean.True;
				}
			}

			return bitmap;
		}

		#endregion // Public methods

		#region Event handlers

		/// <summary>
		/// Example: with Height 500, configuration panel 120 and bar 30, expanding gives the bottom
		/// panel 150 and the top area 350; collapsing gives 30 and 470.
		/// </summary>
		private void TrendChartControl_Layout(object sender, LayoutEventArgs e)
		{
			this.xtraScrollableControlTop.Width = base.Width;
			this.panelControlBottom.Width = base.Width;
			this.panelConfiguration.Width = base.Width;
			if (this.checkEditExpand.Checked)
			{
				this.panelControlBottom.Height = this.panelConfiguration.Height + this.panelBar.Height;
				this.xtraScrollableControlTop.Height = base.Height - this.panelConfiguration.Height - this.panelBar.Height;
			}
			else
			{
				this.panelControlBottom.Height = this.panelBar.Height;
				this.xtraScrollableControlTop.Height = base.Height - this.panelBar.Height;
			}

			int width = this.xtraScrollableControlTop.Width;
			if (this.xtraScrollableControlTop.VerticalScroll.Visible)
			{
				width -= scrollbarSize;
			}
			int height = this.xtraScrollableControlTop.Height;
			if (this.xtraScrollableControlTop.HorizontalScroll.Visible)
			{
				height -= scrollbarSize;
			}
			this.panelControlScrollableArea.Width = width;
			this.panelControlScrollableArea.Height = height;

			if (this.panelControlScrollableArea.Controls.Count > 0)
			{
				// Integer division splits the height evenly, so 350 pixels for 3 charts gives 116
				// each and leaves 2 pixels unused at the bottom.
				int controlHeight = height / this.panelControlScrollableArea.Controls.Count;

				int top = 0;
				foreach (Control control in this.panelControlScrollableArea.Controls)
				{
					TrendChartAttribute trendChartAttribute = control as TrendChartAttribute;
					if (trendChartAttribute != null)
					{
						trendChartAttribute.Width = width;
						trendChartAttribute.Height = controlHeight;
						trendChartAttribute.Location = new Point(0, top);
						top += trendChartAttribute.Height;
					}
				}
			}
		}

		private void checkEditExpand_CheckedChanged(object sender, EventArgs e)
		{
			TrendChartControl_Layout(null, null);
		}

		/// <summary>
		/// Each editor handler below writes one field of settings row 0 and then rebuilds. During
		/// LoadUserSettings that rebuild returns early.
		/// </summary>
		private void checkEditGroupBreakdowns_CheckedChanged(object sender, EventArgs e)
		{
			this.trendChartSettingsDs.TrendChartSettings[0].GroupByBreakdowns = this.checkEditGroupBreakdowns.Checked;

			this.CreateChart();
		}

		private void checkEditTolerances_CheckedChanged(object sender, EventArgs e)
		{
			this.trendChartSettingsDs.TrendChartSettings[0].ShowTolerances = this.checkEditTolerances.Checked;

			this.CreateChart();
		}

		private void checkEditBorderline_CheckedChanged(object sender, EventArgs e)
		{
			this.trendChartSettingsDs.TrendChartSettings[0].ShowBorderline = this.checkEditBorderline.Checked;

			this.CreateChart();
		}

		private void checkEditMarkDots_CheckedChanged(object sender, EventArgs e)
		{
			this.trendChartSettingsDs.TrendChartSettings[0].MarkDots = this.checkEditMarkDots.Checked;

			this.CreateChart();
		}

		/// <summary>
		/// Filled and Line share a radio group, so toggling either one fires this handler, which
		/// stores the inverse of Line.
		/// </summary>
		private void checkEditLine_CheckedChanged(object sender, EventArgs e)
		{
			this.trendChartSettingsDs.TrendChartSettings[0].FillTolerances = !this.checkEditLine.Checked;

			this.CreateChart();
		}

		private void comboBoxEditLineStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The selected item is cast to LineStyle, which holds because the constructor fills
			// the list from LineStyle.LineStyles.
			this.trendChartSettingsDs.TrendChartSettings[0].LineStyle = ((LineStyle)this.comboBoxEditLineStyle.SelectedItem).Code;

			this.CreateChart();
		}

		/// <summary>
		/// Rebuilds only when limits is non-null and differs from the stored selection, meaning the
		/// selection is null, the counts differ or any pair fails EqualLimit. Otherwise the
		/// existing charts get the new sequence and refresh. A single limit stored by an earlier
		/// build therefore counts as unchanged when the same limit comes in.
		/// </summary>
		public void SetSequence(IResultSequence selectedSequence, IList<ILimit> limits)
		{
			this.sequence = selectedSequence;

			// Only update if limits are the same
			bool mustCreatNew = false;
			if (limits != null)
			{
				if (this.selectedLimits == null)
				{
					mustCreatNew = true;
				}
				else
				{
					if (limits.Count != this.selectedLimits.Count)
					{
						mustCreatNew = true;
					}
					else
					{
						for (int i = 0; i < this.selectedLimits.Count; i++)
						{
							// Limits are compared position by position, so the same limits in a
							// different order still cause a rebuild.
							if (!this.selectedLimits[i].EqualLimit(limits[i]))
							{
								mustCreatNew = true;
								break;
							}
						}
					}
				}
			}

			if (mustCreatNew == false)
			{
				// A null limits argument lands here too: the charts stay, but selectedLimits
				// becomes null, so the next full build derives its limits again.
				selectedLimits = limits;
				// Update the selected sequence in the existing charts
				for (int i = 0; i < this.panelControlScrollableArea.Controls.Count; i++)
				{
					TrendChartAttribute trendChartAttribute = this.panelControlScrollableArea.Controls[i] as TrendChartAttribute;
					if (trendChartAttribute != null)
					{
						trendChartAttribute.SelectedSequence = sequence;

						trendChartAttribute.RefreshData();
					}
				}
			}
			else
			{
				selectedLimits = limits;
				this.CreateChart();
			}
		}

		private void TrendChartAttribute_DoubleClick(object sender, EventArgs e)
		{
			// A double-click on any chart with Ctrl held saves the composite of all charts from
			// GetImage, not just the clicked one.
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				PNGSaver.AskForNameAndSave(GetImage());
			}
		}

		#endregion // Event handlers

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();

				// Removes this control's handler from every current chart; the charts are disposed
				// as child controls by base.Dispose.
				if (panelControlScrollableArea != null && panelControlScrollableArea.Controls.Count > 0)
				{
					foreach (Control control in panelControlScrollableArea.Controls)
					{
						TrendChartAttribute trendChartAttribute = control as TrendChartAttribute;
						if (trendChartAttribute != null)
						{
							trendChartAttribute.DoubleClick -= TrendChartAttribute_DoubleClick;
						}
					}
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the editors and applies their resources. It wires CheckedChanged handlers to
		/// every check box except Filled area, and puts Filled and Line in radio group 0.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrendChartControl));
			this.xtraScrollableControlTop = new DevExpress.XtraEditors.XtraScrollableControl();
			this.panelControlScrollableArea = new DevExpress.XtraEditors.PanelControl();
			this.panelBar = new DevExpress.XtraEditors.PanelControl();
			this.checkEditExpand = new DevExpress.XtraEditors.CheckEdit();
			this.panelConfiguration = new DevExpress.XtraEditors.PanelControl();
			this.comboBoxEditLineStyle = new DevExpress.XtraEditors.ComboBoxEdit();
			this.labelControlDisplay = new DevExpress.XtraEditors.LabelControl();
			this.checkEditMarkDots = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditBorderline = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditFilledArea = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditLine = new DevExpress.XtraEditors.CheckEdit();
			this.labelControlTolerances = new DevExpress.XtraEditors.LabelControl();
			this.checkEditTolerances = new DevExpress.XtraEditors.CheckEdit();
			this.checkEditGroupBreakdowns = new DevExpress.XtraEditors.CheckEdit();
			this.panelControlBottom = new DevExpress.XtraEditors.PanelControl();
			this.xtraScrollableControlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.panelControlScrollableArea).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.panelBar).BeginInit();
			this.panelBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.checkEditExpand.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.panelConfiguration).BeginInit();
			this.panelConfiguration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.comboBoxEditLineStyle.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.checkEditMarkDots.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.checkEditBorderline.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.checkEditFilledArea.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.checkEditLine.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.checkEditTolerances.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.checkEditGroupBreakdowns.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.panelControlBottom).BeginInit();
			this.panelControlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// xtraScrollableControlTop
			// 
			this.xtraScrollableControlTop.Controls.Add(this.panelControlScrollableArea);
			resources.ApplyResources(this.xtraScrollableControlTop, "xtraScrollableControlTop");
			this.xtraScrollableControlTop.Name = "xtraScrollableControlTop";
			// 
			// panelControlScrollableArea
			// 
			this.panelControlScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			resources.ApplyResources(this.panelControlScrollableArea, "panelControlScrollableArea");
			this.panelControlScrollableArea.Name = "panelControlScrollableArea";
			// 
			// panelBar
			// 
			this.panelBar.Controls.Add(this.checkEditExpand);
			resources.ApplyResources(this.panelBar, "panelBar");
			this.panelBar.Name = "panelBar";
			// 
			// checkEditExpand
			// 
			resources.ApplyResources(this.checkEditExpand, "checkEditExpand");
			this.checkEditExpand.Name = "checkEditExpand";
			this.checkEditExpand.Properties.Caption = resources.GetString("checkEditExpand.Properties.Caption");
			this.checkEditExpand.Properties.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)16;
			this.checkEditExpand.CheckedChanged += new System.EventHandler(this.checkEditExpand_CheckedChanged);
			// 
			// panelConfiguration
			// 
			this.panelConfiguration.Controls.Add(this.comboBoxEditLineStyle);
			this.panelConfiguration.Controls.Add(this.labelControlDisplay);
			this.panelConfiguration.Controls.Add(this.checkEditMarkDots);
			this.panelConfiguration.Controls.Add(this.checkEditBorderline);
			this.panelConfiguration.Controls.Add(this.checkEditFilledArea);
			this.panelConfiguration.Controls.Add(this.checkEditLine);
			this.panelConfiguration.Controls.Add(this.labelControlTolerances);
			this.panelConfiguration.Controls.Add(this.checkEditTolerances);
			this.panelConfiguration.Controls.Add(this.checkEditGroupBreakdowns);
			resources.ApplyResources(this.panelConfiguration, "panelConfiguration");
			this.panelConfiguration.Name = "panelConfiguration";
			// 
			// comboBoxEditLineStyle
			// 
			resources.ApplyResources(this.comboBoxEditLineStyle, "comboBoxEditLineStyle");
			this.comboBoxEditLineStyle.Name = "comboBoxEditLineStyle";
			this.comboBoxEditLineStyle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditLineStyle.Properties.Buttons"))))});
			this.comboBoxEditLineStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLineStyle_SelectedIndexChanged);
			// 
			// labelControlDisplay
			// 
			resources.ApplyResources(this.labelControlDisplay, "labelControlDisplay");
			this.labelControlDisplay.Name = "labelControlDisplay";
			// 
			// checkEditMarkDots
			// 
			resources.ApplyResources(this.checkEditMarkDots, "checkEditMarkDots");
			this.checkEditMarkDots.Name = "checkEditMarkDots";
			this.checkEditMarkDots.Properties.Caption = resources.GetString("checkEditMarkDots.Properties.Caption");
			this.checkEditMarkDots.CheckedChanged += new System.EventHandler(this.checkEditMarkDots_CheckedChanged);
			// 
			// checkEditBorderline
			// 
			resources.ApplyResources(this.checkEditBorderline, "checkEditBorderline");
			this.checkEditBorderline.Name = "checkEditBorderline";
			this.checkEditBorderline.Properties.Caption = resources.GetString("checkEditBorderline.Properties.Caption");
			this.checkEditBorderline.CheckedChanged += new System.EventHandler(this.checkEditBorderline_CheckedChanged);
			// 
			// checkEditFilledArea
			// 
			resources.ApplyResources(this.checkEditFilledArea, "checkEditFilledArea");
			this.checkEditFilledArea.Name = "checkEditFilledArea";
			this.checkEditFilledArea.Properties.Caption = resources.GetString("checkEditFilledArea.Properties.Caption");
			this.checkEditFilledArea.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditFilledArea.Properties.RadioGroupIndex = 0;
			// 
			// checkEditLine
			// 
			resources.ApplyResources(this.checkEditLine, "checkEditLine");
			this.checkEditLine.Name = "checkEditLine";
			this.checkEditLine.Properties.Caption = resources.GetString("checkEditLine.Properties.Caption");
			this.checkEditLine.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.checkEditLine.Properties.RadioGroupIndex = 0;
			this.checkEditLine.TabStop = false;
			this.checkEditLine.CheckedChanged += new System.EventHandler(this.checkEditLine_CheckedChanged);
			// 
			// labelControlTolerances
			// 
			resources.ApplyResources(this.labelControlTolerances, "labelControlTolerances");
			this.labelControlTolerances.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControlTolerances.Name = "labelControlTolerances";
			// 
			// checkEditTolerances
			// 
			resources.ApplyResources(this.checkEditTolerances, "checkEditTolerances");
			this.checkEditTolerances.Name = "checkEditTolerances";
			this.checkEditTolerances.Properties.Caption = resources.GetString("checkEditTolerances.Properties.Caption");
			this.checkEditTolerances.CheckedChanged += new System.EventHandler(this.checkEditTolerances_CheckedChanged);
			// 
			// checkEditGroupBreakdowns
			// 
			resources.ApplyResources(this.checkEditGroupBreakdowns, "checkEditGroupBreakdowns");
			this.checkEditGroupBreakdowns.Name = "checkEditGroupBreakdowns";
			this.checkEditGroupBreakdowns.Properties.Caption = resources.GetString("checkEditGroupBreakdowns.Properties.Caption");
			this.checkEditGroupBreakdowns.CheckedChanged += new System.EventHandler(this.checkEditGroupBreakdowns_CheckedChanged);
			// 
			// panelControlBottom
			// 
			this.panelControlBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControlBottom.Controls.Add(this.panelBar);
			this.panelControlBottom.Controls.Add(this.panelConfiguration);
			resources.ApplyResources(this.panelControlBottom, "panelControlBottom");
			this.panelControlBottom.Name = "panelControlBottom";
			// 
			// TrendChartControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControlBottom);
			this.Controls.Add(this.xtraScrollableControlTop);
			this.Name = "TrendChartControl";
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TrendChartControl_Layout);
			this.Controls.SetChildIndex(this.xtraScrollableControlTop, 0);
			this.Controls.SetChildIndex(this.panelControlBottom, 0);
			this.xtraScrollableControlTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControlScrollableArea)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelBar)).EndInit();
			this.panelBar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkEditExpand.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelConfiguration)).EndInit();
			this.panelConfiguration.ResumeLayout(false);
			this.panelConfiguration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLineStyle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditMarkDots.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditBorderline.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditFilledArea.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditLine.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditTolerances.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditGroupBreakdowns.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControlBottom)).EndInit();
			this.panelControlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
