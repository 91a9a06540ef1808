/*
 * Drives the product configuration dialog, either to edit an existing can row or to create a new
 * one and add it to a can table. A new row is either blank with built-in defaults or a copy of a
 * template. EditCan hands the row, the data browser and any binders to the form, shows it modally
 * and then disposes it. So DataBrowser and InSaveAsMode must be set before the edit, and each
 * instance shows its dialog only once. AddAndEditCan and CloneAndEditCan both go through EditCan,
 * and they take the new row back out of the table when the dialog is not confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Dispenser.UI;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;

namespace Selratia.Dispenser
{
  public class CanEditController
  {
    private ProductConfigurationForm pcForm;

    private TintingDS.CanDataRow canDataRow;
    public TintingDS.CanDataRow CanDataRow
    {
      get
      {
        return canDataRow;
      }
      set
      {
        canDataRow = value;
      }
    }
    /// <summary>
    /// Passes through the form's binder list, which EditCan may have replaced with the caller's
    /// list.
    /// </summary>
    public List<CanData_Binder> CanDataBinders
    {
      get
      {
        return pcForm.CanDataBinders;
      }
    }

    private IDataBrowser dataBrowser;
    public IDataBrowser DataBrowser
    {
      get
      {
        return dataBrowser;
      }
      set
      {
        dataBrowser = value;
      }
    }

    private bool inSaveAsMode;
    public bool InSaveAsMode
    {
      get
      {
        return inSaveAsMode;
      }
      set
      {
        inSaveAsMode = value;
        // Only switching this on relabels the OK button; setting it to false later leaves the
        // label as it is.
        if (inSaveAsMode)
        {
          pcForm.buttonOK.Text = Literals.Instance.GetLiteral("SAVE_AS");
        }
      }
    }


    public CanEditController()
    {
      pcForm = new ProductConfigurationForm();
    }


    public bool EditCan(TintingDS.CanDataRow canData, List<CanData_Binder> canDataBinders = null)
    {
      pcForm.CanDataRow = canData;
      pcForm.DataBrowser = dataBrowser;
      // A null or empty list leaves the form's own binders untouched.
      if (canDataBinders != null && canDataBinders.Count > 0)
      {
        pcForm.CanDataBinders = canDataBinders;
      }
      DialogResult result = pcForm.ShowDialog();
      pcForm.Dispose();
      return (result == DialogResult.OK);
    }


    public TintingDS.CanDataRow AddAndEditCan(TintingDS.CanDataDataTable cans, TintingDS.CanDataRow templateCan = null)
    {
      Guid newGuid = SequentialGuidCreator.NewGuid();
      TintingDS.CanDataRow newCanDataRow;

      if (templateCan != null)
      {
        newCanDataRow = cans.NewCanDataRow();
        // The copy takes every column of the template, then gets its own new OID and a name
        // prefixed with the localized COPY_OF text. A template named Base becomes that text, a
        // space, and Base.
        DataSetHelper.CopyTo(templateCan, newCanDataRow);
        newCanDataRow.CanData_OID = newGuid;
        newCanDataRow.Name = Literals.Instance["COPY_OF"] + " " + newCanDataRow.Name;
        cans.AddCanDataRow(newCanDataRow);
      }
      else
      {
        newCanDataRow = cans.AddCanDataRow(
                newGuid,//CanData_OID 
                1,
                string.Empty,//Serial
                0d,//MinRecUpdateAmount
                10d,//MinUpdateAmount
                10d,//MinDispensableAmount
                Guid.Empty,//DefaultOutlet_OID 
                string.Empty,
                Guid.Empty,//UserGroup_OID
                Guid.Empty,//ColorantSet_OID 
                string.Empty,//Description
                string.Empty,//Cost
                0d,//MinUpdateCan
                0d,//MinUpdateAmountToleranz
                0,//ChangeCount
                true,//InventoryChangeable
                3,//FormulationType
                2,// DuplicateCodeWarningLevel
                1,// DuplicateFormulaWarningLevel
                0,// InventoryWarning
                true,// Element1Default
                true,// Element2Default
                true,// Element3Default
                3,// FormulaUnit
                0,// Column1
                0,//Column2
                2,//PreFillMode
                3,// FormulaExportType
                0,
                Guid.Empty,
                "",// Element3
                true, //UnitsOn
                true, //AllowNULLFormula
                false, //MeasureSampleMode
                Guid.Empty
            );
        // The blank row starts with no result, default folder or binder. A null DefaultFolder_OID
        // means the can gets no folder link when the cans are saved.
        newCanDataRow.SetResult_OIDNull();
        newCanDataRow.SetDefaultFolder_OIDNull();
        newCanDataRow.SetBinder_OIDNull();
      }

      if (this.EditCan(newCanDataRow))
      {
        return newCanDataRow;
      }
      else
      {
        // The row was already added to the table, so a cancelled dialog must remove it to leave
        // the table as it was.
        cans.RemoveCanDataRow(newCanDataRow);
      }
      return null;
    }

    public TintingDS.CanDataRow CloneAndEditCan(TintingDS.CanDataDataTable cans, TintingDS.CanDataRow canDataRow)
    {
      if (canDataRow != null)
      {
        return AddAndEditCan(cans, canDataRow);
      }

      return null;
    }
  }
}
