/*
 * Lays out key/value pairs as a two-column list of labels, one line per pair. For each pair the
 * settings dataset decides visibility and a character limit. Visible pairs are stacked top to
 * bottom with alternating row colours, and the running height is the basis of ReportContentHeight.
 */
using System.ComponentModel;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Framework.Collections;
using XR = DevExpress.XtraReports.UI;
using System.Drawing;

namespace Selratia.Reporting.Subreports
{
    public class KeyValuePairsSubreport : Subreport
    {
        /// <summary>
        /// Per-key display settings; a key with no row here is shown in full.
        /// </summary>
        private KeyValuePairsSettingsDS keyValuePairsSettingsDs;
        private int reportContentHeight;
        private KeyValuePairs keyValuePairs = new KeyValuePairs();

        public KeyValuePairsSubreport()
        {
        }

        public KeyValuePairsSubreport(IBuildingBlock buildingBlock, KeyValuePairsSettingsDS keyValuePairsSettingsDs)
        {
            this.keyValuePairsSettingsDs = keyValuePairsSettingsDs;
            this.buildingBlock = buildingBlock;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KeyValuePairsSettingsDS KeyValuePairsSettingsDS
        {
            get { return keyValuePairsSettingsDs; }
            set { keyValuePairsSettingsDs = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public KeyValuePairs KeyValuePairs
        {
            get { return keyValuePairs; }
            set { keyValuePairs = value; }
        }

        public override void CreateSubreport()
        {
            base.CreateSubreport();
            // The arrays are indexed by pair position, so the entries for hidden pairs stay null.
            XR.XRLabel[] keyLabels = new XR.XRLabel[keyValuePairs.Count];
            XR.XRLabel[] valueLabels = new XR.XRLabel[keyValuePairs.Count];

            reportContentHeight = ImageSpacing;
            // Toggles once per visible pair: 0 gives black on white and 1 gives the alternating
            // colours, so hidden pairs leave the stripe pattern unbroken.
            int count = 0;

            for (int i = 0; i < keyValuePairs.Count; i++)
            {
                // A pair is shown when it has no settings row or when its row is marked Visible.
                if (keyValuePairsSettingsDs.KeyValuePairsSettings.FindByKey(KeyValuePairs.GetKey(i)) == null ||
                    keyValuePairsSettingsDs.KeyValuePairsSettings.FindByKey(KeyValuePairs.GetKey(i)).Visible == true)
                {
                    keyLabels[i] = new XR.XRLabel();
                    keyLabels[i].Text = KeyValuePairs.GetLabel(KeyValuePairs.GetKey(i));
                    keyLabels[i].Font = DefaultFont;
                    // Keys take 40% of the width and values 60%, each less ImageSpacing. With
                    // width 600 and spacing 10, the key is 230 wide at x 10 and the value is 350
                    // wide at x 240.
                    keyLabels[i].Width = (ReportContentWidth * 40 / 100) - ImageSpacing;
                    // Row height is one and a half font heights, truncated, e.g. a 15-pixel font
                    // gives 22. The same amount moves reportContentHeight down after each visible
                    // pair.
                    keyLabels[i].Height = (int)(DefaultFont.Height * 1.5);
                    keyLabels[i].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                    keyLabels[i].WordWrap = false;
                    keyLabels[i].Location = new System.Drawing.Point(ImageSpacing, reportContentHeight);
                    keyLabels[i].Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 100);

                    // A maxChars of 0 means no limit.
                    int maxChars = 0;
                    if (keyValuePairsSettingsDs.KeyValuePairsSettings.FindByKey(KeyValuePairs.GetKey(i)) != null)
                    {
                        maxChars = keyValuePairsSettingsDs.KeyValuePairsSettings.FindByKey(KeyValuePairs.GetKey(i)).MaxChars;
                    }
                    object value = KeyValuePairs.Get(KeyValuePairs.GetKey(i));
                    string valuestring = "";
                    if (value != null)
                    {
                        valuestring = value.ToString();
                    }

                    valueLabels[i] = new XR.XRLabel();
                    // Values longer than a positive maxChars are cut, e.g. a limit of 5 turns
                    // "ABCDEFG" into "ABCDE". A null value shows as empty.
                    valueLabels[i].Text = maxChars > 0 && maxChars < valuestring.Length ? valuestring.Substring(0, maxChars) : valuestring;
                    valueLabels[i].Font = DefaultFont;
                    valueLabels[i].Width = (ReportContentWidth * 60 / 100) - ImageSpacing;
                    valueLabels[i].Height = (int)(DefaultFont.Height * 1.5);
                    valueLabels[i].TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
                    valueLabels[i].WordWrap = false;
                    valueLabels[i].Location = new System.Drawing.Point((ReportContentWidth * 40 / 100), reportContentHeight);
                    valueLabels[i].Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 0, 0, 0, 100);

                    if (count > 0)
                    {
                        keyLabels[i].ForeColor = ReportImpl.KeyValueAlternatingRowForeground;
                        keyLabels[i].BackColor = ReportImpl.KeyValueAlternatingRowBackground;
                        valueLabels[i].ForeColor = ReportImpl.KeyValueAlternatingRowForeground;
                        valueLabels[i].BackColor = ReportImpl.KeyValueAlternatingRowBackground;
                        count = 0;
                    }
                    else
                    {
                        keyLabels[i].ForeColor = System.Drawing.Color.Black;
                        keyLabels[i].BackColor = System.Drawing.Color.White;
                        valueLabels[i].ForeColor = System.Drawing.Color.Black;
                        valueLabels[i].BackColor = System.Drawing.Color.White;

                        count++;
                    }

                    detail.Controls.Add(keyLabels[i]);
                    detail.Controls.Add(valueLabels[i]);

                    reportContentHeight += (int)(DefaultFont.Height * 1.5);
                }
            }
        }

        public override int ReportContentHeight
        {
            get
            {
                // Adds ImageSpacing below the last row, so with no visible pair the total is two
                // ImageSpacings.
                return reportContentHeight + ImageSpacing;
            }
        }
    }
}
