/*
 * Shows five tabs, each holding a UnitTupleControl for one ingredient category: Default, Binder,
 * White, AllOthers (on the colorants tab) and Sum. A tab's control is filled from the model only
 * when that tab is selected, and it is filled again on every later visit. The constructor runs the
 * tab-change handler once so that the Default tab, which is selected first, also gets filled. The
 * OK and Cancel buttons set DialogResult and close the form.
 */
#region

using System;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Biz.Temporary;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.RecipeCalculation.FormulationControls;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System.Collections.Generic;
using Selratia.Domain.DbEntities;

#endregion

namespace Selratia.RecipeCalculation
{
  /// <summary>
  ///  Alle Constituents einzeln editieren
  /// </summary>
  public class EditUnits : BaseForm
  {
    #region Fields

    /// <summary>
    /// Null when the parameterless constructor is used; the tab handler then leaves every control
    /// untouched.
    /// </summary>
    private readonly FormulationParametersBO model;

    private System.ComponentModel.IContainer components;
    private SimpleButton simpleButton1;
    private SimpleButton simpleButton2;
    private XtraTabControl tabControl;
    private XtraTabPage unitsDefault;
    private XtraTabPage unitsBinder;
    private XtraTabPage unitsWhite;
    private XtraTabPage unitsColorants;
    private XtraTabPage unitsSum;
    private UnitTupleControl unitTupleControlDefault;
    private UnitTupleControl unitTupleControlBinder;
    private UnitTupleControl unitTupleControlWhite;
    private UnitTupleControl unitTupleControlColorants;
    private UnitTupleControl unitTupleControlSum;

    #endregion

    #region Constructors

    public EditUnits() : this(null)
    {
    }

    public EditUnits(FormulationParametersBO formulationParametersBo)
    {
      this.model = formulationParametersBo;
      this.InitializeComponent();
      var icons = ImageLoader.Instance;
      this.Icon = icons.GetRecipeIcon();

      // Called directly because InitializeComponent selects the Default page before it subscribes
      // the handler, so no event fires for that first page. It must run after InitializeComponent,
      // which creates tabControl.
      this.tabControl_SelectedPageChanged(null, null);

    }

    #endregion

    #region Methods

