/*
 * Lets the user choose, for each key of a KeyValuePairs collection, whether it is visible and a
 * maximum character count, and stores those choices in a settings dataset. Setting KeyValuePairs
 * creates one check box and one spin editor per key. Setting KeyValuePairsSettingsDs afterwards
 * fills them from existing rows, so KeyValuePairs must be assigned first. The Load handler lays
 * the editors out, and Apply writes their values back by key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Selratia.Biz.Datasets;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using AutoScaleMode = System.Windows.Forms.AutoScaleMode;
using Control = System.Windows.Forms.Control;

namespace Selratia.Report
{
   public class KeyValuePairsSubreportConfigurationControl : ReportConfigurationControl
   {
      private KeyValuePairsSettingsDS keyValuePairsSettings;
      private KeyValuePairs keyValuePairs;
      private IContainer components = null;

      public KeyValuePairsSubreportConfigurationControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Editors are matched to keys by index, so both properties must be set before this runs; a
      /// null KeyValuePairs or settings dataset throws a NullReferenceException here.
      /// </summary>
      public override void Apply()
      {
         base.Apply();
         for (int i = 0; i < keyValuePairs.Count; i++)
         {
            if (keyValuePairsSettings.KeyValuePairsSettings.FindByKey(keyValuePairs.GetKey(i)) != null)
            {
               keyValuePairsSettings.KeyValuePairsSettings.FindByKey(keyValuePairs.GetKey(i)).Visible = checkEdit[i].Checked;
               // The spin value is a decimal and is cast to int; the editor only allows whole
               // values from zero upward.
               keyValuePairsSettings.KeyValuePairsSettings.FindByKey(keyValuePairs.GetKey(i)).MaxChars = (int)spinEdit[i].Value;
            }
            else
            {
               // Keys with no row get a new row holding the current editor values, so a second
               // Apply updates that row instead of adding another.
               keyValuePairsSettings.KeyValuePairsSettings.AddKeyValuePairsSettingsRow(keyValuePairs.GetKey(i), checkEdit[i].Checked, (int)spinEdit[i].Value);
            }
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public KeyValuePairsSettingsDS KeyValuePairsSettingsDs
      {
         get { return keyValuePairsSettings; }
         set
         {
            keyValuePairsSettings = value;
            // Editors are filled only when both objects exist; assigning settings before the keys
            // loads nothing.
            if (keyValuePairsSettings != null && keyValuePairs != null)
            {
               for (int i = 0; i < keyValuePairs.Count; i++)
               {
                  if (keyValuePairsSettings.KeyValuePairsSettings.FindByKey(keyValuePairs.GetKey(i)) != null)
                  {
                     checkEdit[i].Checked = keyValuePairsSettings.KeyValuePairsSettings.FindByKey(keyValuePairs.GetKey(i)).Visible;
                     spinEdit[i].Value = keyValuePairsSettings.KeyValuePairsSettings.FindByKey(keyValuePairs.GetKey(i)).MaxChars;
                  }
                  else
                  {
                     // A key with no stored row defaults to visible, and its spin value is left as
                     // it was.
                     checkEdit[i].Checked = true;
                  }
               }
            }
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public KeyValuePairs KeyValuePairs
      {
         get { return keyValuePairs; }
         set
         {
            keyValuePairs = value;
            if (keyValuePairs != null)
            {
               // Array positions follow key order, which Apply and the settings setter rely on.
               checkEdit = new CheckEdit[keyValuePairs.Count];
               spinEdit = new SpinEdit[keyValuePairs.Count];
               for (int i = 0; i < keyValuePairs.Count; i++)
               {
                  checkEdit[i] = new CheckEdit();
                  spinEdit[i] = new SpinEdit();
                  scrollableArea.Controls.Add(checkEdit[i]);
                  scrollableArea.Controls.Add(spinEdit[i]);
               }
            }
         }
      }

      private CheckEdit[] checkEdit;
      private SpinEdit[] spinEdit;

      /// <summary>
      /// Rows are placed 25 pixels apart, with the check box at the column's X and the spinner 195
      /// pixels to its right.
      /// </summary>
      private void KeyValuePairsSubreportConfigurationControl_Load(object sender, EventArgs e)
      {
         int checkBoxX = 5;
         int checkBoxY = 5;
         int spinnerX = 200;

         if (keyValuePairs != null)
         {
            for (int i = 0; i < keyValuePairs.Count; i++)
            {
               checkEdit[i].Text = keyValuePairs.GetLabel(keyValuePairs.GetKey(i));
               checkEdit[i].Location = new Point(checkBoxX, checkBoxY);
               checkEdit[i].Width = 175;

               spinEdit[i].Properties.BeginInit();
               spinEdit[i].Location = new Point(spinnerX, checkBoxY);
               spinEdit[i].Width = 50;
               spinEdit[i].Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
               spinEdit[i].Properties.DisplayFormat.FormatType = FormatType.Numeric;
               spinEdit[i].Properties.EditFormat.FormatType = FormatType.Numeric;
               spinEdit[i].Properties.IsFloatValue = false;
               spinEdit[i].Properties.Mask.EditMask = "N00";
               spinEdit[i].Properties.MinValue = 0;
               spinEdit[i].Properties.MaxValue = int.MaxValue;
               spinEdit[i].ToolTip = Literals.Instance.GetLiteral("MaxChars");
               spinEdit[i].Properties.EndInit();

               checkBoxY += 25;

               // With more than ten keys the list splits into two columns. For 14 keys, after the
               // seventh (i = 6), X moves 300 pixels right and Y returns to 5, so keys 8 to 14
               // form the second column. For 13 keys, 13 / 2 = 6, so the first column holds six.
               if (keyValuePairs.Count > 10 && i + 1 == keyValuePairs.Count / 2)
               {
                  checkBoxX += 300;
                  spinnerX += 300;
                  checkBoxY = 5;
               }
            }

            int scrollHeight = keyValuePairs.Count * 25;
            int scrollWidth = 250;
            if (keyValuePairs.Count > 10)
            {
               // In two-column mode the height covers half the keys; for 14 keys this is 7 × 25 =
               // 175 pixels, with a width of 550.
               scrollHeight = (keyValuePairs.Count / 2) * 25;
               scrollWidth = 550;
            }
            scrollableArea.MinimumSize = new Size(scrollWidth, scrollHeight);
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary>
      /// Hooks the Load handler, which performs the per-key layout once the editors exist.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyValuePairsSubreportConfigurationControl));
         ((ISupportInitialize)(this.scrollableArea)).BeginInit();
         this.SuspendLayout();
         // 
         // scrollableArea
         // 
         resources.ApplyResources(this.scrollableArea, "scrollableArea");
         // 
         // this
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Name = "KeyValuePairsSubreportConfigurationControl";
         this.Load += new System.EventHandler(this.KeyValuePairsSubreportConfigurationControl_Load);
         ((ISupportInitialize)(this.scrollableArea)).EndInit();
         this.ResumeLayout(false);
      }

      #endregion
   }
}
