/*
 * Builds a two-column editor for the custom properties held by a PropertiesBO and writes edited
 * values back to it. PropagateData clears both panels, sorts the property set, drops properties
 * the user group may not see, and calls AddCustomPropertyToDialog for each one. That method picks
 * an editor by data type, puts it in the right panel with a label or checkbox at the same height
 * in the left panel, and maps the editor to its property in controlToProperty. CollectData later
 * walks that map, turns each editor's value into a string, assigns it, and flags invalid or
 * missing mandatory values with error icons.
 */
using C5;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Controls.Classic;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.DevExpressTranslation;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Editors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Displays all CustomProperties of a certain type connected (many to 1) to a business object.
    /// Each CustomProperty will be represented by label (left) and a value editor (right).
    /// </summary>
    public class CustomPropertiesControl : XtraUserControl
    {
        /// <summary>
        /// Stays null when ServiceLocator.ObjectFactory is null at type initialisation, which is
        /// why every use goes through the null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger<CustomPropertiesControl>();
        /// <summary>
        /// When true, the left column shows a CheckEdit per row instead of a read-only label;
        /// ticking it enables the editor, and CollectData reads each row's enablement from it.
        /// </summary>
        private bool hasCheckBoxes;
        /// <summary>
        /// ANDed with each row's own Enabled flag when editors are built, so false leaves every
        /// editor disabled regardless of the data.
        /// </summary>
        private bool hasEditFields;

        private Selratia.BusinessObject.PropertiesBO propertiesBo;

        /// <summary>
        /// Keys are the value editors only, never the labels; CollectData iterates exactly these
        /// keys, and Clear empties the map before each rebuild.
        /// </summary>
        private readonly IDictionary<Control, BusinessObject.Property> controlToProperty;

        /// <summary>
        /// Created lazily by SetErrorProvider and holds one ErrorProvider per control that has
        /// shown an error since the last ClearErrorProviders.
        /// </summary>
        private IDictionary<Control, ErrorProvider> errorProviders;

        private CustomPropertiesType customPropertiesType;

        /// <summary>
        /// Holds every editor and label created for the current rows so Clear can dispose them
        /// after detaching them from the panels.
        /// </summary>
        private readonly List<Control> myControls;
        /// <summary>
        /// Filled with the labels of empty mandatory properties during CollectData and emptied at
        /// the start of each call; NotProvidedMandatoryFields exposes this same list instance.
        /// </summary>
        private readonly List<string> notProvidedMandatoryFields = new List<string>();
        /// <summary>
        /// panel1 sits in the split container's left side and receives the labels or checkboxes;
        /// panel2 sits in the right side and receives the editors.
        /// </summary>
        private PanelControl panel1;
        private PanelControl panel2;
        /// <summary>
        /// Controller for the tooltips shown for minimal and maximal allowed value/length.
        /// </summary>
        protected ToolTipController toolTipController;
        public SplitContainerControl splitContainerCustomProperties;

        /// <summary>
        /// Point size for both the label and the value font; a change takes effect only at the next
        /// PropagateData.
        /// </summary>
        private float fontSize = 8.25f;

        public CustomPropertiesControl()
        {
            hasCheckBoxes = false;
            hasEditFields = true;
            myControls = new List<Control>();
            controlToProperty = new Dictionary<Control, BusinessObject.Property>();
            this.InitializeComponent();
            // Localizer.Active is a static DevExpress setting, so this replaces the editor
            // localizer for the whole process each time a control is constructed.
            DevExpress.XtraEditors.Controls.Localizer.Active = new Translator();
        }

        /// <summary>
        /// Flag to decide, if CustomPropertiesControl should check for mandatory privat properties
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ValidatePrivateProperties { get; set; }

        [DefaultValue(null)]
        [Browsable(false)]
        public PropertiesBO PropertiesBO
        {
            // Setting the BO only subscribes to its changed event; the editors are built by
            // PropagateData, by Update or when that event is raised by some other sender.
            get => propertiesBo;
            set
            {
                propertiesBo = value;
                if (propertiesBo != null)
                {
                    propertiesBo.BusinessObjectChanged += OnBusinessObjectChanged;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomPropertiesType CustomPropertiesType
        {
            // When left null, CheckPublicPrivatePermissions takes the table name from each
            // property's own type instead of from this value.
            get => customPropertiesType;
            set => customPropertiesType = value;
        }

        [DefaultValue(false)]
        [Category("CustomPropertiesControl")]
        public bool HasCheckBoxes
        {
            get => hasCheckBoxes;
            set => hasCheckBoxes = value;
        }

        [DefaultValue(true)]
        [Category("CustomPropertiesControl")]
        public bool HasEditFields
        {
            get => hasEditFields;
            set => hasEditFields = value;
        }

        [DefaultValue(8.25f)]
        [Category("CustomPropertiesControl")]
        public float FontSize
        {
            get => fontSize;
            set => fontSize = value;
        }

        /// <summary>
        /// Declared with new, so it only rebuilds the rows when called through a
        /// CustomPropertiesControl reference; a call through a Control reference runs just the base
        /// repaint.
        /// </summary>
        public new void Update()
        {
            base.Update();
            this.PropagateData();
        }

        #region Collect Data & Error Provider

        /// <summary>
        /// Blanks the error text on each recorded control first, so its icon disappears, and then
        /// forgets the providers; a null dictionary means no error was ever set.
        /// </summary>
        private void ClearErrorProviders()
        {
            if (errorProviders != null)
            {
                foreach (var control in errorProviders.Keys)
                {
                    errorProviders[control].SetError(control, string.Empty);
                }

                errorProviders.Clear();
            }
        }

        /// <summary>
        /// Reuses the provider already recorded for a control, so repeated errors on one field
        /// replace the message instead of stacking icons.
        /// </summary>
        private void SetErrorProvider(Control control, string message)
        {
            if (errorProviders == null)
            {
                errorProviders = new Dictionary<Control, ErrorProvider>();
            }

            ErrorProvider errorProvider;

            if (!errorProviders.ContainsKey(control))
            {
                errorProvider = new ErrorProvider {ContainerControl = this};
                errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleRight);
                errorProviders.Add(control, errorProvider);
            }
            else
            {
                errorProvider = errorProviders[control];
            }

            errorProvider.SetError(control, message);
        }

        /// <summary>
        /// Passes the control data to the propertiesBo.
        /// </summary>
        /// <returns>true, if the data was passed successfully. False if one or more passed properties are invalid</returns>
        public bool CollectData()
        {
            // Starts true and only turns false on a mandatory or InvalidValueException failure;
            // the loop keeps going after a failure so every bad field gets its own icon.
            var valid = true;

            // fires business object changed event at end of function only
            var anyValueChanged = false;

            // clear all error providers
            this.ClearErrorProviders();
            notProvidedMandatoryFields.Clear();

            // get value from each control and send it to the BO
            foreach (var control in controlToProperty.Keys)
            {
                // get the property belonging to the control
                var property = controlToProperty[control];

                // Entries with a null property are skipped entirely, so their controls neither
                // write values nor get validated.
                if (property != null)
                {
                    // check if the property value will be added to the future businessObject and/or if user can change it
                    var enabled = control.Tag == null ? control.Enabled : ((CheckEdit) control.Tag).Checked;

                    // In checkbox mode the editor's Tag holds its row CheckEdit, as set when the
                    // row was built, which makes the cast valid; the row flag is written only when
                    // it differs.
                    if (property.DataRow.Enabled != enabled)
                    {
                        property.DataRow.Enabled = enabled;
                    }

                    // Pass value:
                    if (control.Enabled)
                    {
                        // Stays empty when an editor has no value, so a cleared date, time or
                        // lookup is stored as an empty string rather than as null.
                        var valueString = "";

                        switch (property.PropertyType.DataRow.DataType)
                        {
                            // Dates are stored day-first in a fixed invariant pattern
                            // (day.month.year hours:minutes), independent of the culture-based
                            // entry mask set up when the editor was built.
                            case PropertyTypeType.dtDateTime:
                                var dateTime = ((DateEdit)control).EditValue;
                                if (dateTime != null)
                                {
                                    valueString = ((DateTime) dateTime).ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
                                }
                                break;
                            case PropertyTypeType.dtDate:
                                var date = ((DateEdit)control).EditValue;
                                if (date != null)
                                {
                                    valueString = ((DateTime) date).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
                                }
                                break;
                            // Only hours and minutes are kept; any seconds in the editor value are
                            // dropped.
                            case PropertyTypeType.dtTime:
                                var time = ((TimeEdit)control).EditValue;
                                if (time != null)
                                {
                                    valueString = ((DateTime) time).ToString("HH:mm", CultureInfo.InvariantCulture);
                                }
                                break;
                            // The file editor exposes its value as a string already, so no
                            // conversion is needed.
                            case PropertyTypeType.dtFile:
                                valueString = ((FileCustomPropertyControl) control).EditValue;
                                break;
                            // Covers selection, lookups, numbers, strings and booleans through
                            // EditValue.ToString with no culture argument, unlike the fixed
                            // invariant formats used for dates and times.
                            default:
                                if (((BaseEdit)control).EditValue != null)
                                {
                                    valueString = ((BaseEdit)control).EditValue.ToString();
                                }
                                break;
                        }

                        try
                        {
                            // The Restricted text is the placeholder row a lookup shows when the
                            // stored value is not in its list; skipping it leaves the stored value
                            // untouched.
                            if (property.Value != valueString && valueString != Localization.Abstractions.LiteralsResx.Restricted)
                            {
                                property.Value = valueString;
                                anyValueChanged = true;
                            }

                            // Checked on AsString after the assignment above, and only when
                            // ValidatePrivateProperties is set; the label goes into the list that
                            // callers read through NotProvidedMandatoryFields.
                            if (ValidatePrivateProperties && property.PropertyType.Mandatory && string.IsNullOrEmpty(property.AsString))
                            {
                                notProvidedMandatoryFields.Add(property.PropertyType.Label);
                                valid = false;
                                this.SetErrorProvider(control, Localization.Abstractions.LiteralsResx.FieldIsMandatory);
                            }
                        }
                        catch (InvalidValueException e)
                        {
                            // The exception comes from assigning property.Value; its message is
                            // shown beside the field, and anyValueChanged is not set for this
                            // field.
                            valid = false;
                            this.SetErrorProvider(control, e.Message);
                        }
                    }
                }
            }

            // Fired once after the loop, even when some fields were invalid, and with this as
            // sender so OnBusinessObjectChanged does not rebuild the rows being edited.
            if (anyValueChanged)
            {
                propertiesBo.FireBusinessObjectChanged(this);
            }

            return valid;
        }

        /// <summary>
        /// Returns the live list, so its content changes on the next CollectData.
        /// </summary>
        public List<string> NotProvidedMandatoryFields => notProvidedMandatoryFields;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            // Write-only; it disables the whole split container holding both columns rather than
            // each editor.
            set => splitContainerCustomProperties.Enabled = !value;
        }

        #endregion

        #region Populate Dialog

        /// <summary>
        /// Resets the control and empties everything.
        /// </summary>
        public void Clear()
        {
            // Controls are detached from the panels before disposal; error providers are not
            // touched here and are cleared by the next CollectData.
            panel1.Controls.Clear();
            panel2.Controls.Clear();

            // dispose labels and text boxes
            foreach (var control in myControls)
            {
                control.Dispose();
            }

            myControls.Clear();

            controlToProperty.Clear();
        }

        /// <summary>
        /// Fills the control with the datat stored in propertiesBo
        /// and creates this additional dialog elements.
        /// </summary>
        public void PropagateData()
        {
            // Layout is suspended so the many added controls are positioned in one pass when
            // ResumeLayout runs.
            this.SuspendLayout();
            this.Clear();

            // With no BO or an empty property set the whole control is hidden instead of showing
            // empty columns.
            if (propertiesBo != null && propertiesBo.PropertySet.ListOfInstances.Count > 0)
            {
                // sort CustomProperty before adding 
                // to display in the correct order
                this.propertiesBo.PropertySet.sort();

                var labelFont = new Font("Microsoft Sans Serif", fontSize, FontStyle.Regular, GraphicsUnit.Point, 0);
                var valueFont = new Font("Microsoft Sans Serif", fontSize, FontStyle.Regular, GraphicsUnit.Point, 0);
                // Both metrics derive from the font height: if GetHeight returned 13, the spacing
                // is round(2.6)+2 = 5 pixels and one character is round(10.4) = 10 pixels wide.
                var propertyHeight = (int) Math.Round(valueFont.GetHeight() * 0.2) + 2;
                var charWidth = (int) Math.Round(valueFont.GetHeight() * 0.8);

                // Passed by ref and advanced only for rows actually shown, so tab indexes stay
                // contiguous when properties are hidden.
                var index = 0;
                var yPosition = 4;

                var service = ServiceLocator.ObjectFactory.Create<IClassicCustomPropertyService>();
                var properties = propertiesBo.PropertySet.ListOfInstances.ToList();
                // Filters a copy of the instance list, so the BO's own property set keeps every
                // property.
                properties.RemoveAll(property => !service.HasValidUserGroup(property.DataRow.PropertyType_ID));

                foreach (var property in properties)
                {
                    // A failing property is logged and skipped so the remaining properties are
                    // still shown.
                    try
                    {
                        // Arguments are the value font, character width, value margins 3 (left)
                        // and 20 (right), the label font, label margins 4 and 2, and the row
                        // spacing; the returned y becomes the next row's top.
                        yPosition = this.AddCustomPropertyToDialog(
                            property,
                            valueFont, charWidth, 3, yPosition, 20,
                            labelFont, 4, 2, propertyHeight,
                            ref index);
                    }
                    catch (Exception e)
                    {
                        Log?.Error($"Cannot add CustomProperty {property.Type} {property.DisplayString}:{e.Message}");
                    }
                }

                // The split container grows to the last row's bottom plus one more spacing, so its
                // height tracks the number of shown rows.
                this.splitContainerCustomProperties.Height = yPosition + propertyHeight;
                this.Visible = true;
            }
            else
            {
                this.Visible = false;
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Adds the CustomProperty to the dialog.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="valueFont"></param>
        /// <param name="charWidth"></param>
        /// <param name="valueLeft"></param>
        /// <param name="yPosition"></param>
        /// <param name="valueRight"></param>
        /// <param name="labelFont"></param>
        /// <param name="labelLeft"></param>
        /// <param name="labelRight"></param>
        /// <param name="vSpacing"></param>
        /// <param name="propertyIndex"></param>
        /// <returns></returns>
        private int AddCustomPropertyToDialog(
            BusinessObject.Property property,
            Font valueFont, int charWidth, int valueLeft, int yPosition, int valueRight,
            Font labelFont, int labelLeft, int labelRight, int vSpacing,
            ref int propertyIndex)
        {
            // Both flags start from the stored row and hasEditFields and can then be narrowed by
            // the public/private permission check.
            var visible = property.DataRow.Visible;
            var enabled = property.DataRow.Enabled && hasEditFields;
            var label = property.PropertyType.DataRow.DefaultLabel;
            this.CheckPublicPrivatePermissions(property, ref visible, ref enabled);

            // A hidden property leaves y and the index unchanged, so no gap or tab slot is
            // produced.
            if (!visible)
            {
                return yPosition;
            }

            var valueAsString = property.Value;

            var minimum = property.PropertyType.DataRow.MinValue;
            var maximum = property.PropertyType.DataRow.MaxValue;
            var regEx = property.PropertyType.DataRow.RegEx;

            // int.MaxValue marks a row whose editor stretches across the right panel; branches
            // that compute a pixel width give the editor a fixed width instead.
            var length = int.MaxValue;

            Control editControl;
            var selectionValues = property.PropertyType.SelectionValue;
            var dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (property.PropertyType.DataRow.DataType)
            {
                // Each selection value becomes a radio item with its SelectionText entry as
                // caption, falling back to the value when there are fewer captions than values.
                case PropertyTypeType.dtSelection:
                {
                    var ctrl = new RadioGroup();
                    editControl = ctrl;
                    length = 0;
                    var alternativesOfUser = property.PropertyType.SelectionText;
                    for (var i = 0; i < selectionValues.Length; i++)
                    {
                        var value = selectionValues[i];
                        var user = alternativesOfUser.Length > i ? alternativesOfUser[i] : value;
                        var ri = new RadioGroupItem(value, user);
                        ctrl.Properties.Items.Add(ri);
                        length = Math.Max(length, user.Length + 3);
                    }

                    ctrl.EditValue = valueAsString;
                    // Height is 1.8 line heights per item: three items with a line height of 13
                    // give round(70.2) = 70 pixels.
                    ctrl.Height = (int) Math.Round(ctrl.Properties.Items.Count * valueFont.GetHeight() * 1.8);
                    length = charWidth * length;
                }
                    break;
                // The entry mask follows the current culture's short date pattern while
                // CollectData stores a fixed pattern, so display and storage formats can differ.
                case PropertyTypeType.dtDate:
                {
                    var ctrl = new DateEdit();
                    editControl = ctrl;
                    ctrl.Properties.ShowClear = true;
                    ctrl.Properties.AllowNullInput = DefaultBoolean.True;
                    ctrl.Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
                    ctrl.Properties.Mask.EditMask = dateTimeFormat.ShortDatePattern;
                    ctrl.EditValue = property.TypedValue;
                    length = charWidth * 10;
                }
                    break;
                // Mask and display format both combine the culture's short date and short time
                // patterns so the editor shows the time part as well.
                case PropertyTypeType.dtDateTime:
                {
                    var ctrl = new DateEdit();
                    editControl = ctrl;
                    ctrl.Properties.ShowClear = true;
                    ctrl.Properties.AllowNullInput = DefaultBoolean.True;
                    ctrl.Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
                    ctrl.Properties.Mask.EditMask =
                        dateTimeFormat.ShortDatePattern + " " + dateTimeFormat.ShortTimePattern;
                    ctrl.Properties.DisplayFormat.FormatType = FormatType.DateTime;
                    ctrl.Properties.DisplayFormat.FormatString =
                        dateTimeFormat.ShortDatePattern + " " + dateTimeFormat.ShortTimePattern;
                    ctrl.EditValue = property.TypedValue;
                    length = charWidth * 14;
                }
                    break;
                case PropertyTypeType.dtTime:
                {
                    var ctrl = new TimeEdit();
                    editControl = ctrl;
                    ctrl.Properties.AllowNullInput = DefaultBoolean.True;
                    ctrl.Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
                    ctrl.Properties.Mask.EditMask = dateTimeFormat.ShortTimePattern;
                    ctrl.EditValue = property.TypedValue;
                    length = charWidth * 6;
                }
                    break;
                // Choices are bound through a DataTable whose Display and Value columns match
                // DisplayMember and ValueMember; the popup shows at most 12 rows.
                case PropertyTypeType.dtLookup:
                {
                    var ctrl = new LookUpEdit();
                    editControl = ctrl;
                    var values = selectionValues;
                    var alternativesOfUser = property.PropertyType.SelectionText;
                    var dataTable = new DataTable();
                    dataTable.Columns.Add("Display", typeof(string));
                    dataTable.Columns.Add("Value", typeof(string));
                    for (var i = 0; i < values.Length; i++)
                    {
                        var user = alternativesOfUser.Length > i ? alternativesOfUser[i] : values[i];
                        dataTable.Rows.Add(user, values[i]);
                    }

                    ctrl.Properties.DataSource = dataTable;
                    ctrl.Properties.DisplayMember = "Display";
                    ctrl.Properties.ValueMember = "Value";
                    ctrl.Properties.AppearanceDropDown.Font = valueFont;
                    ctrl.Properties.ImmediatePopup = true;
                    ctrl.Properties.DropDownRows = Math.Min(12, values.Length);
                    ctrl.Properties.ShowFooter = false;
                    if (!string.IsNullOrEmpty(regEx))
                    {
                        ctrl.Properties.Mask.MaskType = MaskType.RegEx;
                        ctrl.Properties.Mask.EditMask = regEx;
                    }

                    // A non-empty stored value missing from the configured list is not shown as
                    // such; a Restricted row is added and selected instead, which CollectData then
                    // refuses to write back.
                    var valueInList = false;
                    foreach (var value in values)
                    {
                        if (value == valueAsString)
                        {
                            valueInList = true;
                            break;
                        }
                    }

                    if (valueInList || string.IsNullOrEmpty(valueAsString))
                    {
                        ctrl.EditValue = valueAsString;
                    }
                    else
                    {
                        dataTable.Rows.Add(Localization.Abstractions.LiteralsResx.Restricted, Localization.Abstractions.LiteralsResx.Restricted);
                        ctrl.Properties.DataSource = dataTable;
                        ctrl.EditValue = Localization.Abstractions.LiteralsResx.Restricted;
                    }

                    // Width comes from the longest display text, including a Restricted row if one
                    // was added, plus two characters: a longest text of 8 with charWidth 10 gives
                    // 100 pixels.
                    length = 0;
                    foreach (DataRow u in dataTable.Rows)
                    {
                        var uu = u["Display"].ToString();
                        length = Math.Max(length, uu.Length);
                    }

                    length = charWidth * (length + 2);
                }
                    break;
                // Entries come from ICustomPropertyEnumBizService on demand instead of from a
                // fixed list on the property type.
                case PropertyTypeType.dtLookupEnum:
                {
                    var ctrl = new LookUpEdit();
                    editControl = ctrl;
                    var propertyTypeId = property.PropertyType.ID;
                    var service = ServiceLocator.ObjectFactory.Create<ICustomPropertyEnumBizService>();

                    // Load up to 20 entries from the service for the current search text.
                    void LoadSuggestions(object sender, LookUpEditAutoSuggestEventArgs args)
                    {
                        // Every suggestion list starts with a "-" entry; a blank search returns
                        // only that entry without calling the service, otherwise up to 20 service
                        // results follow it.
                        var searchText = args.Text ?? "";
                        Task<ICollection> result;
                        try
                        {
                            result = Task.Run<ICollection>(async () =>
                            {
                                var list = new List<LookupEnumEntry>
                                {
                                    new("-", "-")
                                };

                                if (string.IsNullOrWhiteSpace(searchText))
                                {
                                    return list;
                                }

                                var items = await service.SearchLookupEnumValuesAsync(propertyTypeId, searchText, 20, args.CancellationToken).ConfigureAwait(false);
                                list.AddRange(items.Select(CreateLookupEnumEntry));
                                return list;
                            }, args.CancellationToken);
                            // The task itself is handed to the editor, which awaits it; the search
                            // runs off the UI thread and honours the editor's cancellation token.
                            args.QuerySuggestions = result;
                        }
                        catch (Exception e)
                        {
                            Log?.Error(e);
                        }
                    }

                    ctrl.AutoSuggest += LoadSuggestions;

                    // Width is at least 30 characters or the stored value's length if longer, plus
                    // two: a 40-character value gives 42 × charWidth pixels.
                    length = 30;
                    length = Math.Max(length, (valueAsString ?? "").Length);
                    length = charWidth * (length + 2);

                    // Pin the currently stored value into the initial list so the editor
                    // doesn't reset to the placeholder before the user opens the dropdown.
                    var matches = Task.Run(() => service.SearchLookupEnumValuesAsync(propertyTypeId, valueAsString, 20, CancellationToken.None)).Result;
                    // The search is matched against the stored string and may return related
                    // entries; only an entry whose PropertyValue equals it exactly counts as the
                    // current value.
                    var initialValue = matches.FirstOrDefault(i => i.PropertyValue == valueAsString);

                    ctrl.EditValue = initialValue?.PropertyValue;

                    // Seed the source with the found entries so the label is correct on
                    // first render; without any, fall back to the raw stored value.
                    var seeded = new List<LookupEnumEntry>(matches.Select(CreateLookupEnumEntry));
                    // Uses the matched entry's label when there is one, otherwise the raw stored
                    // value for both display and value.
                    var fallbackDisplay = initialValue?.DisplayLabel() ?? valueAsString;
                    var fallback = new LookupEnumEntry(fallbackDisplay, initialValue?.PropertyValue ?? valueAsString);
                    // The seeded source keeps every search result, not just the exact match, and
                    // falls back to the single raw entry only when the search found nothing.
                    if (seeded.Count == 0)
                    {
                        seeded.Add(fallback);
                    }

                    ctrl.Properties.DisplayMember = "Display";
                    ctrl.Properties.ValueMember = "Value";
                    ctrl.Properties.AppearanceDropDown.Font = valueFont;
                    ctrl.Properties.ImmediatePopup = true;
                    ctrl.Properties.DropDownRows = 12;
                    ctrl.Properties.ShowFooter = false;
                    ctrl.Properties.DataSource = seeded;
                    ctrl.EditValue = fallback.Value;

                    // With exactly one entry that holds the stored value, that entry is selected
                    // outright, so the display text is filled in at once.
                    if (seeded.Count == 1 && seeded[0].Value == fallback.Value)
                    {
                        ctrl.ItemIndex = 0;
                    }

                    // AutoSuggest mode makes typing raise the AutoSuggest event handled by
                    // LoadSuggestions, and the popup filters entries by prefix.
                    ctrl.Properties.SearchMode = SearchMode.AutoSuggest;
                    ctrl.Properties.PopupFilterMode = PopupFilterMode.StartsWith;
                }
                    break;
                // min and max use -1 to mean no bound; CalcInterval reads -1 the same way, so a
                // configured bound of -1 counts as missing when the step is chosen.
                case PropertyTypeType.dtInteger:
                {
                    var ctrl = new SnapSpinEdit();
                    editControl = ctrl;
                    ctrl.MinimumSize = new Size(ctrl.Width, 20);
                    var min = -1;
                    var max = -1;
                    if (!string.IsNullOrEmpty(minimum))
                    {
                        // A bound that is not an invariant integer throws here; the exception
                        // reaches PropagateData's catch, which logs it and skips this property.
                        min = int.Parse(minimum, CultureInfo.InvariantCulture);
                        ctrl.MinValue = min;
                        ctrl.Properties.MinValue = min;
                    }

                    if (!string.IsNullOrEmpty(maximum))
                    {
                        max = int.Parse(maximum, CultureInfo.InvariantCulture);
                        ctrl.MaxValue = max;
                        ctrl.Properties.MaxValue = max;
                    }

                    // A stored value that is not an invariant integer leaves the spin editor
                    // empty, which AllowNullInput permits.
                    var valueInt = int.TryParse(valueAsString, NumberStyles.Integer, CultureInfo.InvariantCulture, out var valueInt1) ? valueInt1 : (int?)null;
                    ctrl.EditValue = valueInt;
                    // With no bounds, max - min is 0, so the step is always computed; with both
                    // bounds 0 and 1000 the step is 1000/50 = 20.
                    if (max - min < 1000000)
                    {
                        var increment = CalcInterval(min, max, valueAsString);
                        ctrl.Properties.Increment = increment;
                    }

                    ctrl.Properties.IsFloatValue = false;
                    ctrl.Properties.AllowNullInput = DefaultBoolean.True;
                    // The N00 mask restricts input to whole numbers, matching IsFloatValue =
                    // false.
                    ctrl.Properties.Mask.EditMask = "N00";
                    ctrl.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                    length = charWidth * 8;
                }
                    break;
                // NaN marks a missing float bound; parsed bounds are converted to decimal for the
                // spin editor's limits.
                case PropertyTypeType.dtFloat:
                {
                    var ctrl = new SnapSpinEdit();
                    editControl = ctrl;
                    ctrl.MinimumSize = new Size(ctrl.Width, 20);
                    double minFloat = double.NaN;
                    double maxFloat = double.NaN;
                    if (!string.IsNullOrEmpty(minimum))
                    {
                        minFloat = double.Parse(minimum, CultureInfo.InvariantCulture);
                        ctrl.MinValue = (decimal)minFloat;
                        ctrl.Properties.MinValue = (decimal)minFloat;
                    }

                    if (!string.IsNullOrEmpty(maximum))
                    {
                        maxFloat = double.Parse(maximum, CultureInfo.InvariantCulture);
                        ctrl.MaxValue = (decimal)maxFloat;
                        ctrl.Properties.MaxValue = (decimal)maxFloat;
                    }

                    // With an empty stored value the text, step, float mask and width are all left
                    // unset, so the length stays int.MaxValue and the editor stretches.
                    if (!string.IsNullOrEmpty(valueAsString))
                    {
                        ctrl.Text = valueAsString;
                        // Bounds are truncated to int for CalcInterval, so fractional bounds
                        // affect the step only through their integer part.
                        var increment = CalcInterval((int)minFloat, (int)maxFloat, valueAsString);
                        ctrl.Properties.Increment = increment;
                        ctrl.Properties.IsFloatValue = true;
                        ctrl.Properties.Mask.EditMask = "f";
                        ctrl.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                        length = charWidth * 8;
                    }
                }
                    break;
                // Strings use a hyperlink editor with a normal text box; a single click edits text
                // rather than following the link.
                case PropertyTypeType.dtString:
                {
                    var ctrl = new HyperLinkEdit();
                    editControl = ctrl;
                    ctrl.EditValue = valueAsString;
                    ctrl.Properties.TextEditStyle = TextEditStyles.Standard;
                    ctrl.Properties.SingleClick = false;
                }
                    break;
                case PropertyTypeType.dtBoolean:
                {
                    // AllowGrayed gives three states so a missing value shows as Indeterminate
                    // instead of unchecked; the caption stays empty because the left column
                    // carries the label.
                    var ctrl = new CheckEdit();
                    // use default CheckState.Undetermined if no value was given
                    ctrl.Properties.AllowGrayed = true;
                    var propertyValue = (bool?)property.TypedValue;

                    if (propertyValue == null)
                    {
                        ctrl.CheckState = CheckState.Indeterminate;
                    }
                    else
                    {
                        ctrl.Checked = (bool) propertyValue;
                    }

                    editControl = ctrl;
                    ctrl.Text = "";
                }
                    break;
                // The file editor receives the whole property and reads and presents its value
                // itself.
                case PropertyTypeType.dtFile:
                    editControl = new FileCustomPropertyControl
                    {
                        Property = property
                    };
                    break;
                // Plain text fields: an explicit RegEx on the type wins; otherwise min and max
                // become a length pattern, such as 2 and 10 giving .{2,10}, only 10 giving .{,10}
                // and only 3 giving .{3,}.
                default:
                {
                    var ctrl = new TextEdit();
                    // Disabled text keeps the normal fore colour so values in disabled rows stay
                    // readable.
                    ctrl.Properties.AppearanceDisabled.ForeColor = ctrl.Properties.Appearance.ForeColor;
                    ctrl.Properties.AppearanceDisabled.Options.UseForeColor = true;
                    editControl = ctrl;
                    ctrl.Text = valueAsString;
                    if (!string.IsNullOrEmpty(regEx))
                    {
                        ctrl.Properties.Mask.MaskType = MaskType.RegEx;
                        ctrl.Properties.Mask.EditMask = regEx;
                    }
                    else
                    {
                        var minLength = -1;
                        var maxLength = -1;
                        if (!string.IsNullOrEmpty(minimum))
                        {
                            minLength = int.Parse(minimum, CultureInfo.InvariantCulture);
                        }

                        if (!string.IsNullOrEmpty(maximum))
                        {
                            maxLength = int.Parse(maximum, CultureInfo.InvariantCulture);
                        }

                        if (minLength != -1 || maxLength != -1)
                        {
                            var s = new System.Text.StringBuilder();
                            s.Append(".{");
                            if (minLength != -1)
                            {
                                s.Append(minLength);
                            }

                            s.Append(",");
                            if (maxLength != -1)
                            {
                                s.Append(maxLength);
                            }

                            s.Append("}");

                            ctrl.Properties.Mask.MaskType = MaskType.RegEx;
                            ctrl.Properties.Mask.EditMask = s.ToString();
                        }
                    }

                    // Types with a negative DataType value are read-only in this branch unless
                    // checkbox mode is active.
                    if (property.PropertyType.DataRow.DataType < 0 && !hasCheckBoxes)
                    {
                        ctrl.Properties.ReadOnly = true;
                    }
                }
                    break;
            }

            editControl.Font = valueFont;
            editControl.Location = new Point(valueLeft, yPosition);

            // Stretching editors fill the right panel minus both margins and anchor right so they
            // follow the splitter; fixed-width editors anchor only top and left.
            if (length == int.MaxValue)
            {
                editControl.Width = panel2.Width - valueLeft - valueRight;
                editControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
            else
            {
                editControl.Width = length;
                editControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }

            // Editors take odd tab indexes and their checkboxes the even one before: the row with
            // index 2 gives checkbox 4 and editor 5.
            editControl.TabIndex = 2 * propertyIndex + 1;
            editControl.TabStop = true;
            editControl.Enabled = enabled;

            // Disabled rows are registered too, because CollectData also writes back each row's
            // enablement.
            controlToProperty[editControl] = property;
            // The tooltip shows the raw min and max strings, which are lengths for text fields and
            // values for numbers; with neither, no tooltip is attached.
            if (editControl is BaseEdit baseControl)
            {
                var sb = new System.Text.StringBuilder();
                if (!string.IsNullOrEmpty(minimum))
                {
                    sb.Append("Minimum value/length: ").Append(minimum);
                }

                if (!string.IsNullOrEmpty(maximum))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("\n");
                    }

                    sb.Append("Maximum value/length: ").Append(maximum);
                }

                if (sb.Length > 0)
                {
                    baseControl.ToolTipController = toolTipController;
                    baseControl.ToolTipTitle = "Constraints";
                    baseControl.ToolTip = sb.ToString();
                }
            }

            panel2.Controls.Add(editControl);
            myControls.Add(editControl);

            // In checkbox mode the two Tags link the row both ways: the checkbox points to its
            // editor for CheckedChanged, and the editor points to its checkbox for CollectData and
            // right-click.
            Control labelControl;
            if (hasCheckBoxes)
            {
                var ctrl = new CheckEdit();
                labelControl = ctrl;
                ctrl.Properties.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
                ctrl.Checked = enabled;
                ctrl.Tag = editControl;
                ctrl.TabIndex = editControl.TabIndex - 1;
                ctrl.TabStop = true;
                ctrl.LookAndFeel.Style = LookAndFeelStyle.Skin;
                ctrl.CheckedChanged += checkEdit_CheckedChanged;
                editControl.Tag = ctrl;
            }
            else
            {
                // Otherwise the label is a disabled, borderless, read-only TextEdit that keeps its
                // fore colour, trims long text with an ellipsis and is skipped by Tab.
                var ctrl = new TextEdit();
                labelControl = ctrl;
                ctrl.Properties.AppearanceDisabled.ForeColor = ctrl.ForeColor;
                ctrl.Properties.AppearanceDisabled.Options.UseForeColor = true;
                ctrl.Enabled = false;
                ctrl.Properties.Appearance.Options.UseTextOptions = true;
                ctrl.Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                ctrl.Properties.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
                ctrl.Properties.BorderStyle = BorderStyles.NoBorder;
                ctrl.Properties.ReadOnly = true;
                ctrl.TabStop = false;
                ctrl.LookAndFeel.Style = LookAndFeelStyle.Skin;
                ctrl.BackColor = System.Drawing.Color.Transparent;
            }

            labelControl.Text = label;
            labelControl.Font = labelFont;
            // Labels span the left panel minus both margins and anchor right so they follow the
            // splitter.
            labelControl.Width = panel1.Width - labelLeft - labelRight;
            labelControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControl.Location = new Point(labelLeft, yPosition);
            panel1.Controls.Add(labelControl);
            myControls.Add(labelControl);

            propertyIndex++;

            // The next row starts below this editor plus the spacing: y 4, editor height 20 and
            // spacing 5 give 29.
            yPosition += editControl.Height + vSpacing;
            return yPosition;
        }

        /// <summary>
        /// Selection dropdown entries: <paramref name="Value"/> is what gets persisted as the
        /// custom property value; <paramref name="Display"/> is the human label shown in the
        /// popup and committed into the edit box once the user picks an item.
        /// </summary>
        public class LookupEnumEntry
        {
            public LookupEnumEntry(string display, string value)
            {
                Display = display;
                Value = value;
            }

            /// <summary>
            /// The lookup editor binds to these by the names Display and Value through
            /// DisplayMember and ValueMember, so renaming them breaks the binding.
            /// </summary>
            public string Display { get; }
            public string Value { get; }
        }

        /// <summary>
        /// A null model still yields an entry, with empty display and value.
        /// </summary>
        private static LookupEnumEntry CreateLookupEnumEntry(CustomPropertyEnumerationReadOnlyModel i)
            => new(i?.DisplayLabel() ?? "", i?.PropertyValue ?? "");

        /// <summary>
        /// Same mapping for the interface form; a null input also yields empty strings.
        /// </summary>
        private static LookupEnumEntry CreateLookupEnumEntry(IReadOnlyPropertyEnumeration i)
            => new(i?.GetLabel() ?? "", i?.GetPropertyValue() ?? "");

        /// <summary>
        /// Calculates the step size for incrementing a value.
        /// </summary>
        /// <param name="minVal">The minimum value.</param>
        /// <param name="maxVal">The maximum value.</param>
        /// <param name="value">The value to determine the step size from.</param>
        /// <returns>The calculated step size.</returns>
        private static int CalcInterval(int minVal, int maxVal, string value)
        {
            // Initial guess for step size.
            int interval = 1; 
            // Both bounds known: a fiftieth of the range by integer division, so 0 to 120 gives 2;
            // otherwise a fiftieth of the parsed value.
            if (minVal != -1 && maxVal != -1)
            {
                // If both min and max are specified,
                // base the step size on their range.
                interval = (maxVal - minVal) / 50;
            }
            else
            {
                // If range is not specified,
                //attempt to derive step size from the value.
                if (int.TryParse(value, out var val))
                {
                    // Parsing uses the current culture and integers only, so a value such as 1.5
                    // fails and the step stays 1; negative values are lifted to 1 below.
                    interval = val / 50;
                }
            }
            // Ensure the step size is at least 1.
            interval = Math.Max(interval, 1); 

            // Round to a "nice" step value: keep the magnitude, then snap the
            // normalized leading decade to 1, 2, or 5.
            var magnitude = (int)Math.Log10(interval);
            // Interval 450 gives magnitude 2, power 100 and normalized 4.5, which snaps to 5 for a
            // step of 500; interval 146 gives 1.46, which snaps to 1 for a step of 100.
            var power = (int)Math.Pow(10, magnitude);
            var normalized = (double)interval / power;
            // Leading digits from 1 to 1.5 give 1, above 1.5 and below 3.5 give 2, and every
            // larger value up to 10 gives 5.
            normalized = normalized >= 1 && normalized <= 1.5 ? 1 : normalized > 1.5 && normalized < 3.5 ? 2 : 5;
            interval = (int)(normalized * power);

            return interval;
        }

        #endregion

        #region Events

        /// <summary>
        /// Wired to panel2 in InitializeComponent; right-clicking an editor ticks its row checkbox
        /// in checkbox mode, which through CheckedChanged enables the editor.
        /// </summary>
        private void groupBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // check if checkboxes are enabled
                if (((Control) sender).GetChildAtPoint(new Point(e.X, e.Y))?.Tag is CheckEdit checkEdit)
                {
                    checkEdit.Checked = true;
                }
            }
        }

        /// <summary>
        /// Static because it reaches the editor only through the sender's Tag; unticking disables
        /// the editor without moving focus.
        /// </summary>
        private static void checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            var ctrl = (CheckEdit) sender;
            // if Value is enabled, Enabled must be set first, else Focus wont have any effect
            if (ctrl.Tag is Control value)
            {
                value.Enabled = ctrl.Checked;
                if (ctrl.Checked)
                {
                    value.Focus();
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The BO raises this with a sender; any sender other than this control rebuilds all rows,
        /// dropping edits not yet passed on by CollectData.
        /// </summary>
        private void OnBusinessObjectChanged(object sender)
        {
            if (sender != this)
            {
                this.PropagateData();
            }
        }

        /// <summary>
        /// Leaves visible and enabled as they are when the type has no Private value or lists
        /// several comma-separated table names; otherwise the biz service decides by table name.
        /// </summary>
        private void CheckPublicPrivatePermissions(ICustomPropertyValue property, ref bool visible, ref bool enabled)
        {
            if (property.Type.IsPrivateNull())
            {
                return;
            }
            var privateProp = property.Type.Private;
            var tableName = string.Empty;
            // Without a CustomPropertiesType the table name comes from the property type itself,
            // which works only when it names a single table.
            if (customPropertiesType == null)
            {
                var tableNames = property.Type.TableName.Split(',');
                if (tableNames.Length == 1)
                {
                    tableName = property.Type.TableName;
                }
                else if (tableNames.Length > 1)
                {
                    return; // no support for multiple table names here
                }
            }
            else
            {
                tableName = CustomPropertiesType.Name;
            }

            // The service gets the flags by ref and may narrow either one before
            // AddCustomPropertyToDialog uses them.
            ServiceLocator.ObjectFactory.Create<ICustomPropertyBizService>()
                .CheckPublicPrivatePermissions(tableName,
                    privateProp, ref visible, ref enabled);
        }

        #endregion

        /// <summary>
        /// Removes the right-click handler from panel2 before the base class disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (panel2 != null)
            {
                panel2.MouseClick -= groupBox_MouseClick;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: an outer scrollable control holds the split container, whose left side holds
        /// panel1 for labels and right side panel2 for editors. Both sides have a minimum of 70
        /// pixels with the splitter at 161; sizes and docking come from the resource file, and
        /// tooltips stay up for 15 seconds.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertiesControl));
            this.splitContainerCustomProperties = new DevExpress.XtraEditors.SplitContainerControl();
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.panel2 = new DevExpress.XtraEditors.PanelControl();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            this.xtraScrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerCustomProperties)).BeginInit();
            this.splitContainerCustomProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
            this.xtraScrollableControl.SuspendLayout();
            this.SuspendLayout();
// 
// splitContainerCustomProperties
// 
            resources.ApplyResources(this.splitContainerCustomProperties, "splitContainerCustomProperties");
            this.splitContainerCustomProperties.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerCustomProperties.Name = "splitContainerCustomProperties";
// 
// splitContainerCustomProperties.Panel1
// 
            this.splitContainerCustomProperties.Panel1.Controls.Add(this.panel1);
            this.splitContainerCustomProperties.Panel1.MinSize = 70;
            resources.ApplyResources(this.splitContainerCustomProperties.Panel1, "splitContainerCustomProperties.Panel1");
// 
// splitContainerCustomProperties.Panel2
// 
            this.splitContainerCustomProperties.Panel2.Controls.Add(this.panel2);
            this.splitContainerCustomProperties.Panel2.MinSize = 70;
            resources.ApplyResources(this.splitContainerCustomProperties.Panel2, "splitContainerCustomProperties.Panel2");
            this.splitContainerCustomProperties.SplitterPosition = 161;
// 
// panel1
// 
            this.panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
// 
// panel2
// 
            this.panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseClick);
// 
// toolTipController
// 
            this.toolTipController.Appearance.Font = (System.Drawing.Font) (resources.GetObject("toolTipController.Appearance.Font"));
            this.toolTipController.Appearance.Options.UseFont = true;
            this.toolTipController.AutoPopDelay = 15000;
            this.toolTipController.ShowBeak = true;
// 
// xtraScrollableControl
// 
            resources.ApplyResources(this.xtraScrollableControl, "xtraScrollableControl");
            this.xtraScrollableControl.Controls.Add(this.splitContainerCustomProperties);
            this.xtraScrollableControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.xtraScrollableControl.Name = "xtraScrollableControl";
//
// CustomPropertiesControl
// 
            this.Controls.Add(this.xtraScrollableControl);
            this.Name = "CustomPropertiesControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerCustomProperties)).EndInit();
            this.splitContainerCustomProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
            this.xtraScrollableControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Outer host of the split container; PropagateData sets the split container's height to
        /// fit the rows shown.
        /// </summary>
        private XtraScrollableControl xtraScrollableControl;
    }
}