    private void simpleButton1_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    private void simpleButton2_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    private void tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
    {

      // Each page holds a single UnitTupleControl, so the loop stops at the first one it finds.
      foreach (var o in this.tabControl.SelectedTabPage.Controls)
      {
        if (o is UnitTupleControl unitTupleControl && this.model != null)
        {
          // Reads the formulation type from the first FormulationParameter entry only, so the
          // model must contain at least one entry.
          unitTupleControl.InitUnitTypeIfNotSet(this.model.FormulationParameter[0].FormulationType);

          // The second argument always carries the Default category's values; on the Default tab
          // both arguments come from the same category.
          unitTupleControl.InitUnits(this.model.GetInitializedUnitValues(unitTupleControl.UnitIngredientType),
            this.model.GetInitializedUnitValues(UnitIngredientType.Default));
          break;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(EditUnits));
      this.simpleButton1 = new SimpleButton();
      this.simpleButton2 = new SimpleButton();
      this.tabControl = new XtraTabControl();
      this.unitsDefault = new XtraTabPage();
      this.unitTupleControlDefault = new UnitTupleControl();
      this.unitsBinder = new XtraTabPage();
      this.unitTupleControlBinder = new UnitTupleControl();
      this.unitsWhite = new XtraTabPage();
      this.unitTupleControlWhite = new UnitTupleControl();
      this.unitsColorants = new XtraTabPage();
      this.unitTupleControlColorants = new UnitTupleControl();
      this.unitsSum = new XtraTabPage();
      this.unitTupleControlSum = new UnitTupleControl();
      ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
      this.tabControl.SuspendLayout();
      this.unitsDefault.SuspendLayout();
      this.unitsBinder.SuspendLayout();
      this.unitsWhite.SuspendLayout();
      this.unitsColorants.SuspendLayout();
      this.unitsSum.SuspendLayout();
      this.SuspendLayout();
      //
      // simpleButton1
      //
      resources.ApplyResources(this.simpleButton1, "simpleButton1");
      this.simpleButton1.Name = "simpleButton1";
      this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
      //
      // simpleButton2
      //
      resources.ApplyResources(this.simpleButton2, "simpleButton2");
      this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.simpleButton2.Name = "simpleButton2";
      this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
      //
      // tabControl
      //
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedTabPage = this.unitsDefault;
      this.tabControl.TabPages.AddRange(new XtraTabPage[]
      {
        this.unitsDefault,
        this.unitsBinder,
        this.unitsWhite,
        this.unitsColorants,
        this.unitsSum
      });
      this.tabControl.SelectedPageChanged += new TabPageChangedEventHandler(this.tabControl_SelectedPageChanged);
      //
      // unitsDefault
      //
      this.unitsDefault.Controls.Add(this.unitTupleControlDefault);
      this.unitsDefault.Name = "unitsDefault";
      resources.ApplyResources(this.unitsDefault, "unitsDefault");
      //
      // unitTupleControlDefault
      //
      this.unitTupleControlDefault.CheckEditUseDefaultVisible = false;
      resources.ApplyResources(this.unitTupleControlDefault, "unitTupleControlDefault");
      this.unitTupleControlDefault.Name = "unitTupleControlDefault";
      this.unitTupleControlDefault.UnitIngredientType = UnitIngredientType.Default;
      //
      // unitsBinder
      //
      this.unitsBinder.Controls.Add(this.unitTupleControlBinder);
      this.unitsBinder.Name = "unitsBinder";
      resources.ApplyResources(this.unitsBinder, "unitsBinder");
      //
      // unitTupleControlBinder
      //
      this.unitTupleControlBinder.CheckEditUseDefaultVisible = true;
      resources.ApplyResources(this.unitTupleControlBinder, "unitTupleControlBinder");
      this.unitTupleControlBinder.Name = "unitTupleControlBinder";
      this.unitTupleControlBinder.UnitIngredientType = UnitIngredientType.Binder;
      //
      // unitsWhite
      //
      this.unitsWhite.Controls.Add(this.unitTupleControlWhite);
      this.unitsWhite.Name = "unitsWhite";
      resources.ApplyResources(this.unitsWhite, "unitsWhite");
      //
      // unitTupleControlWhite
      //
      this.unitTupleControlWhite.CheckEditUseDefaultVisible = true;
      resources.ApplyResources(this.unitTupleControlWhite, "unitTupleControlWhite");
      this.unitTupleControlWhite.Name = "unitTupleControlWhite";
      this.unitTupleControlWhite.UnitIngredientType = UnitIngredientType.White;
      //
      // unitsColorants
      //
      this.unitsColorants.Controls.Add(this.unitTupleControlColorants);
      this.unitsColorants.Name = "unitsColorants";
      resources.ApplyResources(this.unitsColorants, "unitsColorants");
      //
      // unitTupleControlColorants
      //
      this.unitTupleControlColorants.CheckEditUseDefaultVisible = true;
      resources.ApplyResources(this.unitTupleControlColorants, "unitTupleControlColorants");
      this.unitTupleControlColorants.Name = "unitTupleControlColorants";
      this.unitTupleControlColorants.UnitIngredientType = UnitIngredientType.AllOthers;
      //
      // unitsSum
      //
      this.unitsSum.Controls.Add(this.unitTupleControlSum);
      this.unitsSum.Name = "unitsSum";
      resources.ApplyResources(this.unitsSum, "unitsSum");
      //
      // unitTupleControlSum
      //
      this.unitTupleControlSum.CheckEditUseDefaultVisible = true;
      resources.ApplyResources(this.unitTupleControlSum, "unitTupleControlSum");
      this.unitTupleControlSum.Name = "unitTupleControlSum";
      this.unitTupleControlSum.UnitIngredientType = UnitIngredientType.Sum;
      //
      // EditUnits
      //
      this.AcceptButton = this.simpleButton1;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.simpleButton2;
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.simpleButton2);
      this.Controls.Add(this.simpleButton1);
      this.Name = "EditUnits";
      ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
      this.tabControl.ResumeLayout(false);
      this.unitsDefault.ResumeLayout(false);
      this.unitsBinder.ResumeLayout(false);
      this.unitsWhite.ResumeLayout(false);
      this.unitsColorants.ResumeLayout(false);
      this.unitsSum.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
