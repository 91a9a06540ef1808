using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Linq;

namespace Selratia.Controls
{
    /// <summary>
    /// Keeps caption-to-value pairs while the editor holds only the captions; both must change
    /// together.
    /// </summary>
    public class SimpleLookupHelper
    {
        private readonly ComboBoxEdit comboBoxEdit;
        private readonly IDictionary<string, object> keyValues;
        private bool autoAdd;

        public SimpleLookupHelper(ComboBoxEdit comboBoxEdit) : this(comboBoxEdit,true) {}

        public SimpleLookupHelper(ComboBoxEdit comboBoxEdit,bool autoAdd)
        {
            this.comboBoxEdit = comboBoxEdit;
            this.autoAdd = autoAdd;
            keyValues = new Dictionary<string, object>();
        }

        /// <summary>
        /// If true(default), the items with unknow value are automatically added as new caption=value pairs.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoAdd
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return autoAdd; }
            [System.Diagnostics.DebuggerStepThrough]
            set { autoAdd = value; }
        }

        public void Add(string caption, object value)
        {
            // A repeated caption keeps its last value; the editor gets the caption again as a
            // further item.
            keyValues[caption] = value;
            comboBoxEdit.Properties.Items.Add(caption);
        }

        public void Clear()
        {
            keyValues.Clear();
            comboBoxEdit.Properties.Items.Clear();
        }

        public void UpdateEnableStatusAccordingToNumberOfElements()
        {
            // With one entry or none there is nothing to choose, so the editor is disabled.
            comboBoxEdit.Enabled = comboBoxEdit.Properties.Items.Count > 1;
        }

        public void Disable()
        {
            comboBoxEdit.Enabled = false;
        }

        public void Enable()
        {
            comboBoxEdit.Enabled = true;
        }

        /// <summary>
        /// If item order in the repository is important, then avoid using this method. After all, SimpleLookup is to used where item order does not matter.
        /// </summary>
        /// <param name="value">returned value</param>
        /// <returns>viewable caption for the given param</returns>
        internal string GetCaptionForValue(object value)
        {
            // If performance is an issue, we can use reverse lookup.
            foreach (KeyValuePair<string, object> keyValue in keyValues)
            {
                // Linear scan where the first match wins. Equals is type-strict, so a stored int 1
                // does not match a long 1.
                if (Equals(keyValue.Value, value))
                {
                    return keyValue.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// This method is used to retrieve original value in a lookup from it's dispplay value (nice label).
        /// For this to work you should store the original value in <see cref="Add"/> method as Value param.
        /// </summary>
        /// <returns>Value or string for the custom given key</returns>
        [System.ComponentModel.DefaultValue(null)]
        public Object Value
        {
            get
            {
                // EditValue is the caption; a null or unknown caption is returned unchanged.
                Object retValue = comboBoxEdit.EditValue;

                if (retValue != null)
                {
                    var key = retValue.ToString();

                    if (keyValues.TryGetValue(key, out var returnValue))
                    {
                        retValue = returnValue;
                    }
                }

                return retValue;
            }
            set
            {
                // Null leaves the selection as it is.
                if (value == null) return;

                String caption = GetCaptionForValue(value);

                if (caption == null)
                {
                    if (autoAdd)
                    {
                        // Automatically add non-existing value.
                        caption = value.ToString();
                        // E.g. 42 with no match adds caption "42", and reading Value then gives
                        // back the int 42.
                        Add(caption, value);
                    }
                    else if (comboBoxEdit.Properties.Items.Count > 0)
                    {
                        // Without AutoAdd an unknown value selects the first item; on an empty
                        // list nothing changes.
                        comboBoxEdit.SelectedIndex = 0;
                        caption = comboBoxEdit.EditValue.ToString();
                    }
                }

                if (caption != null)
                {
                    comboBoxEdit.EditValue = caption;
                }
            }
        }
    }
}
