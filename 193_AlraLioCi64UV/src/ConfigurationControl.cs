/*
 * Edits the first row of a Ci64UV configuration DataSet through four combo boxes and shows a
 * permission label when the driver does not allow use. On load, the control gets the driver from
 * its hosting form. If use is not allowed, the whole control is disabled. Otherwise each combo is
 * filled from fixed lists or from the driver, and the stored value is preselected. Each
 * selection-change handler writes the chosen value back into that same row, so the DataSet
 * returned by ConfigurationDS always holds the latest choice.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C15;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Localization.Abstractions;
using Selratia.Spectrometer.Private.Windows.UI;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;
using AlraLioCi6xBase;
using GalsaTia;

namespace AlraLioCi64UV
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Used only to report an empty project name typed in the create-new dialog.
        /// </summary>
        private readonly ISpectroMessageBoxHelper spectroMessageBoxHelper;

        /// <summary>
        /// The shared DataSet; every read and write goes through its first Configuration row, so
        /// that row must exist before any handler runs.
        /// </summary>
        private readonly Ci64UVConfig configuration;

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationControl(Ci64UVConfig configurationDs, ISpectroMessageBoxHelper aSpectroMessageBoxHelper)
        {
            this.spectroMessageBoxHelper = aSpectroMessageBoxHelper;
            // Builds the child controls and wires their event handlers; those handlers touch the
            // configuration only when they fire, which happens after construction.
            InitializeComponent();
            this.configuration = configurationDs;
        }

        /// <summary>
        /// Configuration/setup data
        /// </summary>
        private Ci64UVConfig.ConfigurationRow ConfigurationRow => this.configuration.Configuration[0];

        /// <summary>
        /// DataSet for this control
        /// </summary>
        public override DataSet ConfigurationDS => this.configuration;

        /// <summary>
        /// Initialize specular option
        /// </summary>
        private void InitializeComboBoxEditSpecular()
        {
            comboBoxEditSpecular.Properties.Items.AddRange(SpecularComponent.CompatibleElements());
            // A null Specular column falls back to the default component; otherwise the stored id
            // is resolved, with a fallback for unknown ids.
            comboBoxEditSpecular.SelectedItem = ConfigurationRow.IsSpecularNull() ? SpecularComponent.Default() : SpecularComponent.FromIdOrDefault(ConfigurationRow.Specular);

            // current specular option can only be configured in request
            comboBoxEditSpecular.Enabled = comboBoxEditSpecular.Properties.Items.Count > 1;
        }

        /// <summary>
        /// Initialize measurement mode option
        /// </summary>
        private void InitializeComboBoxEditMeasurementMode()
        {
            comboBoxEditMeasurementMode.Properties.Items.AddRange(MeasurementMode.All);
            // A null column gives Tungsten; an unknown stored id such as 7 also gives Tungsten,
            // because FromIdOrDefault falls back to Default().
            comboBoxEditMeasurementMode.SelectedItem = ConfigurationRow.IsMeasurementModeNull() ? MeasurementMode.Default() : MeasurementMode.FromIdOrDefault(ConfigurationRow.MeasurementMode);

            // current measurement mode can only be configured in request
            comboBoxEditMeasurementMode.Enabled = comboBoxEditMeasurementMode.Properties.Items.Count > 1;
        }

        /// <summary>
        /// Initialize project option
        /// </summary>
        private void InitializeComboBoxEditProject(AlraLioCi64UVSpectroDriver driver)
        {
            // The driver is null when the control has no hosting form or the form does not expose
            // a matching driver; in that case the combo stays empty.
            if (driver == null)
            {
                return;
            }

            // A missing UploadProject is treated as "Colibri", so there is always a value to
            // select.
            var activeItem = ConfigurationRow.IsUploadProjectNull() ? "Colibri" : ConfigurationRow.UploadProject;
            var activeItemMissing = true;

            // get/set all project values
            var projects = driver.Projects();
            if (projects != null)
            {
                foreach (var project in projects)
                {
                    // Null or empty names from the driver are skipped, so they never become
                    // selectable entries.
                    if (!string.IsNullOrEmpty(project))
                    {
                        comboBoxEditProject.Properties.Items.Add(project);

                        // Matching ignores case. If the driver returns "A", "" and "colibri" while
                        // activeItem is "Colibri", the list becomes A and colibri and nothing
                        // extra is added.
                        if (activeItem.Equals(project, StringComparison.CurrentCultureIgnoreCase))
                        {
                            activeItemMissing = false;
                        }
                    }
                }
            }

            // add a possibly active item not received by server (default COLIBRI)
            if (activeItemMissing)
            {
                // Keeps the stored project selectable even when the driver's list lacks it; with a
                // null list, this is the only entry.
                comboBoxEditProject.Properties.Items.Add(activeItem);
            }

            // current project can only be configured in request
            comboBoxEditProject.SelectedItem = activeItem;
            // With one entry there is nothing to choose, so the combo is disabled; more than one
            // enables it.
            comboBoxEditProject.Enabled = comboBoxEditProject.Properties.Items.Count > 1;
        }

        /// <summary>
        /// Initialize data options
        /// </summary>
        private void InitializeComboBoxEditConnectionMethod(AlraLioCi64UVSpectroDriver driver)
        {
            if (driver == null)
            {
                return;
            }

            // Unlike the project, no fallback is applied here; the stored connection method is
            // used as it stands.
            var activeItem = ConfigurationRow.ConnectionMethod;
            var activeItemMissing = true;

            // get/set all Data values
            var availables = driver.GetConnectionMethods();
            if (availables != null)
            {
                foreach (var item in availables)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        comboBoxEditConnectionMethod.Properties.Items.Add(item);

                        // A case-insensitive match against the driver's methods decides whether
                        // the stored method must be appended below.
                        if (item.Equals(activeItem, StringComparison.CurrentCultureIgnoreCase))
                        {
                            activeItemMissing = false;
                        }
                    }
                }
            }

            // add a possibly active item not received by server
            if (activeItemMissing)
            {
                comboBoxEditConnectionMethod.Properties.Items.Add(activeItem);
            }

            // current Data can only be configured in request
            comboBoxEditConnectionMethod.SelectedItem = ConfigurationRow.ConnectionMethod;
            // Follows the same rule as the project combo: enabled only when more than one method
            // is listed.
            comboBoxEditConnectionMethod.Enabled = comboBoxEditConnectionMethod.Properties.Items.Count > 1;
        }

        /// <summary>
        /// Current driver
        /// </summary>
        /// <returns>current driver, that may be null</returns>
        private AlraLioCi64UVSpectroDriver CurrentDriver()
        {
            // FindForm returns null until the control is placed on a form, and the as casts give
            // null for any other form or driver type.
            var hasSpectroDriverForm = FindForm() as IHasSpectroDriverForm;
            return hasSpectroDriverForm?.Driver as AlraLioCi64UVSpectroDriver;
        }

        /// <summary>
        /// Specular option has changed: save value
        /// </summary>
        private void comboBoxEditSpecular_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxEditSpecular.SelectedItem != null)
            {
                // Stores only the numeric Id of the chosen component in the row; a null selection
                // leaves the row unchanged.
                ConfigurationRow.Specular = ((SpecularComponent)comboBoxEditSpecular.SelectedItem).Id;
            }
        }

        /// <summary>
        /// Data has changed: save value
        /// </summary>
        private void comboBoxEditConnectionMethod_SelectedIndexChanged(object sender, EventArgs e) => ConfigurationRow.ConnectionMethod = (string)comboBoxEditConnectionMethod.SelectedItem;

        /// <summary>
        /// Form loaded
        /// </summary>
        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            // Load runs after the control is on its form, which is why the driver can be found
            // here and not in the constructor.
            var driver = CurrentDriver();

            if (!driver.IsUsageAllowed())
            {
                // Disabling the control disables all of its child combos and the button at once;
                // the red label explains why.
                Enabled = false;
                labelControlPermission.Visible = true;
            }
            else
            {
                Enabled = true;
                labelControlPermission.Visible = false;
                // Setting SelectedItem inside these initializers can raise the change handlers,
                // which write the selection back into the row.
                InitializeComboBoxEditSpecular();
                InitializeComboBoxEditMeasurementMode();
                InitializeComboBoxEditProject(driver);
                InitializeComboBoxEditConnectionMethod(driver);
            }
        }

        /// <summary>
        /// Measurement Mode has changed: save value
        /// </summary>
        private void comboBoxEditMeasurementMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxEditMeasurementMode.SelectedItem != null)
            {
                // Stores the mode's Id, for example 2 for UvAdj1.
                ConfigurationRow.MeasurementMode = ((MeasurementMode)comboBoxEditMeasurementMode.SelectedItem).Id;
            }
        }

        /// <summary>
        /// project create button is clicked: open edit name form
        /// </summary>
        private void simpleButtonCreateNew_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once NewName has been read.
            using (var editForm = new SpectroNameEditForm())
            {
                editForm.Text = TextRes.ProjectName;
                editForm.ShowDialog(FindForm());

                var createdName = editForm.NewName;
                if (createdName != null)
                {
                    var trimmedName = createdName;
                    // A name made only of whitespace is rejected. Trim is used only for this
                    // check; the name added to the list is kept as entered.
                    if (string.IsNullOrEmpty(trimmedName.Trim()))
                    {
                        spectroMessageBoxHelper.ErrorWithCaption(SpectroLiteralsResx.PLEASE_ENTER_NAME, SpectroLiteralsResx.ERROR);
                        return;
                    }

                    // found
                    foreach (string item in comboBoxEditProject.Properties.Items)
                    {
                        // Case-insensitive reuse: typing "colibri" when "Colibri" is listed
                        // selects the existing entry instead of adding a duplicate.
                        if (item.Equals(trimmedName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            comboBoxEditProject.SelectedItem = item;
                            return;
                        }
                    }

                    // not found: create
                    comboBoxEditProject.Properties.Items.Add(trimmedName);
                    // Adding an entry can raise the count above one, so the enabled state is
                    // recomputed.
                    comboBoxEditProject.Enabled = comboBoxEditProject.Properties.Items.Count > 1;
                    // Selecting the new name raises the change handler, which stores it as
                    // UploadProject.
                    comboBoxEditProject.SelectedItem = trimmedName;
                }
            }
        }

        /// <summary>
        /// project list box value has changed: save new value
        /// </summary>
        private void comboBoxEditProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = (string)comboBoxEditProject.SelectedItem;

            // only save text value if it's not empty
            if (!string.IsNullOrEmpty(item))
            {
                // A null or empty selection is ignored, so the row keeps its previous project.
                ConfigurationRow.UploadProject = item;
            }
        }
    }
}
