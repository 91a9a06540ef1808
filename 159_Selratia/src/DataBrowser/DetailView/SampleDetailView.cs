/*
 * Shows one sample row as a label-and-value layout. On Load it clears the layout group, looks the
 * sample up by the row's OID and re-adds the spacer, name, ID and color items. It then creates
 * extra layout items for breakdown levels, limits and one condition-name row plus spectrum chart
 * per measurement. CreateSpectrumChart draws a search reference against the sample when the
 * current node is the standard root folder and saved search settings supply a usable reference.
 * Otherwise it draws the measurement with the breakdown levels' measurements.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Abstractions.Factory;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C5.Interfaces;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Controls;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.WinForms.Constants;
using Selratia.Localization.Abstractions;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace Selratia.DataBrowser.DetailView
{
    public partial class SampleDetailView : DetailViewControl
    {
        /// <summary>
        /// Standard numeric format with two decimals, used for the L*, a* and b* values; for
        /// example 52.3456 becomes "52.35".
        /// </summary>
        private const string Format = "N2";
        /// <summary>
        /// Blank caption for rows that continue a block, such as breakdown levels and every limit
        /// after the first, so no label text appears beside them.
        /// </summary>
        private const string EmptyLabel = " ";
        /// <summary>
        /// When null, Load charts every measurement of the sample; otherwise it charts only the
        /// measurement matching these conditions.
        /// </summary>
        private readonly ISpectrumConditions spectrumConditions;

        /// <summary>
        /// Leaves spectrumConditions null, so every measurement of the sample gets a chart.
        /// </summary>
        public SampleDetailView()
        {
            InitializeComponent();
            spectrumConditions = null;
        }

        /// <summary>
        /// Restricts the charts to the single measurement found for these conditions.
        /// </summary>
        public SampleDetailView(ISpectrumConditions spectrumConditions)
        {
            InitializeComponent();
            this.spectrumConditions = spectrumConditions;
        }

        /// <summary>
        /// Needs no setup beyond setting the flag, so it always returns true.
        /// </summary>
        public override bool Init()
        {
            IsInitialized = true;
            return IsInitialized;
        }

        private void SampleDetailView_Load(object sender, EventArgs e)
        {
            // Removes the designer's items so only the parts that apply to this sample are added
            // back; if DataRow is not a SampleRow, the group stays empty.
            layoutControlGroup.Items.Clear();
            if (DataRow is SampleDS.SampleRow sampleRow)
            {
                layoutControlGroup.Add(emptySpaceItem1);

                // A null result leaves only the spacer item in the group.
                var sample = ColibriBusinessObjectFactory.GetSampleIfExists(sampleRow.Sample_OID);
                if (sample != null)
                {
                    layoutControlGroup.Add(layoutControlItemName);
                    labelControlName.Text = sample.Name;
                    layoutControlGroup.Add(layoutControlItemId);
                    labelControlId.Text = sample.ID;
                    layoutControlGroup.Add(layoutControlItemColor);
                    // One helper instance renders every color preview image in this handler.
                    var devExpressHelper = ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
                    pictureEditColor.Image = devExpressHelper.GetColorPreviewImage(sample.ColorPreview, pictureEditColor.Width, pictureEditColor.Height);
                    // Produces text such as "<illuminant/observer text>: 52.35; -3.10; 12.00",
                    // with the illuminant and observer text taken from the object's string
                    // conversion.
                    labelControlColor.Text = string.Format("{0}: {1}; {2}; {3}",
                        new IlluminantObserverImpl(ColorimetryGlobals.Illuminant, ColorimetryGlobals.OBSERVER),
                        sample.L.ToString(Format),
                        sample.a.ToString(Format),
                        sample.b.ToString(Format));

                    // Each breakdown level gets a row with its own swatch and percentage, placed
                    // after the main color row.
                    if (sample.HasBreakdownLevelsDefined)
                    {
                        var dependentStandardEnum = sample.BreakdownLevelEnum;
                        while (dependentStandardEnum.MoveNext())
                        {
                            var breakdownLevel = dependentStandardEnum.Current;
                            var panelControlBreakdownLevelColor = new PanelControl
                            {
                                Location = new Point(62, 39),
                                Size = new Size(303, 26),
                                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                                BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder
                            };

                            var pictureEditBreakDownLevelColor = new PictureEdit();
                            panelControlBreakdownLevelColor.Controls.Add(pictureEditBreakDownLevelColor);
                            pictureEditBreakDownLevelColor.Location = new Point(0, 0);
                            pictureEditBreakDownLevelColor.Size = new Size(39, 20);
                            // The image is sized from pictureEditColor, which has the same 39 by
                            // 20 size as the new picture edit.
                            pictureEditBreakDownLevelColor.Image = devExpressHelper.GetColorPreviewImage(breakdownLevel.ColorPreview, pictureEditColor.Width, pictureEditColor.Height);

                            LabelControl labelControlBreakdownLevelName = new LabelControl();
                            labelControlBreakdownLevelName.Location = new Point(44, 4);
                            labelControlBreakdownLevelName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            // A breakdown level of 50 gives the text "50%".
                            labelControlBreakdownLevelName.Text = breakdownLevel.BreakdownLevel + "%";
                            panelControlBreakdownLevelColor.Controls.Add(labelControlBreakdownLevelName);

                            // The item is built from the layout control and the panel; no explicit
                            // Add to layoutControlGroup follows.
                            LayoutControlItem layoutControlItemBreakdownLevel = new LayoutControlItem(layoutControlSampleDetail, panelControlBreakdownLevelColor);
                            layoutControlItemBreakdownLevel.Text = EmptyLabel;
                            layoutControlItemBreakdownLevel.SizeConstraintsType = SizeConstraintsType.Custom;
                            // Pins the row height to 30 with a minimum width of 154, the same
                            // constraints the designer gives the color and substrate items.
                            layoutControlItemBreakdownLevel.MaxSize = new Size(0, 30);
                            layoutControlItemBreakdownLevel.MinSize = new Size(154, 30);
                        }
                    }

                    var substrate = sample.Substrate;
                    // With no substrate, the substrate item is not re-added, and the item and its
                    // controls are hidden.
                    if (substrate != null)
                    {
                        layoutControlGroup.Add(layoutControlItemSubstrate);
                        labelControlSubstrateName.Text = substrate.Name;
                        pictureEditSubstrate.Image = devExpressHelper.GetColorPreviewImage(substrate.ColorPreview, pictureEditSubstrate.Width, pictureEditSubstrate.Height);
                    }
                    else
                    {
                        layoutControlItemSubstrate.Visibility = LayoutVisibility.Never;
                        panelControlSubstrate.Visible = false;
                        labelControlSubstrateName.Visible = false;
                        pictureEditSubstrate.Visible = false;
                    }

                    if (sample.HasOwnLimits)
                    {
                        // Only the first limit row is captioned with the localized "LIMIT"
                        // literal, so three limits get the captions "LIMIT", " " and " ".
                        bool first = true;
                        foreach (var limit in sample.Limits)
                        {
                            var labelControl = new LabelControl();
                            var layoutControlItem = new LayoutControlItem(layoutControlSampleDetail, labelControl);
                            layoutControlItem.Text = first ? Literals.Instance.GetLiteral("LIMIT") : EmptyLabel;
                            labelControl.Text = limit.DisplayName;
                            first = false;
                        }
                    }

                    IEnumerator<ISpectrumMeas> spectrumMeasEnum;
                    // With conditions set, the enumerator holds one element, and GetMeasurement
                    // may put a null in it; the null check in the loop skips it.
                    if (spectrumConditions == null)
                        spectrumMeasEnum = sample.SpectrumMeasCollection.AllSpectrumMeasEnum;
                    else
                        spectrumMeasEnum = new List<ISpectrumMeas> { (sample.SpectrumMeasCollection.GetMeasurement(spectrumConditions)) }.GetEnumerator();

                    while (spectrumMeasEnum.MoveNext())
                    {
                        ISpectrumMeas meas = spectrumMeasEnum.Current;
                        // Null measurements get neither a name row nor a chart.
                        if (meas == null)
                            continue;
                        var labelConditionsName = new LabelControl();

                        // The condition name takes the whole row with its caption hidden, and the
                        // chart panel comes next.
                        var layoutControlItemConditionsName = new LayoutControlItem(layoutControlSampleDetail, labelConditionsName);
                        layoutControlItemConditionsName.TextVisible = false;
                        labelConditionsName.Text = meas.SpectrumConditions.DisplayName;

                        var qcSpectrumChart = CreateSpectrumChart(sample, meas);

                        // The panel's 170 minimum height leaves room around the chart, whose own
                        // minimum height is 150.
                        var panelControlQCSectrumChart = new PanelControl()
                        {
                            MinimumSize = new Size(0, 170),
                            Size = new Size(303, 170),
                            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder
                        };
                        panelControlQCSectrumChart.Controls.Add(qcSpectrumChart);

                        var layoutControlItemQCSpectrumChart = new LayoutControlItem(layoutControlSampleDetail, panelControlQCSectrumChart);
                        layoutControlItemQCSpectrumChart.TextVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the search-reference chart only when the current node is the standard root folder;
        /// any other node, or no node, gets the standard chart.
        /// </summary>
        private QCSpectrumChart CreateSpectrumChart(ISample sample, ISpectrumMeas spectrumMeas)
        {
            if (ColibriNode != null && ColibriNode.OID == FolderType.Standard.RootFolderOid)
                return CreateStandardSearchSpectrumChart(sample, spectrumMeas);
            else
                return CreateStandardSpectrumChart(sample, spectrumMeas);
        }

        /// <summary>
        /// Reads the saved search settings when the file exists and uses only the first
        /// ReferenceColor row. That row must be included in the search and hold a non-empty
        /// compressed sample, and the sample rebuilt from it must have a measurement. If any of
        /// these fails, the standard chart is drawn instead.
        /// </summary>
        private QCSpectrumChart CreateStandardSearchSpectrumChart(ISample sample, ISpectrumMeas spectrumMeas)
        {
            var sampleSearchDS = new SampleSearchDS();
            if (File.Exists(FILES.StandardSearchSettingsFile))
                sampleSearchDS.ReadXml(FILES.StandardSearchSettingsFile);
            if (sampleSearchDS.ReferenceColor.Count > 0)
            {
                var referenceColor = sampleSearchDS.ReferenceColor[0];
                if (referenceColor.IncludeInSearch && !string.IsNullOrEmpty(referenceColor.CompressedSample))
                {
                    // The compressed sample is expanded, its relations fixed and its bandpass
                    // correction state filled in if undefined, before wrapping it as a sample
                    // named "Standard".
                    var sampleBO = new SampleBO(referenceColor.CompressedSample);
                    sampleBO.FixRelations();
                    sampleBO.GuessBandpassCorrectionStateIfUndefined();
                    var sampleImpl = new SampleImpl(sampleBO);
                    sampleImpl.Name = "Standard";
                    if (sampleImpl.Measurement != null)
                    {
                        var qcSpectrumChart = new QCSpectrumChart
                        {
                            MinimumSize = new Size(0, 150),
                            Size = new Size(303, 150),
                            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                        };
                        // Makes the chart use its own look-and-feel settings instead of the
                        // application default.
                        qcSpectrumChart.LookAndFeel.UseDefaultLookAndFeel = false;
                        // Both chart paths use the same settings name, so they share the chart
                        // settings stored under "MeasurementDetails".
                        qcSpectrumChart.SettingsName = "MeasurementDetails";
                        // The reference measurement is the main series, compared with the sample's
                        // measurement that is compatible with the reference's spectrum conditions.
                        qcSpectrumChart.SetMeasurements(
                                            sampleImpl.Measurement,
                                            new List<ISpectrumMeas>
                                            {
                                                sample.SpectrumMeasCollection.GetCompatibleSpectrumMeas(null, sampleImpl.Measurement.SpectrumConditions)
                                            });
                        return qcSpectrumChart;
                    }
                }
            }

            return CreateStandardSpectrumChart(sample, spectrumMeas);
        }

        /// <summary>
        /// Collects, for each breakdown level, its measurement under the same spectrum conditions
        /// as spectrumMeas, skipping levels without one. The result is one chart: spectrumMeas
        /// labeled "100%" as the standard, with the collected breakdown measurements as the
        /// compared series.
        /// </summary>
        private QCSpectrumChart CreateStandardSpectrumChart(ISample sample, ISpectrumMeas spectrumMeas)
        {
            var list = new List<ISpectrumMeas>();
            if (sample.HasBreakdownLevelsDefined)
            {
                var breakdownLevelEnum = sample.BreakdownLevelEnum;
                while (breakdownLevelEnum.MoveNext())
                {
                    // Each breakdown level item is cast to ISample to reach its own measurement
                    // collection.
                    var m = ((ISample)breakdownLevelEnum.Current).SpectrumMeasCollection.GetMeasurement(spectrumMeas.SpectrumConditions);
                    if (m != null)
                        list.Add(m);
                }
            }

            var qcChart = new QCSpectrumChart
            {
                MinimumSize = new Size(0, 150),
                Size = new Size(303, 150),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            qcChart.LookAndFeel.UseDefaultLookAndFeel = false;
            qcChart.SettingsName = "MeasurementDetails";
            qcChart.SetStandardLabelText("100%");
            qcChart.SetMeasurements(spectrumMeas, list);

            return qcChart;
        }
    }
}
