/*
 * Hosts three interchangeable ingredient-selection views (simple, advanced and manual-recipe) over
 * one shared, name-sorted view of the combinatorics ingredient table, and shows exactly one of
 * them. Callers set the mode, flags, preview delegate and ingredient table first, since only the
 * DataSource, IsManualRecipeColorantSelection and IsAdvancedCombinatoricsMode setters rebuild the
 * state. That rebuild copies product codes from the ingredient table into the combinatorics rows
 * and builds a row filter from the group flags. It also decides which leftover, pot and remove
 * columns appear, based on the wizard mode and the current user's permissions. Updates and
 * disposal are forwarded to all three children.
 */
namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Security.Claims;
    using System.Text;
    using System.Windows.Forms;

    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.ColorantSetAggregate;
    using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Permissions;

    using DevExpress.Data.Filtering;
    using DevExpress.XtraEditors.Repository;

    public class ColorantSelectionContainerControl : DevExpress.XtraEditors.XtraUserControl
    {
        #region Fields

        /// <summary>
        /// Supplies product codes merged into the combinatorics rows and is handed to the simple
        /// and advanced controls as their Ingredients.
        /// </summary>
        private Selratia.Biz.Datasets.ColorantSetDS.IngredientDataTable ingredientDataTable;
        private CombinatoricsParametersDS combinatoricsParameters;
        private readonly Container components;
        /// <summary>
        /// Together with isManualRecipeColorantSelection, chooses which child is visible; manual
        /// selection takes precedence over this flag.
        /// </summary>
        private bool isAdvancedCombinatoricsMode;
        private bool isManualRecipeColorantSelection;
        private RECIPE_WIZARD_MODE recipeWizardMode;
        private bool showAdditives;
        /// <summary>
        /// Each Show flag enables one ingredient group in the row filter and is read only when
        /// UpdateDataSource runs.
        /// </summary>
        private bool showBinders;
        private bool showBlackWhite;
        private bool showColorants;
        private bool showEffects;
        private bool showLeftovers;
        /// <summary>
        /// The three children fill the same area, and UpdateDataSource keeps exactly one of them
        /// visible.
        /// </summary>
        private SimpleColorantSelectionControl simpleColorantSelectionControl;
        private AdvancedColorantSelectionControl advancedColorantSelectionControl;
        private ManualRecipeColorantSelectionGrid manualRecipeColorantSelectionGrid;

        #endregion

        #region Constructors and Destructors

        public ColorantSelectionContainerControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Forwards the child's repository item; after Dispose the child field is null and this
        /// getter throws.
        /// </summary>
        internal RepositoryItem AdvancedReMeasureLeftoverRepositoryItem
        {
            get
            {
                return this.advancedColorantSelectionControl.ReMeasureLeftoverRepositoryItem;
            }
        }

        internal RepositoryItem SimpleReMeasureLeftoverRepositoryItem
        {
            get
            {
                return this.simpleColorantSelectionControl.ReMeasureLeftoverRepositoryItem;
            }
        }

        /// <summary>
        /// Passed on to the simple control only during UpdateDataSource, so a later assignment
        /// reaches the child on the next rebuild.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Func<ICommonColorantSetPreview> ColorantSetPreview { get; set; }

        /// <summary>
        /// Read by UpdateDataSource to hide leftover, pot and mandatory columns; assigning it does
        /// not trigger a rebuild by itself.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RECIPE_WIZARD_MODE RecipeWizardMode
        {
            get { return this.recipeWizardMode; }
            set { this.recipeWizardMode = value; }
        }
        #endregion

        /// <summary>
        /// Assigning null skips the rebuild entirely, leaving the children bound to whatever view
        /// they had before.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CombinatoricsParametersDS DataSource
        {
            get
            {
                return this.combinatoricsParameters;
            }

            set
            {
                this.combinatoricsParameters = value;
                this.UpdateDataSource();
            }
        }

        /// <summary>
        /// Write-only; each assignment rebuilds the children, so setting both mode flags rebuilds
        /// twice.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsManualRecipeColorantSelection
        {
            set
            {
                this.isManualRecipeColorantSelection = value;
                this.UpdateDataSource();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAdvancedCombinatoricsMode
        {
            set
            {
                this.isAdvancedCombinatoricsMode = value;
                this.UpdateDataSource();
            }
        }

        /// <summary>
        /// Only the simple and advanced controls take the unit mode; the manual grid is not told.
        /// </summary>
        public void SetMinMaxFixedUnit(bool volumetric, MinMaxFixMode minMaxFixMode)
        {
            this.advancedColorantSelectionControl.SetMinMaxFixedUnit(volumetric, minMaxFixMode);
            this.simpleColorantSelectionControl.SetMinMaxFixedUnit(volumetric, minMaxFixMode);
        }

        /// <summary>
        /// This and the other Show setters only store the flag, so set them before DataSource or a
        /// mode flag to have them applied.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBinders
        {
            get
            {
                return this.showBinders;
            }

            set
            {
                this.showBinders = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBlackWhite
        {
            get
            {
                return this.showBlackWhite;
            }

            set
            {
                this.showBlackWhite = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowColorants
        {
            get
            {
                return this.showColorants;
            }

            set
            {
                this.showColorants = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowAdditives
        {
            get
            {
                return this.showAdditives;
            }

            set
            {
                this.showAdditives = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowEffects
        {
            get
            {
                return this.showEffects;
            }

            set
            {
                this.showEffects = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowLeftovers
        {
            get
            {
                return this.showLeftovers;
            }

            set
            {
                this.showLeftovers = value;
            }
        }

        /// <summary>
        /// A null table is ignored by UpdateIngredientDataTables, and product codes from a new
        /// table reach the combinatorics rows only on the next UpdateDataSource.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.Biz.Datasets.ColorantSetDS.IngredientDataTable IngredientDataTable
        {
            get
            {
                return this.ingredientDataTable;
            }

            set
            {
                this.ingredientDataTable = value;
                this.UpdateIngredientDataTables();
            }
        }

        #region Methods

        /// <summary>
        /// Rebuilds child bindings, filter and column visibility from all current fields; it does
        /// nothing until DataSource is non-null.
        /// </summary>
        private void UpdateDataSource()
        {

            if (this.DataSource != null)
            {

                // One view is shared by all three children, so its sort and filter-independent
                // edits are seen by each of them.
                DataView view = new DataView(this.combinatoricsParameters.Ingredient);


                // Nested scan over every pair of rows; each combinatorics row takes the product
                // code of any ingredient row with the same OID, skipping DBNull so an existing
                // code is not cleared.
                if (this.ingredientDataTable != null)
                {
                    foreach (DataRowView drv in view)
                    {
                        // Column names come from the combinatorics Ingredient table and are used
                        // to index the ingredient rows too, so both tables must share those column
                        // names.
                        Guid ingredientOid = (Guid)drv[this.combinatoricsParameters.Ingredient.Ingredient_OIDColumn.ColumnName];

                        foreach (Selratia.Biz.Datasets.ColorantSetDS.IngredientRow row in this.ingredientDataTable)
                        {
                            if (ingredientOid == (Guid)row[this.combinatoricsParameters.Ingredient.Ingredient_OIDColumn.ColumnName])
                                if (row[this.combinatoricsParameters.Ingredient.ProductCodeColumn.ColumnName] != DBNull.Value)
                                    drv[this.combinatoricsParameters.Ingredient.ProductCodeColumn.ColumnName] = row[this.combinatoricsParameters.Ingredient.ProductCodeColumn.ColumnName];
                        }
                    }
                }

                // Sort string becomes "<NameColumn> ASC", ordering rows by name for every child.
                view.Sort = this.combinatoricsParameters.Ingredient.NameColumn.ColumnName + " " + "ASC";


                this.simpleColorantSelectionControl.DataSource = view;
                this.simpleColorantSelectionControl.ColorantSetPreview = this.ColorantSetPreview;
                this.advancedColorantSelectionControl.DataSource = view;
                this.manualRecipeColorantSelectionGrid.DataSource = view;

                // Manual true shows only the grid; manual false with advanced true shows the
                // advanced control; both false shows the simple control.
                this.manualRecipeColorantSelectionGrid.Visible = isManualRecipeColorantSelection;
                this.simpleColorantSelectionControl.Visible = !this.isAdvancedCombinatoricsMode && !this.isManualRecipeColorantSelection;
                this.advancedColorantSelectionControl.Visible = this.isAdvancedCombinatoricsMode && !this.isManualRecipeColorantSelection;

                // Group IDs are matched to the visible flags by index (0 binders, 1 additives, 2
                // black/white, 3 colorants, 4 effects, 5 leftovers), so both arrays must keep the
                // same order.
                int [] ingrgrp =
                                     {
                                         0, 1, 2, 3, 4, 5
                                     };

                bool [] visible =
                                     {
                                         this.showBinders, this.showAdditives, this.showBlackWhite, this.showColorants, this.showEffects, this.showLeftovers
                                     };

                string filter = "[IngredientGroupID] = ";

                bool first = true;

                StringBuilder filterSb = new StringBuilder();

                // With manual selection, only rows not in the calculation are offered, and the
                // group terms are wrapped in parentheses so the OR binds inside the AND.
                if (isManualRecipeColorantSelection)
                {
                    filterSb.Append("[InCalculation] = false" + " AND (");
                }


                // Example: colorants and leftovers shown in manual mode gives "[InCalculation] =
                // false AND ([IngredientGroupID] = 3 OR [IngredientGroupID] = 5)".
                for (int i = 0; i < ingrgrp.Length; i++)
                {
                    if (visible[i])
                    {
                        if (!first)
                        {
                            filterSb.Append(" OR ");
                        }
                        filterSb.Append(filter).Append(ingrgrp[i].ToString());
                        first = false;
                    }
                }

                if (isManualRecipeColorantSelection)
                {
                    filterSb.Append(")");
                }

                // With no group shown and not in manual mode the builder is empty, and the
                // children keep their previous column filter.
                if (filterSb.Length > 0)
                {
                    this.simpleColorantSelectionControl.SetColumnFilter(filterSb.ToString());
                    this.advancedColorantSelectionControl.SetColumnFilter(filterSb.ToString());
                    this.manualRecipeColorantSelectionGrid.SetColumnFilter(filterSb.ToString());
                }

                // The colour group column is shown when any colour-bearing group (colorants,
                // black/white, leftovers) is shown.
                if (showColorants || showBlackWhite || showLeftovers)
                {
                    this.manualRecipeColorantSelectionGrid.ColorGroupVisible = true;
                    this.simpleColorantSelectionControl.ColorGroupVisible = true;
                    this.advancedColorantSelectionControl.ColorGroupVisible = true;
                }
                else
                {
                    this.manualRecipeColorantSelectionGrid.ColorGroupVisible = false;
                    this.simpleColorantSelectionControl.ColorGroupVisible = false;
                    this.advancedColorantSelectionControl.ColorGroupVisible = false;
                }

                ClaimsPrincipal principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

                // Leftover write rights require AllowLeftoverWrite plus either ColorantsetW or
                // LeftOverDeleteFromRecipe.
                bool hasLeftoverPermission = (principal.HasColibriPermission(Permission.ColorantsetW) ||
                                              principal.HasColibriPermission(Permission.LeftOverDeleteFromRecipe)) &&
                                             principal.HasColibriPermission(Permission.AllowLeftoverWrite);


                // Removing colorants is offered only outside the standard-recipe and
                // modify-experimental modes, with leftovers shown and leftover write rights.
                if (recipeWizardMode != RECIPE_WIZARD_MODE.NEW_STANDARD_RECIPE && recipeWizardMode != RECIPE_WIZARD_MODE.MODIFY_STANDARD_RECIPE &&
                    recipeWizardMode != RECIPE_WIZARD_MODE.MODIFY_EXPERIMENTAL_RECIPE && showLeftovers && hasLeftoverPermission)
                {
                    this.advancedColorantSelectionControl.RemoveColorantVisible = true;
                }
                else
                {
                    this.advancedColorantSelectionControl.RemoveColorantVisible = false;
                }


                // Leftover columns are hidden when editing an experimental recipe or when
                // leftovers are not shown; otherwise stock is shown and measuring depends on
                // AllowLeftoverWrite alone.
                if (recipeWizardMode == RECIPE_WIZARD_MODE.MODIFY_EXPERIMENTAL_RECIPE || !showLeftovers)
                {
                    this.advancedColorantSelectionControl.InStockAmountVisible = false;
                    this.advancedColorantSelectionControl.UseAsColorantVisible = false;
                    this.advancedColorantSelectionControl.MeasureLeftoverVisible = false;
                    this.simpleColorantSelectionControl.MeasureLeftoverVisible = false;
                }
                else
                {
                    if (showLeftovers)
                    {
                        this.advancedColorantSelectionControl.InStockAmountVisible = true;
                        this.advancedColorantSelectionControl.MeasureLeftoverVisible = principal.HasColibriPermission(Permission.AllowLeftoverWrite);
                        this.simpleColorantSelectionControl.MeasureLeftoverVisible = principal.HasColibriPermission(Permission.AllowLeftoverWrite);
                    }
                }

                // Runs after the branch above, so UseAsColorantVisible ends false in every mode.
                this.advancedColorantSelectionControl.UseAsColorantVisible = false;


                // Editing an experimental recipe hides pots and mandatory/attachment columns;
                // otherwise pots follow the colour groups and mandatory/attachment is always
                // shown.
                if (recipeWizardMode == RECIPE_WIZARD_MODE.MODIFY_EXPERIMENTAL_RECIPE)
                {

                    this.advancedColorantSelectionControl.PotsVisible = false;
                    this.advancedColorantSelectionControl.MandatoryAndAttachmentVisible = false;

                }
                else
                {
                    if (showColorants || this.ShowBlackWhite || this.ShowLeftovers)
                    {
                        this.advancedColorantSelectionControl.PotsVisible = true;
                    }
                    else
                    {
                        this.advancedColorantSelectionControl.PotsVisible = false;
                    }
                    this.advancedColorantSelectionControl.MandatoryAndAttachmentVisible = true;
                }
            }
        }

        /// <summary>
        /// Hands the table to the simple and advanced controls only; the manual grid does not
        /// receive it.
        /// </summary>
        private void UpdateIngredientDataTables()
        {
            if (this.ingredientDataTable != null)
            {
                this.simpleColorantSelectionControl.Ingredients = this.ingredientDataTable;
                this.advancedColorantSelectionControl.Ingredients = this.ingredientDataTable;
            }
        }

        /// <summary>
        /// The three children are docked to fill only at runtime, so in the designer they keep the
        /// layout from resources.
        /// </summary>
        private void ColorantSelectionContainerControl_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                // Fill the container at runtime only; not applied in the designer
                this.simpleColorantSelectionControl.Dock = DockStyle.Fill;
                this.advancedColorantSelectionControl.Dock = DockStyle.Fill;
                this.manualRecipeColorantSelectionGrid.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Pair with EndUpdate, which forwards to the same three children in the same order.
        /// </summary>
        public void BeginUpdate()
        {
            this.manualRecipeColorantSelectionGrid.BeginUpdate();
            this.advancedColorantSelectionControl.BeginUpdate();
            this.simpleColorantSelectionControl.BeginUpdate();
        }

        public void EndUpdate()
        {
            this.manualRecipeColorantSelectionGrid.EndUpdate();
            this.advancedColorantSelectionControl.EndUpdate();
            this.simpleColorantSelectionControl.EndUpdate();
        }


        /// <summary>
        /// Each child's binding is cleared before it is disposed, and the fields are then nulled,
        /// so the null check makes a second Dispose skip the children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.simpleColorantSelectionControl != null)
                {
                    this.simpleColorantSelectionControl.DataSource = null;
                    this.advancedColorantSelectionControl.DataSource = null;
                    this.manualRecipeColorantSelectionGrid.DataSource = null;
                    this.simpleColorantSelectionControl.Dispose();
                    this.advancedColorantSelectionControl.Dispose();
                    this.manualRecipeColorantSelectionGrid.Dispose();
                    this.simpleColorantSelectionControl = null;
                    this.advancedColorantSelectionControl = null;
                    this.manualRecipeColorantSelectionGrid = null;
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the grid, the advanced control and then the simple control to Controls, applies
        /// resource layout, and hooks Load so docking happens at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorantSelectionContainerControl));
            this.simpleColorantSelectionControl = new SimpleColorantSelectionControl();
            this.advancedColorantSelectionControl = new AdvancedColorantSelectionControl();
            this.manualRecipeColorantSelectionGrid = new ManualRecipeColorantSelectionGrid();
            this.SuspendLayout();

            resources.ApplyResources(this.simpleColorantSelectionControl, "simpleColorantSelectionControl");
            this.simpleColorantSelectionControl.Name = "simpleColorantSelectionControl";
            this.simpleColorantSelectionControl.Tag = "";

            resources.ApplyResources(this.advancedColorantSelectionControl, "advancedColorantSelectionControl");
            this.advancedColorantSelectionControl.Name = "advancedColorantSelectionControl";
            this.advancedColorantSelectionControl.Tag = "";

            resources.ApplyResources(this.manualRecipeColorantSelectionGrid, "manualRecipeColorantSelectionGrid");
            this.manualRecipeColorantSelectionGrid.Name = "manualRecipeColorantSelectionGrid";

            this.Controls.Add(this.manualRecipeColorantSelectionGrid);
            this.Controls.Add(this.advancedColorantSelectionControl);
            this.Controls.Add(this.simpleColorantSelectionControl);
            this.Name = "ColorantSelectionContainerControl";
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.ColorantSelectionContainerControl_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
