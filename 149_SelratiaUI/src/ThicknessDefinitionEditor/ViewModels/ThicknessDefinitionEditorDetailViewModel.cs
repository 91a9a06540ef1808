/*
 * Exposes one ThicknessDefinition to the detail area of a modal editor: getters read straight from
 * the entity, and setters write back to it, usually stamping ModificationDate from the date-time
 * adapter. Until Init attaches an entity, getters return fixed defaults and most setters return
 * without effect. Colorant set previews and anilox rollers come in separately through
 * SetColorantSetPreview and SetAniloxRollers. The previews drive the conversion between relative
 * and absolute thickness, and DoAniloxRollerFiltering narrows the rollers by press id and print
 * unit number. Editor preferences are written to the IUserState settings each time they change,
 * and Init reads them back from there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using static Selratia.Domain.Constants.SpeedUnit;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Modal;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ThicknessDefinitionEditor.ViewModels
{
    /// <summary>
    /// The ViewModel for the Detail Area of the ThicknessDefinitionEditor.
    /// </summary>
    public class ThicknessDefinitionEditorDetailViewModel : ColibriViewModel, IModalDialogViewModel
    {
        private readonly IColibriLogger logger;
        /// <summary>
        /// Converts thicknesses between millimetres and a chosen unit, both for the definition's
        /// own value and for the colorant set's default thickness.
        /// </summary>
        private readonly IConversion conversion;
        /// <summary>
        /// Supplies the UTC timestamp written to ModificationDate by the editing setters.
        /// </summary>
        private readonly IDateTimeAdapter dateTimeAdapter;
        /// <summary>
        /// Resolves IUserState anew on every read or write of the editor settings; no settings
        /// object is cached in this class.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Holds the unfiltered roller list set by SetAniloxRollers. AniloxRollerOid looks up its
        /// selection here rather than in the filtered list, so a selected roller still resolves
        /// when the filter hides it.
        /// </summary>
        private readonly List<AniloxRoller> allAvailableAniloxRollers = new List<AniloxRoller>();

        /// <summary>
        /// The flags and filter values below belong to the view model and the user settings, not to
        /// the ThicknessDefinition entity.
        /// </summary>
        private bool autoGenerateName;
        private bool showConvenienceDisplayNameForAniloxRollers;
        /// <summary>
        /// Filled by SetColorantSetPreview. Every thickness calculation and the legacy conversion
        /// in CheckForOldValues find the selected colorant set in this list by Oid.
        /// </summary>
        private readonly List<IColorantSetPreview> colorantSetPreviews = new List<IColorantSetPreview>();
        /// <summary>
        /// The filtered subset shown to the user, rebuilt in place by DoAniloxRollerFiltering each
        /// time the source list or a filter input changes.
        /// </summary>
        private readonly List<AniloxRoller> aniloxRollers = new List<AniloxRoller>();
        private bool filterAniloxRollers;
        private string printingPressId;
        private int? printUnitNumber;

        /// <summary>
        /// Default Ctor.
        /// </summary>
        public ThicknessDefinitionEditorDetailViewModel(IColibriLogger logger,
                                                        IConversion conversion,
                                                        IDateTimeAdapter dateTimeAdapter,
                                                        IObjectFactory objectFactory)
        {
            WatchPropertyChanges = false;

            this.logger = logger;
            this.conversion = conversion;
            this.dateTimeAdapter = dateTimeAdapter;
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Gets an enumeration of all known <see cref="IColorantSetPreview"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<IColorantSetPreview> ColorantSetPreviews
        {
            // Returns the live list, so its contents change whenever SetColorantSetPreview
            // replaces them.
            get { return colorantSetPreviews; }
        }

        /// <summary>
        /// Null until Init is called. Most bound properties check it and fall back to a default
        /// value or skip the write.
        /// </summary>
        private ThicknessDefinition ThicknessDefinition { get; set; }

        /// <summary>
        /// Gets or sets <see cref="ColorantSet"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public Guid ColorantSetOid
        {
            // Returns Guid.Empty while no definition is attached, which matches no preview, so the
            // dependent thickness values come out as NaN.
            get { return ThicknessDefinition?.ColorantSetOid ?? Guid.Empty; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.ColorantSetOid = value;

                OnPropertyChanged(nameof(ColorantSetOid));
                // The colorant set's absolute thickness and its unit label both depend on which
                // set is selected, so they are refreshed with it.
                OnPropertyChanged(nameof(ColorantSetAbsoluteThickness));
                OnPropertyChanged(nameof(ColorantSetThicknessUnit));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="AniloxRoller"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public Guid? AniloxRollerOid
        {
            // A null roller id on the entity is reported as Guid.Empty, not as null.
            get { return ThicknessDefinition?.AniloxRollerOid ?? Guid.Empty; }
            set
            {
                if (ThicknessDefinition != null)
                {
                    // Searches the full roller list. If nothing matches, null included,
                    // selectedRoller is null and is passed to SetAniloxRoller as it is.
                    var selectedRoller = allAvailableAniloxRollers.FirstOrDefault(i => i.Oid == value);
                    ThicknessDefinition.SetAniloxRoller(selectedRoller);
                    // Reassigning Name runs its setter. With AutoGenerateName on, this regenerates
                    // the name from ConvenienceDisplayName after the roller change; otherwise it
                    // writes the current name back unchanged.
                    Name = ThicknessDefinition.Name;
                    ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                }

                // Raised even when no definition is attached, so the binding re-reads Guid.Empty.
                OnPropertyChanged(nameof(AniloxRollerOid));
            }
        }

        /// <summary>
        /// Gets an enumeration of all available <see cref="AniloxRoller"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<AniloxRoller> AniloxRollers
        {
            // The filtered view bound to the roller selection list; AllAvailableAniloxRollers
            // below exposes the unfiltered one.
            get { return aniloxRollers; }
        }

        /// <summary>
        /// Gets an enumeration of all available <see cref="AniloxRoller"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<AniloxRoller> AllAvailableAniloxRollers
        {
            get { return allAvailableAniloxRollers; }
        }

        /// <summary>
        /// Gets or sets the Name of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public string Name
        {
            get { return ThicknessDefinition?.Name ?? ""; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.Name = AutoGenerateName ? ThicknessDefinition.ConvenienceDisplayName : value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;

                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Gets or sets the Info-Property of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public string Info
        {
            get { return ThicknessDefinition?.Info ?? ""; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.Info = value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;

                OnPropertyChanged(nameof(Info));
            }
        }

        /// <summary>
        /// Gets or sets whether to auto-generate <see cref="ThicknessDefinition.Name"/> from <see cref="ThicknessDefinition.UnitEnum"/> and <see cref="ThicknessDefinition.RelativeThickness"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public bool AutoGenerateName
        {
            get { return autoGenerateName; }
            set
            {
                // Stores the flag first so the Name setter on the next line sees the new value.
                SetValue(ref autoGenerateName, value);
                // Turning the flag on makes the Name setter replace the name with
                // ConvenienceDisplayName. Turning it off keeps the current name. With no
                // definition attached, the setter returns early.
                Name = ThicknessDefinition?.Name;
                // With null settings the preference still applies to this view model but is not
                // stored for later sessions.
                var thicknessDefinitionSettings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
                if (thicknessDefinitionSettings == null)
                    return;
                thicknessDefinitionSettings.AutoGenerateName = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the ConvenienceDisplayName of anilox rollers or their default <see cref="ModelBase.Oid"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public bool ShowConvenienceDisplayNameForAniloxRollers
        {
            get { return showConvenienceDisplayNameForAniloxRollers; }
            set
            {
                SetValue(ref showConvenienceDisplayNameForAniloxRollers, value);
                var thicknessDefinitionSettings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
                if (thicknessDefinitionSettings != null)
                {
                    thicknessDefinitionSettings.ShowConvenienceDisplayNameForAniloxRollers = value;
                }

                // The roller list itself does not change; raising AniloxRollers makes bound views
                // re-render the roller labels in the new display style.
                OnPropertyChanged(nameof(AniloxRollers));
            }
        }

        /// <summary>
        /// Gets or sets the ID of the <see cref="ThicknessDefinition"/>.
        /// <para>This is a hidden/unnecessary <see cref="Id"/> that's not used anywhere at the moment.</para>
        /// </summary>
        [RamphastosWatchOnClient]
        public string Id
        {
            // Returns an empty string while no definition is attached.
            get { return ThicknessDefinition?.Id ?? ""; }
            set
            {
                if (ThicknessDefinition == null)
                    return;
                ThicknessDefinition.Id = value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;

                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ThicknessUnit"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public THICKNESS_UNIT UnitEnum
        {
            // Falls back to microns while no definition is attached.
            get { return ThicknessDefinition?.UnitEnum ?? THICKNESS_UNIT.microns; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.UnitEnum = value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                OnPropertyChanged(nameof(UnitEnum));
                // The thickness shown in the user unit and its unit label both depend on UnitEnum.
                // RelativeThickness stays the same, since only the display unit changed.
                OnPropertyChanged(nameof(ThicknessInUserUnit));
                OnPropertyChanged(nameof(ThicknessDefinitionUnitDisplayString));
            }
        }

        /// <summary>
        /// Gets a display string for the <see cref="UnitEnum"/>.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public string ThicknessDefinitionUnitDisplayString => ThicknessUnit.FromEnumOrDefault(UnitEnum).DisplayNameShort;

        /// <summary>
        /// Gets or sets the <see cref="SpeedUnitEnum"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public SpeedUnitEnum SpeedUnitEnum
        {
            // Falls back to SpeedUnit.Default() while no definition is attached.
            get { return ThicknessDefinition?.SpeedUnitEnum ?? SpeedUnit.Default().Enum; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.SpeedUnitEnum = value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                OnPropertyChanged(nameof(SpeedUnitEnum));
                OnPropertyChanged(nameof(SpeedUnitEnumDisplayString));
                Name = ThicknessDefinition.Name;
            }
        }

        /// <summary>
        /// Gets a display string for the <see cref="SpeedUnitEnum"/>.
        /// </summary>
        public string SpeedUnitEnumDisplayString => SpeedUnit.FromEnumOrDefault(SpeedUnitEnum).DisplayName;

        /// <summary>
        /// Gets the <see cref="ThicknessDefinitionModeEnum"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public ThicknessDefinitionModeEnum ThicknessDefinitionModeEnum
        {
            // Falls back to Relative while no definition is attached. The setter is private, so
            // the view can read the mode but not switch it through this property.
            get { return ThicknessDefinition?.ModeEnum ?? ThicknessDefinitionModeEnum.Relative; }
            private set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.ModeEnum = value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                OnPropertyChanged(nameof(ThicknessDefinitionModeEnum));
                // Both thickness views depend on the mode, so they are refreshed together with it.
                OnPropertyChanged(nameof(ThicknessInUserUnit));
                OnPropertyChanged(nameof(RelativeThickness));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ThicknessDefinition.AbsoluteThickness"/> of the <see cref="ThicknessDefinition"/> in the <see cref="UnitEnum"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public double ThicknessInUserUnit
        {
            get
            {
                try
                {
#pragma warning disable CA1508
                    // Finds the preview for the selected colorant set; a Guid.Empty selection or
                    // an unloaded list yields null.
                    var colorantSetPreviewForSelection = ColorantSetPreviews.FirstOrDefault(i => i.Oid == ColorantSetOid);
#pragma warning restore CA1508
                    // With no matching preview, NaN is passed to the conversion instead of a
                    // calculated millimetre value.
                    var thicknessInMm = colorantSetPreviewForSelection != null ? ThicknessDefinition.GetThicknessInMmByColorantSet(colorantSetPreviewForSelection) : double.NaN;
                    // Converts the millimetre value into the unit the user picked in UnitEnum.
                    return conversion.ThicknessFromMillimeter(thicknessInMm, UnitEnum);
                }
                catch (Exception ex)
                {
                    // Any exception in the lookup or conversion is shown and logged, and the
                    // getter returns NaN instead of throwing into the binding.
                    this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.PPU, nameof(ThicknessInUserUnit));
                    return double.NaN;
                }
            }
            set
            {
                // Only RelativeThickness is stored, so the typed absolute value is converted to
                // millimetres and then divided by the colorant set's default thickness.
                var thicknessInMm = conversion.ThicknessToMillimeter(value, UnitEnum);
                //we need to adapt RelativeThickness
                var colorantSetPreviewForSelection = ColorantSetPreviews.FirstOrDefault(i => i.Oid == ColorantSetOid);
                // For example, if the typed value converts to 0.004 mm and the default thickness
                // is 0.002 mm, RelativeThickness becomes 2. With no matching preview, the
                // null-conditional call makes the quotient null and the ?? throws
                // InvalidOperationException.
                ThicknessDefinition.RelativeThickness = thicknessInMm / (colorantSetPreviewForSelection?.GetDefaultThickness()) ?? throw new InvalidOperationException("Missing default thickness in ColorantSet!");
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                // A manual edit clears the automatic calibration date and marks the definition
                // ManuallyChanged, the same way the RelativeThickness setter does.
                ThicknessDefinition.LastAutomaticCalibrationDate = null;
                ThicknessDefinition.State = ThicknessDefinitionState.ManuallyChanged;
                OnPropertyChanged(nameof(RelativeThickness));
                OnPropertyChanged(nameof(State));
                Name = ThicknessDefinition.Name;
            }
        }

        /// <summary>
        /// Gets a double representing the <see cref="ColorantSet.Thicknesses"/> in the preferred <see cref="ThicknessUnit"/>.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public double ColorantSetAbsoluteThickness
        {
#pragma warning disable CA1508
            get
            {
                var colorantSetPreviewForSelection = ColorantSetPreviews.FirstOrDefault(i => i.Oid == ColorantSetOid);
                // NaN when no preview matches the selected colorant set.
                var thicknessInMm = colorantSetPreviewForSelection?.GetDefaultThickness() ?? double.NaN;
                // Converts into the colorant set's own default unit, falling back to millimetres,
                // not into the definition's UnitEnum.
                return conversion.ThicknessFromMillimeter(thicknessInMm, colorantSetPreviewForSelection?.DefaultThicknessUnitClass ?? ThicknessUnit.Millimeter);
            }
        }
#pragma warning restore CA1508

        /// <summary>
        /// Gets a string representing the <see cref="ColorantSet.Thicknesses"/> in the preferred <see cref="ThicknessUnit"/>.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public string ColorantSetThicknessUnit
        {
            get
            {
                var colorantSetPreviewForSelection = ColorantSetPreviews.FirstOrDefault(i => i.Oid == ColorantSetOid);
                // Empty when no preview matches or the preview has no default unit.
                return colorantSetPreviewForSelection?.DefaultThicknessUnitClass?.DisplayNameShort ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the Speed of the <see cref="ThicknessDefinition"/> in <see cref="SpeedUnitEnum"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public double Speed
        {
            // Returns 0 while no definition is attached.
            get { return ThicknessDefinition?.Speed ?? 0d; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.Speed = value;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                OnPropertyChanged(nameof(Speed));
                Name = ThicknessDefinition.Name;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ThicknessDefinition.RelativeThickness"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public double RelativeThickness
        {
            // Returns 1 while no definition is attached. Because relative thickness is absolute
            // thickness divided by the colorant set default, 1 means equal to that default.
            get { return ThicknessDefinition?.RelativeThickness ?? 1d; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                ThicknessDefinition.RelativeThickness = value;
                // Setting the relative value counts as a manual change: the state becomes
                // ManuallyChanged and the last automatic calibration date is cleared.
                ThicknessDefinition.State = ThicknessDefinitionState.ManuallyChanged;
                ThicknessDefinition.ModificationDate = dateTimeAdapter.UtcNow;
                ThicknessDefinition.LastAutomaticCalibrationDate = null;

                Name = ThicknessDefinition.Name;

                OnPropertyChanged(nameof(RelativeThickness));
                // The absolute thickness shown in the user unit is derived from the relative
                // value, so it is refreshed along with the state.
                OnPropertyChanged(nameof(ThicknessInUserUnit));
                OnPropertyChanged(nameof(State));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="PrintProcessEnum"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public PrintProcessEnum PrintProcessEnum
        {
            // Falls back to PrintProcess.Default() while no definition is attached.
            get { return ThicknessDefinition?.PrintProcessEnum ?? PrintProcess.Default().Enum; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                // Unlike most editing setters here, this one leaves ModificationDate untouched and
                // does not re-apply Name.
                ThicknessDefinition.PrintProcessEnum = value;

                OnPropertyChanged(nameof(PrintProcessEnum));
            }
        }

        /// <summary>
        /// Gets or sets whether to filter items in the <see cref="AniloxRollers"/>-Collection.
        /// </summary>
        [RamphastosWatchOnClient]
        public bool FilterAniloxRollers
        {
            get { return filterAniloxRollers; }
            set
            {
                // The filtered list is rebuilt immediately after the flag changes, and the flag is
                // then stored in the user settings when they exist.
                SetValue(ref filterAniloxRollers, value);
                DoAniloxRollerFiltering();
                var thicknessDefinitionSettings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
                if (thicknessDefinitionSettings == null)
                    return;
                thicknessDefinitionSettings.FilterAniloxRollers = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="AniloxRoller.PrintingPressId"/> to filter for.
        /// </summary>
        [RamphastosWatchOnClient]
        public string PrintingPressId
        {
            // A filter input kept on the view model, not on the entity. An empty value disables
            // press-id filtering.
            get { return printingPressId; }
            set
            {
                SetValue(ref printingPressId, value);
                // Rebuilds the filtered list with the new substring. It takes effect only while
                // FilterAniloxRollers is on.
                DoAniloxRollerFiltering();
                var thicknessDefinitionSettings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
                if (thicknessDefinitionSettings == null)
                    return;
                thicknessDefinitionSettings.PrintingPressIdForFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="AniloxRoller.PrintUnitNumber"/> to filter for.
        /// </summary>
        [RamphastosWatchOnClient]
        public int? PrintUnitNumber
        {
            // Null disables filtering by print unit.
            get { return printUnitNumber; }
            set
            {
                SetValue(ref printUnitNumber, value);
                // Rebuilds the filtered list with the new unit number, again only while
                // FilterAniloxRollers is on.
                DoAniloxRollerFiltering();
                var thicknessDefinitionSettings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
                if (thicknessDefinitionSettings == null)
                    return;
                thicknessDefinitionSettings.PrintUnitNumberForFilter = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> of creation of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        public DateTime? CreationDate
        {
            // Null while no definition is attached.
            get { return ThicknessDefinition?.CreationDate; }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> when the <see cref="ThicknessDefinition"/> was last modified.
        /// </summary>
        public DateTime? ModificationDate
        {
            // Updated by most editing setters through the date-time adapter.
            get { return ThicknessDefinition?.ModificationDate; }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> when the <see cref="ThicknessDefinition"/> was calibrated automatically.
        /// </summary>
        public DateTime? LastAutomaticCalibrationDate
        {
            // Cleared by the manual edits to RelativeThickness and ThicknessInUserUnit.
            get { return ThicknessDefinition?.LastAutomaticCalibrationDate; }
        }

        /// <summary>
        /// Gets the <see cref="ThicknessDefinitionState"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        public ThicknessDefinitionState State
        {
            // Falls back to ThicknessDefinitionState.Default() while no definition is attached.
            get { return ThicknessDefinition?.State ?? ThicknessDefinitionState.Default(); }
        }

        /// <summary>
        /// Gets the <see cref="User"/> of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        public string ColibriUser
        {
            // Null while no definition is attached.
            get { return ThicknessDefinition?.ColibriUser; }
        }

        /// <summary>
        /// Gets an enumeration of all available <see cref="ThicknessUnit"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<ThicknessUnit> AllThicknessUnits
        {
            // Static lists of units, speed units, print processes and modes that feed the
            // selection controls.
            get { return ThicknessUnit.AllThicknessUnits; }
        }

        /// <summary>
        /// Gets an enumeration of all available <see cref="SpeedUnit"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<SpeedUnit> AllSpeedUnits
        {
            get { return SpeedUnit.AllSpeedUnits; }
        }

        /// <summary>
        /// Gets an enumeration of all available <see cref="PrintProcess"/>es.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<PrintProcess> AllPrintProcesses
        {
            get { return PrintProcess.AllPrintProcesses; }
        }

        /// <summary>
        /// Gets an enumeration of all available <see cref="ThicknessDefinitionMode"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ReturnTypeCanBeEnumerable.Global")]
        public IReadOnlyCollection<ThicknessDefinitionMode> AllThicknessDefinitionModes
        {
            get { return ThicknessDefinitionMode.AllThicknessDefinitionModes; }
        }

        /// <summary>
        /// Gets the <see cref="ThicknessDefinitionModeEnum"/> for <see cref="ThicknessDefinitionMode.Absolute"/>.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public ThicknessDefinitionModeEnum ThicknessDefinitionAbsoluteModeEnum
        {
            // Exposes the Absolute and Relative mode values so views can compare them with
            // ThicknessDefinitionModeEnum.
            get { return ThicknessDefinitionMode.Absolute.ModeEnum; }
        }

        /// <summary>
        /// Gets the <see cref="ThicknessDefinitionModeEnum"/> for <see cref="ThicknessDefinitionMode.Relative"/>.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public ThicknessDefinitionModeEnum ThicknessDefinitionRelativeModeEnum
        {
            get { return ThicknessDefinitionMode.Relative.ModeEnum; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ThicknessUnit"/> of the PlateThickness of the <see cref="ThicknessDefinition"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public THICKNESS_UNIT PlateThicknessUnitEnum
        {
            // Falls back to microns while no definition is attached.
            get { return ThicknessDefinition?.PlateThicknessUnitEnum ?? THICKNESS_UNIT.microns; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                // Like the print process setter, this does not stamp ModificationDate.
                ThicknessDefinition.PlateThicknessUnitEnum = value;
                OnPropertyChanged(nameof(PlateThicknessUnitEnum));
                OnPropertyChanged(nameof(PlateThicknessInUserUnits));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ThicknessDefinition.PlateThicknessInUserUnits"/> of the <see cref="ThicknessDefinition"/> in the <see cref="PlateThicknessUnitEnum"/>.
        /// </summary>
        [RamphastosWatchOnClient]
        public double PlateThicknessInUserUnits
        {
            // Returns 0 while no definition is attached. The value is stored in the unit chosen in
            // PlateThicknessUnitEnum.
            get { return ThicknessDefinition?.PlateThicknessInUserUnits ?? 0; }
            set
            {
                if (ThicknessDefinition == null)
                    return;

                // Stored as entered, with no unit conversion in this class.
                ThicknessDefinition.PlateThicknessInUserUnits = value;
                OnPropertyChanged(nameof(PlateThicknessInUserUnits));
            }
        }

        /// <summary>
        /// Initializes the view by setting the <see cref="Colibri.Domain.DbEntities.ColorantSetAggregate.ThicknessDefinition"/>.
        /// </summary>
        public void Init(ThicknessDefinition td)
        {
            // Runs before the entity is attached and converts an Absolute-mode definition to
            // Relative in place. It looks the colorant set up in colorantSetPreviews, so
            // SetColorantSetPreview has to be called before Init for the conversion to succeed.
            CheckForOldValues(td);

            // Each bound property reads through this reference, so all of them are re-raised below
            // for the newly attached definition.
            ThicknessDefinition = td;
            OnPropertyChanged(nameof(ColorantSetOid));
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(Id));
            OnPropertyChanged(nameof(ThicknessDefinitionModeEnum));
            OnPropertyChanged(nameof(PrintProcessEnum));
            OnPropertyChanged(nameof(UnitEnum));
            OnPropertyChanged(nameof(SpeedUnitEnum));
            OnPropertyChanged(nameof(Speed));
            OnPropertyChanged(nameof(ThicknessInUserUnit));
            OnPropertyChanged(nameof(RelativeThickness));
            OnPropertyChanged(nameof(AniloxRollerOid));
            OnPropertyChanged(nameof(PrintingPressId));
            OnPropertyChanged(nameof(PrintUnitNumber));
            OnPropertyChanged(nameof(CreationDate));
            OnPropertyChanged(nameof(ModificationDate));
            OnPropertyChanged(nameof(LastAutomaticCalibrationDate));
            OnPropertyChanged(nameof(State));
            OnPropertyChanged(nameof(ColibriUser));
            OnPropertyChanged(nameof(ColorantSetAbsoluteThickness));
            OnPropertyChanged(nameof(ColorantSetThicknessUnit));
            logger.Debug($"Set thickness definition.");
            
            // With null settings the method ends here, and the filter and display preferences keep
            // their current values.
            var thicknessDefinitionSettings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
            if (thicknessDefinitionSettings == null) return;
            // Each setter stores the value back into the same settings object. The three filter
            // setters each rebuild the filtered roller list.
            FilterAniloxRollers = thicknessDefinitionSettings.FilterAniloxRollers;
            PrintingPressId = thicknessDefinitionSettings.PrintingPressIdForFilter;
            PrintUnitNumber = thicknessDefinitionSettings.PrintUnitNumberForFilter;
            // If auto-naming is on, this assignment runs the Name setter, which replaces the
            // loaded name with ConvenienceDisplayName and updates ModificationDate just from
            // opening the editor.
            AutoGenerateName = thicknessDefinitionSettings.AutoGenerateName;
            ShowConvenienceDisplayNameForAniloxRollers = thicknessDefinitionSettings.ShowConvenienceDisplayNameForAniloxRollers;
        }

        /// <summary>
        /// Gets the <see cref="Colibri.Domain.DbEntities.ColorantSetAggregate.ThicknessDefinition"/> set in this ViewModel.
        /// </summary>
        public ThicknessDefinition GetThicknessDefinition()
        {
            // Returns the same instance passed to Init, with every edit made through this view
            // model already applied.
            return ThicknessDefinition;
        }

        /// <summary>
        /// Registers a list of <see cref="IColorantSetPreview"/>s with this ViewModel.
        /// </summary>
        public void SetColorantSetPreview(IList<IColorantSetPreview> cs)
        {
            // Replaces the contents but keeps the list instance, so ColorantSetPreviews keeps
            // returning the same object.
            colorantSetPreviews.Clear();
            colorantSetPreviews.AddRange(cs);
            OnPropertyChanged(nameof(ColorantSetPreviews));
        }

        /// <summary>
        /// Sets the list of available <see cref="AniloxRoller"/>s.
        /// </summary>
        [SuppressMessage("ReSharper", "ParameterHidesMember")]
        public void SetAniloxRollers(IList<AniloxRoller> newAniloxRollers)
        {
            allAvailableAniloxRollers.Clear();
            // Replaces the source list and then rebuilds the filtered view from it right away.
            allAvailableAniloxRollers.AddRange(newAniloxRollers);
            OnPropertyChanged(nameof(AllAvailableAniloxRollers));
            DoAniloxRollerFiltering();
        }

        private void DoAniloxRollerFiltering()
        {
            // Starts from every available roller, so with filtering off, or with both filter
            // inputs empty, the result is the full list.
            IEnumerable<AniloxRoller> filteredList = new List<AniloxRoller>(allAvailableAniloxRollers);
            if (FilterAniloxRollers)
            {
                if (!string.IsNullOrEmpty(PrintingPressId))
                {
                    // A case-insensitive substring match: a filter of "pr2" keeps a roller whose
                    // press id contains "PR2" anywhere. Rollers without a press id are dropped.
                    filteredList = filteredList.Where(ar => !string.IsNullOrEmpty(ar.PrintingPressId) && ar.PrintingPressId.IndexOf(PrintingPressId, StringComparison.InvariantCultureIgnoreCase) > -1);
                }

                // When both filters are set they combine, and a roller must pass both.
                if (PrintUnitNumber.HasValue)
                {
                    // The lambda reads PrintUnitNumber when the query is enumerated, which happens
                    // during AddRange on the lines below.
                    filteredList = filteredList.Where(ar => ar.PrintUnitNumber == PrintUnitNumber.Value);
                }
            }

            // Where is lazy, so the query over the copied list is evaluated here while the
            // displayed list is refilled.
            aniloxRollers.Clear();
            aniloxRollers.AddRange(filteredList);

            OnPropertyChanged(nameof(AniloxRollers));
            // AniloxRollerOid is re-raised so the selection binds again against the rebuilt list.
            OnPropertyChanged(nameof(AniloxRollerOid));
        }

        private void CheckForOldValues(ThicknessDefinition? td)
        {
            // Only definitions still in Absolute mode are converted; all others pass through
            // unchanged.
            if (td == null) return;
            if (td.ModeEnum != ThicknessDefinitionModeEnum.Absolute) return;

            logger.WarnFormat("We have to adjust the ThicknessDefinition '{0}' ({1}) because it is in the old format.", td.Oid, td.Name);

            //look up the colorant set for which this is (or was) valid        
            var cs = colorantSetPreviews.FirstOrDefault(i => i.Oid == td.ColorantSetOid);
            if (cs == null)
            {
                logger.WarnFormat("The ColorantSet ({0}) for ThicknessDefinition '{1}' ({2}) is missing, cannot update.", td.ColorantSetOid, td.Oid, td.Name);
                // Without a matching colorant set, the definition stays in Absolute mode and the
                // user gets a warning.
                ShowWarning(LiteralsResx.ColorantSetNotFound);
                return;
            }

            // Without a default thickness there is nothing to divide by, so the definition is left
            // as it is.
            if (cs.DefaultThickness == null)
            {
                logger.WarnFormat("The default thickness of the ColorantSet '{0}' ({1}) is missing, cannot update ThicknessDefinition '{2}' ({3}).", cs.Name, cs.Oid, td.Oid, td.Name);
                ShowWarning(LiteralsResx.INVALID);
                return;
            }

            // The absolute value is divided by the set's default, for example 3 divided by 2 gives
            // a relative thickness of 1.5.
            var newThicknessDefinitionValue = td.AbsoluteThickness / cs.DefaultThickness.Value;
            // Changes only the entity held in memory, without updating ModificationDate. The
            // converted values are stored only if the caller later saves the definition.
            td.ModeEnum = ThicknessDefinitionModeEnum.Relative;
            td.RelativeThickness = newThicknessDefinitionValue;

            // Tells the user which definition was converted.
            ShowSuccess($"{LiteralsResx.UPDATED} : '{td.Name}'.");
        }

        private void ShowWarning(string msg)
        {
            // Warnings use the Information toastr type with the ToastWarning message type, under
            // the ThicknessDefinition title.
            ShowMessage(msg,
                LiteralsResx.ThicknessDefinition,
                ToastrTypeEnum.Information,
                ToastrMessageTypeEnum.ToastWarning);
        }

        private void ShowSuccess(string msg)
        {
            // Shown after a successful legacy conversion, under the same ThicknessDefinition title
            // as the warnings.
            ShowMessage(msg,
                LiteralsResx.ThicknessDefinition,
                ToastrTypeEnum.Information,
                ToastrMessageTypeEnum.ToastSuccess);
        }

        /// <summary>
        /// <inheritdoc cref="IModalDialogViewModel.ModalModeActive"/>
        /// <para>Always returns true.</para>
        /// </summary>
        public bool ModalModeActive => true;
    }
}
