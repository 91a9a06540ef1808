using System;
using System.ComponentModel;

namespace Selratia.Controls
{
    public partial class SimpleLookup : DevExpress.XtraEditors.XtraUserControl, ISupportInitialize
    {
        /// <summary>
        /// Built with AutoAdd on, so setting an unknown Value adds it as a new entry.
        /// </summary>
        private readonly SimpleLookupHelper simpleLookupHelper;

        [Category("SimpleLookup")]
        public event EventHandler SelectedIndexChanged;

        public SimpleLookup()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates comboBoxEdit.
            simpleLookupHelper = new SimpleLookupHelper(comboBoxEdit);
            comboBoxEdit.SelectedIndexChanged += comboBoxEdit_SelectedIndexChanged;
        }

        void comboBoxEdit_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Re-raised with this control as sender, so handlers never see the inner editor.
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, e);
        }

        public void Add(string caption, Object value)
        {
            simpleLookupHelper.Add(caption, value);
        }

        public void Clear()
        {
            simpleLookupHelper.Clear();
        }

        /// <summary>
        /// This method is used to retrieve original value in a lookup from it's dispplay value (nice label).
        /// For this to work you should store the original value in <see cref="Add"/> method as Value param.
        /// </summary>
        /// <returns>Value or string for the custom given key</returns>
        [Category("SimpleLookup")]
        [DefaultValue(null)]
        public object Value
        {
            get { return simpleLookupHelper.Value; }
            set { simpleLookupHelper.Value = value; }
        }

        /// <summary>
        /// The default matches the designer setting; if typing is allowed, Value returns typed text
        /// that matches no caption as is.
        /// </summary>
        [Category("SimpleLookup")]
        [DefaultValue(DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor)]
        public DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle
        {
            get
            {
                return comboBoxEdit.Properties.TextEditStyle;
            }
            set
            {
                comboBoxEdit.Properties.TextEditStyle = value;
            }
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
    }
}
