/*
 * Backs a modal dialog for editing an ingredient combination list. It offers the color groups and
 * the ingredients of the chosen colorant set as choices, and lets the user build color-group
 * combinations from two pickers and ingredient combinations from two to six pickers. Init must run
 * first: it stores the list, fills the color groups and loads the ingredients by blocking on an
 * async load. For a new list it also adds three default color-group pairs. The user's picks live
 * in the ColorGroupEntry and Entry Guid properties; the add methods resolve them to objects, pass
 * them to the combination service and clear them. Changing the colorant set reloads the
 * ingredients and deletes every ingredient combination in the list.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.EditIngredientCombiList.ViewModels
{
    /// <summary>
    /// Implements IModalDialogViewModel; ModalModeActive always reports true.
    /// </summary>
    public class IngredientCombiListDetailViewModel : ColibriViewModel, IModalDialogViewModel
    {
        private readonly IColibriLogger logger;
        private readonly IColibriCollectionItemFactory colibriCollectionItemFactory;
        private readonly IIngredientCombiListService ingredientCombiListService;
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;

        /// <summary>
        /// Set only by Init from its isNew argument.
        /// </summary>
        private bool isNewCombiList;
        /// <summary>
        /// Number of visible ingredient pickers. The add and remove picker commands keep it between
        /// 2 and 6, and ResetIngredientEntries returns it to 2.
        /// </summary>
        private int ingredientDisplayAmount;
        private ImprovedObservableCollection<ColorGroupTypeSafe> allColorGroups;
        /// <summary>
        /// Holds the Ingredient objects behind AllIngredientItems, filled in the same loop and
        /// order. AddIngredientCombination resolves the Entry Guids against it by Oid.
        /// </summary>
        private readonly ImprovedObservableCollection<Ingredient> allIngredients;
        private ImprovedObservableCollection<ColibriCollectionItem> allIngredientItems;
        /// <summary>
        /// Filled only by SetColorantSetPreview, so Init can take the first colorant set only if
        /// that call came earlier.
        /// </summary>
        private readonly List<IColorantSetPreview> colorantSetPreviews = [];

        /// <summary>
        /// GroupOid of the picked color group; Guid.Empty means nothing is picked in that slot.
        /// </summary>
        private Guid colorGroupEntry1;
        private Guid colorGroupEntry2;
        /// <summary>
        /// Oids of the picked ingredients for pickers one to six; Guid.Empty means the slot is
        /// unused.
        /// </summary>
        private Guid entry1;
        private Guid entry2;
        private Guid entry3;
        private Guid entry4;
        private Guid entry5;
        private Guid entry6;


        public IngredientCombiListDetailViewModel(IColibriLogger logger, IColibriCollectionItemFactory colibriCollectionItemFactory, IIngredientCombiListService ingredientCombiListService, IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache)
        {
            WatchPropertyChanges = true;

            this.logger = logger;
            this.colibriCollectionItemFactory = colibriCollectionItemFactory;
            this.ingredientCombiListService = ingredientCombiListService;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
            // The collections must exist before Init, because InitAllColorGroups adds to
            // AllColorGroups instead of replacing it.
            AllColorGroups = [];
            allIngredients = [];
            AllIngredientItems = [];
            // Starts with two pickers, the same count ResetIngredientEntries restores.
            IngredientDisplayAmount = 2;
        }

        [DoNotSerializeToUi]
        [ObriLin.Core.Serialization.RamphastosSerializeSessionOnly]
        public IngredientCombiList IngredientCombiList { get; private set; }

        public IReadOnlyCollection<IColorantSetPreview> ColorantSetPreviews { get => colorantSetPreviews; }


        /// <summary>
        /// Straight pass-throughs to the edited list's collections; both are null before Init.
        /// </summary>
        public ManualTrackingCollection<ColibriCollection> ColorGroupCombis => IngredientCombiList?.ColorGroupCombis;
        public ManualTrackingCollection<ColibriCollection> IngredientCombis => IngredientCombiList?.IngredientCombis;

        public Guid ColorantSetOid
        {
            get => IngredientCombiList?.ColorantSetOid ?? Guid.Empty;
            set
            {
                if (IngredientCombiList == null)
                {
                    return;
                }

                // The Oid is stored before the reload because OnSelectedColorantSetChangedAsync
                // reads it back through this property's getter.
                IngredientCombiList.ColorantSetOid = value;

                // Blocks the caller until the reload finishes. With isInitial false, it also
                // deletes all ingredient combinations, so switching colorant sets always empties
                // them.
                Task.Run(async () => await OnSelectedColorantSetChangedAsync(false).ConfigureAwait(false)).Wait();
            }
        }

        public string Name
        {
            get => IngredientCombiList?.Name ?? "";
            set
            {
                if (IngredientCombiList == null)
                {
                    return;
                }

                // Raises no property change, unlike the selection properties that go through
                // SetValue.
                IngredientCombiList.Name = value;
            }
        }

        public bool IsNewCombiList
        {
            get => isNewCombiList;
            private set => SetValue(ref isNewCombiList, value);
        }

        public int IngredientDisplayAmount
        {
            get => ingredientDisplayAmount;
            private set => SetValue(ref ingredientDisplayAmount, value);
        }

        public ImprovedObservableCollection<ColorGroupTypeSafe> AllColorGroups
        {
            get => allColorGroups;
            private set => SetValue(ref allColorGroups, value);
        }

        public ImprovedObservableCollection<ColibriCollectionItem> AllIngredientItems
        {
            get => allIngredientItems;
            private set => SetValue(ref allIngredientItems, value);
        }

        /// <summary>
        /// Size of the largest ingredient combination. For example, combinations with 2, 4 and 3
        /// items give 4. Returns 0 when there is no list or no combinations.
        /// </summary>
        public int MaxIngredientCombinationsAmount
        {
            get
            {
                int amount = 0;

                if (IngredientCombiList?.IngredientCombis == null)
                {
                    return 0;
                }

                foreach (ColibriCollection ingredientCombi in IngredientCombiList.IngredientCombis)
                {
                    if (ingredientCombi.ColibriCollectionItems.Count > amount)
                    {
                        amount = ingredientCombi.ColibriCollectionItems.Count;
                    }
                }
                return amount;
            }
        }

        /// <summary>
        /// Bound to the first color-group picker and read by AddColorGroupCombination.
        /// </summary>
        public Guid ColorGroupEntry1
        {
            get => colorGroupEntry1;
            set => SetValue(ref colorGroupEntry1, value);
        }

        public Guid ColorGroupEntry2
        {
            get => colorGroupEntry2;
            set => SetValue(ref colorGroupEntry2, value);
        }

        /// <summary>
        /// Ingredient picker slots; slots above IngredientDisplayAmount are cleared when their
        /// picker is hidden.
        /// </summary>
        public Guid Entry1
        {
            get => entry1;
            set => SetValue(ref entry1, value);
        }

        public Guid Entry2
        {
            get => entry2;
            set => SetValue(ref entry2, value);
        }

        public Guid Entry3
        {
            get => entry3;
            set => SetValue(ref entry3, value);
        }

        public Guid Entry4
        {
            get => entry4;
            set => SetValue(ref entry4, value);
        }

        public Guid Entry5
        {
            get => entry5;
            set => SetValue(ref entry5, value);
        }

        public Guid Entry6
        {
            get => entry6;
            set => SetValue(ref entry6, value);
        }

        private RamphastosVoidCommand addColorGroupCombiCommand;
        /// <summary>
        /// Each command is created on first access and then cached in its field. Exceptions are
        /// logged and not rethrown, so a failed add leaves the picker selections as they were.
        /// </summary>
        public RamphastosVoidCommand AddColorGroupCombiCommand =>
            addColorGroupCombiCommand ?? CreateCommand(ref addColorGroupCombiCommand, () =>
            {
                try
                {
                    AddColorGroupCombination();
                }
                catch (Exception e)
                {
                    logger.Error("Error in AddColorGroupCombination: " + e);
                }
            });

        private RamphastosVoidCommand addIngredientCombiCommand;
        public RamphastosVoidCommand AddIngredientCombiCommand =>
         addIngredientCombiCommand ?? CreateCommand(ref addIngredientCombiCommand, () =>
         {
             try
             {
                 AddIngredientCombination();
             }
             catch (Exception e)
             {
                 logger.Error("Error in AddIngredientCombination:" + e);
             }
         });

        private RamphastosParameterCommand<string> removeColorGroupCombiCommand;
        /// <summary>
        /// The parameter is the combination's Oid as text. new Guid throws on malformed text, and
        /// the catch below logs that.
        /// </summary>
        public RamphastosParameterCommand<string> RemoveColorGroupCombiCommand => removeColorGroupCombiCommand
                    ?? CreateCommand<string>(ref removeColorGroupCombiCommand, guid =>
                    {
                        try
                        {
                            RemoveColorGroupCombi(new Guid(guid));
                        }
                        catch (Exception e)
                        {
                            logger.Error("Error in RemoveColorGroupCombiCommand: " + e);
                        }
                    });

        private RamphastosParameterCommand<string> removeIngredientCombiCommand;
        public RamphastosParameterCommand<string> RemoveIngredientCombiCommand =>
        removeIngredientCombiCommand ?? CreateCommand<string>(ref removeIngredientCombiCommand, guid =>
        {
            try
            {
                RemoveIngredientCombi(new Guid(guid));
            }
            catch (Exception e)
            {
                logger.Error("Error in RemoveIngredientCombiCommand: " + e);
            }
        });

        private RamphastosVoidCommand addIngredientSelect;
        public RamphastosVoidCommand AddIngredientSelect =>
            addIngredientSelect ?? CreateCommand(ref addIngredientSelect, () =>
            {
                // Capped at 6 because there are only six Entry slots.
                if (IngredientDisplayAmount >= 6)
                {
                    return;
                }

                IngredientDisplayAmount += 1;
            });

        private RamphastosVoidCommand removeIngredientSelect;
        public RamphastosVoidCommand RemoveIngredientSelect => removeIngredientSelect
                    ?? CreateCommand(ref removeIngredientSelect, () =>
                    {
                        // Never drops below 2. Before shrinking it clears the slot being hidden:
                        // at 4 it empties Entry4 and then sets the count to 3. This way a hidden
                        // picker never feeds AddIngredientCombination.
                        if (IngredientDisplayAmount <= 2)
                        {
                            return;
                        }

                        switch (IngredientDisplayAmount)
                        {
                            case 3:
                                Entry3 = Guid.Empty;
                                break;
                            case 4:
                                Entry4 = Guid.Empty;
                                break;
                            case 5:
                                Entry5 = Guid.Empty;
                                break;
                            case 6:
                                Entry6 = Guid.Empty;
                                break;
                        }

                        IngredientDisplayAmount -= 1;
                    });

        public bool ModalModeActive => true;


        /// <summary>
        /// Order matters: the list must be set before the color groups and ingredients load, and
        /// the defaults and resets come after it.
        /// </summary>
        public void Init(IngredientCombiList icl, bool isNew = false, bool takeFirstColorantSet = false)
        {
            logger.Debug("Set IngredientCombiList");

            IngredientCombiList = icl;
            IsNewCombiList = isNew;
            InitAllColorGroups();
            // The initial load keeps existing ingredient combinations. If the list has no colorant
            // set yet, LoadIngredientsAsync returns without loading anything.
            Task.Run(async () => await OnSelectedColorantSetChangedAsync(true).ConfigureAwait(false)).Wait();

            if (isNew)
            {
                // Only applies when previews were supplied earlier and at least one exists.
                if (takeFirstColorantSet && ColorantSetPreviews != null && ColorantSetPreviews.Count > 0)
                {
                    IngredientCombiList.ColorantSetOid = ColorantSetPreviews.ElementAt(0).Oid;
                    // Going through the setter also reloads ingredients for this set and deletes
                    // the list's ingredient combinations.
                    ColorantSetOid = ColorantSetPreviews.ElementAt(0).Oid;
                }

                // Only new lists receive the three default color-group pairs.
                AddCommonColorGroupCombis();
            }

            // Clears any leftover picks and returns to two ingredient pickers.
            ResetColorGroupEntries();
            ResetIngredientEntries();

            // These values all come from IngredientCombiList, which was just replaced, so the UI
            // is told to re-read them.
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(ColorantSetOid));
            OnPropertyChanged(nameof(ColorGroupCombis));
            OnPropertyChanged(nameof(IngredientCombis));
            OnPropertyChanged(nameof(MaxIngredientCombinationsAmount));
        }

        /// <summary>
        /// Replaces the previews rather than merging them. A null list makes List.AddRange throw
        /// ArgumentNullException.
        /// </summary>
        public void SetColorantSetPreview(IList<IColorantSetPreview> cs)
        {
            colorantSetPreviews.Clear();
            colorantSetPreviews.AddRange(cs);
            OnPropertyChanged(nameof(ColorantSetPreviews));
        }

        private async Task OnSelectedColorantSetChangedAsync(bool isInitial)
        {
            // An empty Oid leaves the previously loaded ingredient lists untouched.
            await LoadIngredientsAsync(ColorantSetOid).ConfigureAwait(false);

            if (!isInitial)
            {
                // Runs only after a user-driven set change; Init passes true so an existing list
                // keeps its combinations.
                IngredientCombiList.IngredientCombis.DeleteAllItems();
                OnPropertyChanged(nameof(IngredientCombis));
            }
        }

        private async Task LoadIngredientsAsync(Guid colorantSetOid)
        {
            if (colorantSetOid == Guid.Empty)
            {
                return;
            }

            // Loaded through the cache, using the view model's cancellation token.
            ColorantSet cs = await colorantSetWithoutCalibrationSamplesCache
                .GetColorantSetByOidAsync(colorantSetOid, RamphastosCancellationToken)
                .ConfigureAwait(false);

            UpdateIngredientSelectionList(cs);
        }

        private void UpdateIngredientSelectionList(ColorantSet colorantSet)
        {
            // Stops with the check's failure if the cache returned no colorant set.
            Check.ArgumentNullCheck(colorantSet, "colorantSet", "UpdateIngredientSelectionList");

            // Both lists are cleared together so they keep the same items in the same order.
            allIngredients.Clear();
            AllIngredientItems.Clear();

            // Sorting by color group makes the picker list show ingredients grouped by color.
            foreach (ColorantSet_Ingredient innerIngredient in colorantSet.ColorantSetIngredient.OrderBy(csi => csi.Ingredient.ColorGroup))
            {
                // Illuminants are left out of both lists, so they can never be picked for a
                // combination.
                if (innerIngredient.Ingredient.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Illuminant)
                {
                    allIngredients.Add(innerIngredient.Ingredient);

                    ColibriCollectionItem item = colibriCollectionItemFactory.CreateColibriCollectionItem();
                    item.Name = innerIngredient.Ingredient.Name;
                    item.ItemOid = innerIngredient.IngredientOid;
                    item.ColorPreview = innerIngredient.Ingredient.DisplayColorOverWhiteBlack;
                    AllIngredientItems.Add(item);
                }
            }
        }

        private void InitAllColorGroups()
        {
            System.Collections.Generic.List<ColorGroupTypeSafe> tmp = [];
            // Sorted by Group and then appended to whatever AllColorGroups already holds.
            foreach (KeyValuePair<Guid, ColorGroupTypeSafe> cg in ColorGroupTypeSafe.AllColorGroups.OrderBy(cg => cg.Value.Group))
            {
                tmp.Add(cg.Value);
            }

            AllColorGroups.AddRange(tmp);
        }

        private void AddColorGroupCombination()
        {
            System.Collections.Generic.List<ColorGroupTypeSafe> colorGroups = [];

            // Picks are resolved in slot order. A GroupOid missing from AllColorGroups makes First
            // throw, and the command logs it.
            if (ColorGroupEntry1 != Guid.Empty)
            {
                colorGroups.Add(AllColorGroups.First(i => i.GroupOid == ColorGroupEntry1));
            }
            if (ColorGroupEntry2 != Guid.Empty)
            {
                colorGroups.Add(AllColorGroups.First(i => i.GroupOid == ColorGroupEntry2));
            }
            // With no pick, it shows a warning toast and adds nothing; the entries stay as they
            // are.
            if (colorGroups.Count == 0)
            {
                CreateToastr(LiteralsResx.AtLeastOneColorGroupMustBeSelected, LiteralsResx.ColorMatch, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Rampastos);
                return;
            }

            // The service builds the combination; the pickers are cleared only after it returns.
            ingredientCombiListService.AddColorGroupCombination(IngredientCombiList, colorGroups);
            ResetColorGroupEntries();

            OnPropertyChanged(nameof(ColorGroupCombis));
        }

        private void AddIngredientCombination()
        {
            // be sure to add at least one Item
            System.Collections.Generic.List<Ingredient> ingredients = [];

            // Each non-empty slot is resolved in order from Entry1 to Entry6. A repeated Oid is
            // added again: Entry1 = Entry2 = X gives [X, X]. An Oid not in allIngredients makes
            // First throw, and the command logs it.
            if (Entry1 != Guid.Empty)
            {
                ingredients.Add(allIngredients.First(i => i.Oid == Entry1));
            }
            if (Entry2 != Guid.Empty)
            {
                ingredients.Add(allIngredients.First(i => i.Oid == Entry2));
            }
            if (Entry3 != Guid.Empty)
            {
                ingredients.Add(allIngredients.First(i => i.Oid == Entry3));
            }
            if (Entry4 != Guid.Empty)
            {
                ingredients.Add(allIngredients.First(i => i.Oid == Entry4));
            }
            if (Entry5 != Guid.Empty)
            {
                ingredients.Add(allIngredients.First(i => i.Oid == Entry5));
            }
            if (Entry6 != Guid.Empty)
            {
                ingredients.Add(allIngredients.First(i => i.Oid == Entry6));
            }

            // With no ingredient picked, it shows a warning toast and returns before calling the
            // service.
            if (ingredients.Count == 0)
            {
                CreateToastr(LiteralsResx.AtLeastOneIngredientMustBeSelected, LiteralsResx.ColorMatch, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.Rampastos);
                return;
            }

            ingredientCombiListService.AddIngredientCombination(IngredientCombiList, ingredients);
            // Also shrinks the picker count back to 2.
            ResetIngredientEntries();

            OnPropertyChanged(nameof(IngredientCombis));
            // A new combination can raise the largest item count, so that value is re-announced
            // too.
            OnPropertyChanged(nameof(MaxIngredientCombinationsAmount));
        }

        private void ResetColorGroupEntries()
        {
            ColorGroupEntry1 = Guid.Empty;
            ColorGroupEntry2 = Guid.Empty;
        }

        private void ResetIngredientEntries()
        {
            // Set before clearing the slots; every slot is emptied anyway, whatever count was
            // shown.
            IngredientDisplayAmount = 2;

            Entry1 = Guid.Empty;
            Entry2 = Guid.Empty;
            Entry3 = Guid.Empty;
            Entry4 = Guid.Empty;
            Entry5 = Guid.Empty;
            Entry6 = Guid.Empty;
        }

        private void RemoveIngredientCombi(Guid combiOid)
        {
            // Linear search by Oid. Only the first match is deleted before returning, and an
            // unknown Oid changes nothing and logs nothing.
            for (int i = 0; i < IngredientCombiList.IngredientCombis.Count; i++)
            {
                if (IngredientCombiList.IngredientCombis[i].Oid != combiOid)
                {
                    continue;
                }

                // Deletes by index through the tracking collection rather than by reference.
                IngredientCombiList.IngredientCombis.DeleteItem(i);

                logger.DebugFormat("Removed ingredient-combi-item {0} from the IngredientCombiList {1}.", combiOid, IngredientCombiList.Oid);

                OnPropertyChanged(nameof(IngredientCombis));
                return;
            }
        }

        private void RemoveColorGroupCombi(Guid combiOid)
        {
            // Same search-and-delete as RemoveIngredientCombi, applied to the color-group
            // combinations.
            for (int i = 0; i < IngredientCombiList.ColorGroupCombis.Count; i++)
            {
                if (IngredientCombiList.ColorGroupCombis[i].Oid != combiOid)
                {
                    continue;
                }

                IngredientCombiList.ColorGroupCombis.DeleteItem(i);

                logger.DebugFormat("Removed color-group-combi-item {0} from the IngredientCombiList {1}.", combiOid, IngredientCombiList.Oid);

                OnPropertyChanged(nameof(ColorGroupCombis));
                return;
            }
        }

        /// <summary>
        /// Adds three fixed two-group pairs: red with green, orange with blue and yellow with
        /// purple. It announces the change once, after all three are added.
        /// </summary>
        private void AddCommonColorGroupCombis()
        {
            System.Collections.Generic.List<ColorGroupTypeSafe> redGreen = [ColorGroupTypeSafe.Red, ColorGroupTypeSafe.Green];

            ingredientCombiListService.AddColorGroupCombination(IngredientCombiList, redGreen);

            System.Collections.Generic.List<ColorGroupTypeSafe> orangeBlue = [ColorGroupTypeSafe.Orange, ColorGroupTypeSafe.Blue];

            ingredientCombiListService.AddColorGroupCombination(IngredientCombiList, orangeBlue);

            System.Collections.Generic.List<ColorGroupTypeSafe> yellowPurple = [ColorGroupTypeSafe.Yellow, ColorGroupTypeSafe.Purple];

            ingredientCombiListService.AddColorGroupCombination(IngredientCombiList, yellowPurple);

            OnPropertyChanged(nameof(ColorGroupCombis));
        }
    }
}
