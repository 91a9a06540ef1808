/*
 * Binds a DevExpress ComboBoxEdit to a map from caption to value. Add records the pair and shows
 * the caption, the Value getter turns the edited caption back into its object, and the setter
 * finds an object's caption and selects it. The dictionary and the editor items must change
 * together, which Add and Clear both do.
 */
namespace GarleVia.UI
{
    using System;
    using System.Collections.Generic;

    using DevExpress.XtraEditors;

    public class SimpleLookupHelper
    {
        private readonly Dictionary<string, object> keyValues;

        private ComboBoxEdit ev;

        public bool AutoAdd { get; set; }

        public SimpleLookupHelper(ComboBoxEdit comboBoxEdit, bool autoAdd)
        {
            this.ev = comboBoxEdit;
            this.keyValues = new Dictionary<string, object>();
            this.AutoAdd = autoAdd;
        }

        public void Add(string caption, object value)
        {
            // Reusing a caption overwrites its stored value but still appends the caption to the
            // items a second time.
            this.keyValues[caption] = value;
            this.ev.Properties.Items.Add(caption);
        }

        public void Clear()
        {
            this.keyValues.Clear();
            this.ev.Properties.Items.Clear();
        }

        public void UpdateEnableStatusAccordingToNumberOfElements()
        {
            // Disabled with zero or one item, since a single entry leaves nothing to choose. Two
            // or more items enable it.
            this.ev.Enabled = this.ev.Properties.Items.Count > 1;
        }

        public void Disable()
        {
            this.ev.Enabled = false;
        }

        public void Enable()
        {
            this.ev.Enabled = true;
        }

        internal string GetCaptionForValue(object value)
        {
            // A linear scan that returns the first caption whose value Equals the argument, or
            // null when none does.
            foreach (KeyValuePair<string, object> pair in this.keyValues)
            {
                if (pair.Value.Equals(value))
                {
                    return pair.Key;
                }
            }

            return null;
        }

        [System.ComponentModel.DefaultValue((string)null)]
        public object Value
        {
            get
            {
                // Text that matches no caption, such as typed free text, is returned unchanged as
                // the raw EditValue. A null EditValue returns null.
                object value = this.ev.EditValue;
                if (value != null)
                {
                    string caption = value.ToString();
                    object valueFromDictionary;

                    if (this.keyValues.TryGetValue(caption, out valueFromDictionary))
                    {
                        value = valueFromDictionary;
                    }
                }

                return value;
            }

            set
            {
                // A null value leaves the current selection as it is.
                if (value == null)
                {
                    return;
                }

                string caption = this.GetCaptionForValue(value);

                if (caption == null)
                {
                    // With AutoAdd, a new value gets its ToString as caption, so the int 5 is
                    // added as "5". Otherwise the first item is selected, and with no items the
                    // editor is left unchanged.
                    if (this.AutoAdd)
                    {
                        caption = value.ToString();
                        this.Add(caption, value);
                    }
                    else if (this.ev.Properties.Items.Count > 0)
                    {
                        this.ev.SelectedIndex = 0;
                        // Reads back the caption of the first item so the final assignment below
                        // re-selects it.
                        caption = this.ev.EditValue.ToString();
                    }
                }

                if (caption != null)
                {
                    this.ev.EditValue = caption;
                }
            }
        }
    }
}
