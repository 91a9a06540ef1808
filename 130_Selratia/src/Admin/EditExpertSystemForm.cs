/*
 * Edits a three-level expert-system hierarchy for the current colorant set: groups linked to the
 * colorant set, options linked to the selected group, and keys linked to the selected option. On
 * load, every group row is sorted into an assigned list or an unassigned list on TaskController.
 * Selecting an assigned group sorts the options the same way, and selecting an assigned option
 * sorts the keys. Add and Remove move a row between the paired lists and add or delete the
 * matching link row in the dataset. The Refresh methods assign each list back to its controller
 * property, and State_StateChanged rebuilds the list box whose key matches. OK saves everything
 * through the controller.
 */
namespace Selratia.Admin {
using WinFormSystem = global::System;
using System.Data;
using System.Windows.Forms;
using global::Selratia.Domain.Constants; // EXPERT_LIMITKIND, COLORANTSET_EDIT_MODE;
using global::Selratia.Biz.Datasets;
using global::Selratia.Framework.SequentialGuids; // SequentialGuidCreator;
using global::Selratia.Images; // ImageLoader;
using global::Selratia.Localization.Abstractions;
using global::DevExpress.XtraEditors;


public class EditExpertSystemForm : PopupForm
{
  private SimpleButton btnNewKey;
  private SimpleButton btnEditKey;
  private SimpleButton btnEditOption;
  private SimpleButton btnNewOption;
  private SimpleButton btnEditGroup;
  private SimpleButton btnNewGroup;
  private SimpleButton btnOK;

  private PanelControl panel1;
  private ListBoxControl listBoxGroup;
  private ListBoxControl listBoxOption;
  private ListBoxControl listBoxKey;
  private LabelControl labelGroup;
  private LabelControl labelOption;
  private LabelControl labelKey;

  /// <summary>
  /// Set once on load from the first colorant set row; used as the colorant set side of group links
  /// when they are added or deleted.
  /// </summary>
  private System.Guid colorantSetOID = System.Guid.Empty;
  /// <summary>
  /// Holds the OID of the assigned group last selected. btnRemoveOption uses it to pick which
  /// option-to-group link rows to delete.
  /// </summary>
  private System.Guid expertGroupOID = System.Guid.Empty;
  /// <summary>
  /// Holds the OID of the assigned option last selected. btnRemoveKey uses it to pick which
  /// key-to-option link rows to delete.
  /// </summary>
  private System.Guid expertOptionOID = System.Guid.Empty;
  private readonly Literals literals;
  private readonly WinFormSystem.ComponentModel.Container components;

  /// <summary>
  /// InitializeComponent creates an empty instance, but Load replaces it with
  /// TaskController.ExpertSystem. The option and key filtering therefore reads the same dataset
  /// that the Add and New handlers write into.
  /// </summary>
  private ExpertSystemAdminDS expertSystemAdminDS;
  private PanelControl panel2;
  private LabelControl labelAssignedKey;
  private LabelControl labelAssignedOption;
  private ListBoxControl listBoxAssignedKey;
  private ListBoxControl listBoxAssignedOption;
  private ListBoxControl listBoxAssignedGroup;
  private LabelControl labelAssignedGroup;
  private SimpleButton btnAddGroup;
  private SimpleButton btnRemoveGroup;
  private SimpleButton btnRemoveKey;
  private SimpleButton btnAddKey;
  private SimpleButton btnRemoveOption;
  private SimpleButton btnAddOption;
  private SimpleButton btnCancel;

  public EditExpertSystemForm()
  {
    // The icon is set before InitializeComponent runs, and InitializeComponent then applies the
    // form's resources.
    literals = Literals.Instance;
    global::Selratia.Images.ImageLoader imageLoader = global::Selratia.Images.ImageLoader.Instance;
    this.Icon = imageLoader.GetColorantSetIcon();
    this.InitializeComponent();
  }

  private void EditExpertSystemForm_Load(object sender, System.EventArgs e)
  {
    // Fresh lists are created on every load, so rows sorted during an earlier opening do not carry
    // over into this one.
    TaskController.ExpertGroup = new WinFormSystem.Collections.ArrayList();
    TaskController.ExpertAssignedGroup = new WinFormSystem.Collections.ArrayList();
    TaskController.ExpertOption = new WinFormSystem.Collections.ArrayList();
    TaskController.ExpertAssignedOption = new WinFormSystem.Collections.ArrayList();
    TaskController.ExpertKey = new WinFormSystem.Collections.ArrayList();
    TaskController.ExpertAssignedKey = new WinFormSystem.Collections.ArrayList();

    expertSystemAdminDS = TaskController.ExpertSystem;

    // Only row 0 of the colorant set table is used, so the table must hold at least one row. An
    // empty DataRowCollection throws on index 0.
    ColorantSetDS.ColorantSetRow colorantSetRow = ((ColorantSetDS) TaskController.ColorantSet).ColorantSet[0];

    this.colorantSetOID = colorantSetRow.ColorantSet_OID;
    
    // Each group lands in exactly one of the two lists, depending on whether any of its link rows
    // names this colorant set.
    foreach (DataRow expertGroupRow in expertSystemAdminDS.ExpertGroup)
    {
      if (isGroupAssigned(expertGroupRow, colorantSetOID))
      {
        TaskController.ExpertAssignedGroup.Add(expertGroupRow);
      }
      else
      {
        TaskController.ExpertGroup.Add(expertGroupRow);
      }
    }

    // The form subscribes before RefreshGroups so that the first refresh already fills both group
    // list boxes. The Closed handler removes the subscription.
    TaskController.State.StateChanged += this.State_StateChanged;

    this.RefreshGroups();
  }

  private void EditExpertSystemForm_Closed(object sender, System.EventArgs e)
  {
    // Detaches the handler subscribed on load, so state changes no longer redraw list boxes on a
    // closed form.
    TaskController.State.StateChanged -= this.State_StateChanged;
  }

  private void btnOK_Click(object sender, System.EventArgs e)
  {
    // The cursor is switched before the save. Setting DialogResult afterwards ends the modal form
    // with OK.
    this.Cursor = Cursors.WaitCursor;
    TaskController.SaveExpertSystem();
    this.DialogResult = DialogResult.OK;
  }

  /// <summary>
  /// Each branch clears one list box and re-adds its rows in list order. Every list box index
  /// therefore equals the index in the matching TaskController list, and the click handlers depend
  /// on that when they index those lists with SelectedIndex.
  /// </summary>
  private void State_StateChanged( object sender, Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs e )
  {
    if (e.Key == "ExpertGroup")
    {
      this.listBoxGroup.Items.Clear();
      
      foreach (DataRow expertGroupRow in TaskController.ExpertGroup)
      {
        this.listBoxGroup.Items.Add(expertGroupRow["Name"]);
      }
    }
    else if (e.Key == "ExpertAssignedGroup")
    {
      this.listBoxAssignedGroup.Items.Clear();
      
      foreach (DataRow expertGroupRow in TaskController.ExpertAssignedGroup)
      {
        this.listBoxAssignedGroup.Items.Add(expertGroupRow["Name"]);
      }
    }
    else if (e.Key == "ExpertOption")
    {
      this.listBoxOption.Items.Clear();
      
      foreach (DataRow expertOptionRow in TaskController.ExpertOption)
      {
        this.listBoxOption.Items.Add(expertOptionRow["Name"]);
      }
    }
    else if (e.Key == "ExpertAssignedOption")
    {
      this.listBoxAssignedOption.Items.Clear();
      
      foreach (DataRow expertOptionRow in TaskController.ExpertAssignedOption)
      {
        this.listBoxAssignedOption.Items.Add(expertOptionRow["Name"]);
      }
    }
    else if (e.Key == "ExpertKey")
    {
      this.listBoxKey.Items.Clear();
      
      foreach (DataRow expertKeyRow in TaskController.ExpertKey)
      {
        // Keys are shown as a formatted rule line built by expertKeyToString, not as a plain name.
        this.listBoxKey.Items.Add(this.expertKeyToString(expertKeyRow));
      }
    }
    else if (e.Key == "ExpertAssignedKey")
    {
      this.listBoxAssignedKey.Items.Clear();
      
      foreach (DataRow expertKeyRow in TaskController.ExpertAssignedKey)
      {
        this.listBoxAssignedKey.Items.Add(this.expertKeyToString(expertKeyRow));
      }
    }
  }

  /// <summary>
  /// Walks the group's link rows through the named relation and returns true at the first link
  /// whose ColorantSet_OID equals the given OID. A group with no link rows returns false.
  /// </summary>
  private static bool isGroupAssigned(DataRow expertGroupRow, System.Guid colorantSetOID)
  {
    foreach (DataRow colorantSetGroupRow in expertGroupRow.GetChildRows("ExpertGroupColorantSet_ExpertGroup"))
    {
      System.Guid listedColorantSetOID = (System.Guid) colorantSetGroupRow["ColorantSet_OID"];

      if (listedColorantSetOID == colorantSetOID)
      {
        return true;
      }
    }
    
    return false;
  }

  /// <summary>
  /// Same walk for options: true as soon as any option-to-group link row carries the given group
  /// OID.
  /// </summary>
  private static bool isOptionAssigned(DataRow expertOptionRow, System.Guid expertGroupOID)
  {
    foreach (DataRow groupOptionRow in expertOptionRow.GetChildRows("ExpertOptionExpertGroup_ExpertOption"))
    {
      System.Guid listedExpertGroupOID = (System.Guid) groupOptionRow["ExpertGroup_OID"];

      if (listedExpertGroupOID == expertGroupOID)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Same walk for keys: true as soon as any key-to-option link row carries the given option OID.
  /// </summary>
  private static bool isKeyAssigned(DataRow expertKeyRow, System.Guid expertOptionOID)
  {
    foreach (DataRow optionKeyRow in expertKeyRow.GetChildRows("ExpertKeyExpertOption_ExpertKey"))
    {
      System.Guid listedExpertOptionOID = (System.Guid) optionKeyRow["ExpertOption_OID"];

      if (listedExpertOptionOID == expertOptionOID)
      {
        return true;
      }
    }
    
    return false;
  }

  /// <summary>
  /// Moves the selected unassigned group to the end of the assigned list and adds a link row with a
  /// fresh sequential OID. With no selection (index -1) nothing changes.
  /// </summary>
  private void btnAddGroup_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    int indexGroup = this.listBoxGroup.SelectedIndex;

    if (indexGroup >= 0)
    {
      ExpertSystemAdminDS.ExpertGroupRow groupRow = TaskController.ExpertGroup[indexGroup] as ExpertSystemAdminDS.ExpertGroupRow;

      TaskController.ExpertAssignedGroup.Add(groupRow);
      TaskController.ExpertGroup.RemoveAt(indexGroup);
      // The link row references groupRow directly, which is how the relation later finds it
      // through GetChildRows in isGroupAssigned.
      TaskController.ExpertSystem.ColorantSet_ExpertGroup.AddColorantSet_ExpertGroupRow(SequentialGuidCreator.NewGuid(), colorantSetOID, groupRow);
      this.RefreshGroups();
    }

    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// Moves the selected assigned group back to the unassigned list and deletes its link rows for
  /// this colorant set. Links to other colorant sets are kept.
  /// </summary>
  private void btnRemoveGroup_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    int indexGroup = this.listBoxAssignedGroup.SelectedIndex;

    if (indexGroup >= 0)
    {
      ExpertSystemAdminDS.ExpertGroupRow groupRow = TaskController.ExpertAssignedGroup[indexGroup] as ExpertSystemAdminDS.ExpertGroupRow;

      TaskController.ExpertGroup.Add(groupRow);
      TaskController.ExpertAssignedGroup.RemoveAt(indexGroup);

      foreach (DataRow childRow in groupRow.GetChildRows("ExpertGroupColorantSet_ExpertGroup"))
      {
        if ((System.Guid) childRow["ColorantSet_OID"] == colorantSetOID)
        {
          // DataRow.Delete marks an existing row as deleted so that a save can remove it. A row
          // added in this session is removed outright.
          childRow.Delete();
        }
      }

      this.RefreshGroups();
      // Options and keys are refreshed as well, because the lower panels were built for whatever
      // group was selected before.
      this.RefreshOptions();
      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// Creates a detached group row and hands it to the item editor through SelectedExpertItem and
  /// EditMode. The row is added to the table and linked to the colorant set only if the editor gave
  /// it a non-empty OID. An OID left at Guid.Empty counts as cancelled, and nothing is stored.
  /// </summary>
  private void btnNewGroup_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;
    
    TaskController.EditMode = COLORANTSET_EDIT_MODE.NEW_GROUP;
    
    TaskController.SelectedExpertItem = TaskController.ExpertSystem.ExpertGroup.NewExpertGroupRow();
    TaskController.ToEditExpertSystemItem();

    ExpertSystemAdminDS.ExpertGroupRow newExpertGroupRow = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertGroupRow;

    if (newExpertGroupRow.ExpertGroup_OID != System.Guid.Empty)
    {
      TaskController.ExpertSystem.ExpertGroup.AddExpertGroupRow(newExpertGroupRow);
      TaskController.ExpertSystem.ColorantSet_ExpertGroup.AddColorantSet_ExpertGroupRow(SequentialGuidCreator.NewGuid(), colorantSetOID, newExpertGroupRow);      
      TaskController.ExpertAssignedGroup.Add(newExpertGroupRow);
      this.RefreshGroups();
    }

    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// Passes the selected assigned group to the editor in edit mode, then refreshes the lists so a
  /// changed name shows up.
  /// </summary>
  private void btnEditGroup_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;
    int indexGroup = this.listBoxAssignedGroup.SelectedIndex;

    if (indexGroup >= 0)
    {
      TaskController.EditMode = COLORANTSET_EDIT_MODE.EDIT_GROUP;
      TaskController.SelectedExpertItem = TaskController.ExpertAssignedGroup[indexGroup];
      TaskController.ToEditExpertSystemItem();

      this.RefreshGroups();
    }

    this.Cursor = Cursors.Default;
  }
  
  /// <summary>
  /// Clears all four lower lists first, so that clearing the selection (index -1) leaves the option
  /// and key panels empty. Otherwise it records the group OID and sorts every option into assigned
  /// or unassigned for that group.
  /// </summary>
  private void listBoxAssignedGroup_SelectedIndexChanged(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    TaskController.ExpertOption.Clear();
    TaskController.ExpertAssignedOption.Clear();
    TaskController.ExpertKey.Clear();
    TaskController.ExpertAssignedKey.Clear();

    if (this.listBoxAssignedGroup.SelectedIndex < 0)
    {
      this.RefreshOptions();
      this.RefreshKeys();
    }
    else
    {
      expertGroupOID = (System.Guid) (TaskController.ExpertAssignedGroup[this.listBoxAssignedGroup.SelectedIndex] as DataRow)["ExpertGroup_OID"];

      foreach (DataRow expertOptionRow in expertSystemAdminDS.ExpertOption)
      {
        if (isOptionAssigned(expertOptionRow, expertGroupOID))
        {
          TaskController.ExpertAssignedOption.Add(expertOptionRow);
        }
        else
        {
          TaskController.ExpertOption.Add(expertOptionRow);
        }
      }

      this.RefreshOptions();
      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// listBoxOption is filled only while an assigned group is selected. The group index read below
  /// is therefore expected to be valid whenever an option index is.
  /// </summary>
  private void btnAddOption_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    int indexOption = this.listBoxOption.SelectedIndex;

    if (indexOption >= 0)
    {
      ExpertSystemAdminDS.ExpertOptionRow optionRow = TaskController.ExpertOption[indexOption] as ExpertSystemAdminDS.ExpertOptionRow;

      TaskController.ExpertAssignedOption.Add(optionRow);
      TaskController.ExpertOption.RemoveAt(indexOption);

      ExpertSystemAdminDS.ExpertGroupRow expertGroupRow = TaskController.ExpertAssignedGroup[this.listBoxAssignedGroup.SelectedIndex] as ExpertSystemAdminDS.ExpertGroupRow;

      // Links the option to the currently selected group with a fresh sequential OID. Keys are
      // refreshed because the option lists changed.
      TaskController.ExpertSystem.ExpertGroup_ExpertOption.AddExpertGroup_ExpertOptionRow(SequentialGuidCreator.NewGuid(), expertGroupRow, optionRow);

      this.RefreshOptions();
      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// Deletes only the links between this option and the group in expertGroupOID. The option row
  /// itself stays in the table.
  /// </summary>
  private void btnRemoveOption_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    int indexOption = this.listBoxAssignedOption.SelectedIndex;

    if (indexOption >= 0)
    {
      ExpertSystemAdminDS.ExpertOptionRow optionRow = TaskController.ExpertAssignedOption[indexOption] as ExpertSystemAdminDS.ExpertOptionRow;

      TaskController.ExpertOption.Add(optionRow);
      TaskController.ExpertAssignedOption.RemoveAt(indexOption);
      
      foreach (DataRow childRow in optionRow.GetChildRows("ExpertOptionExpertGroup_ExpertOption"))
      {
        if ((System.Guid) childRow["ExpertGroup_OID"] == expertGroupOID)
        {
          childRow.Delete();
        }
      }

      this.RefreshOptions();
      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }

  private void btnNewOption_Click(object sender, System.EventArgs e)
  {
    // A new option must be linked to a group immediately, so without an assigned group selected
    // only a warning is shown.
    if (this.listBoxAssignedGroup.SelectedIndex < 0)
    {
      WinFormSystem.Windows.Forms.MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_ASSIGNED_GROUP"), literals.GetLiteral("NO_GROUP_SELECTED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
    else
    {
      this.Cursor = Cursors.WaitCursor;

      TaskController.EditMode = COLORANTSET_EDIT_MODE.NEW_OPTION;

      TaskController.SelectedExpertItem = TaskController.ExpertSystem.ExpertOption.NewExpertOptionRow();
      TaskController.ToEditExpertSystemItem();

      ExpertSystemAdminDS.ExpertOptionRow newExpertOptionRow = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertOptionRow;

      // As with groups, an OID still equal to Guid.Empty after editing means the editor stored
      // nothing. The new row is then neither added nor linked.
      if (newExpertOptionRow.ExpertOption_OID != System.Guid.Empty)
      {
        TaskController.ExpertSystem.ExpertOption.AddExpertOptionRow(newExpertOptionRow);

        TaskController.ExpertSystem.ExpertGroup_ExpertOption.AddExpertGroup_ExpertOptionRow(SequentialGuidCreator.NewGuid(), TaskController.ExpertAssignedGroup[this.listBoxAssignedGroup.SelectedIndex] as ExpertSystemAdminDS.ExpertGroupRow, newExpertOptionRow);
        TaskController.ExpertAssignedOption.Add(newExpertOptionRow);
        this.RefreshOptions();
      }

      this.Cursor = Cursors.Default;
    }
  }

  private void btnEditOption_Click(object sender, System.EventArgs e)
  {
    // Returns before the cursor changes when nothing is selected, so there is no wait cursor to
    // restore.
    int indexOption = this.listBoxAssignedOption.SelectedIndex;

    if (indexOption < 0)
    {
      return;
    }

    this.Cursor = Cursors.WaitCursor;

    TaskController.EditMode = COLORANTSET_EDIT_MODE.EDIT_OPTION;
    TaskController.SelectedExpertItem = TaskController.ExpertAssignedOption[indexOption];
    TaskController.ToEditExpertSystemItem();

    this.RefreshOptions();
    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// Mirrors the group selection handler one level down: it clears both key lists, records the
  /// option OID and sorts every key row by whether it links to that option.
  /// </summary>
  private void listBoxAssignedOption_SelectedIndexChanged(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    TaskController.ExpertKey.Clear();
    TaskController.ExpertAssignedKey.Clear();

    if (this.listBoxAssignedOption.SelectedIndex < 0)
    {
      this.RefreshKeys();
    }
    else
    {
      expertOptionOID = (System.Guid) (TaskController.ExpertAssignedOption[this.listBoxAssignedOption.SelectedIndex] as DataRow)["ExpertOption_OID"];

      foreach (DataRow expertKeyRow in expertSystemAdminDS.ExpertKey)
      {
        if (isKeyAssigned(expertKeyRow, expertOptionOID))
        {
          TaskController.ExpertAssignedKey.Add(expertKeyRow);
        }
        else
        {
          TaskController.ExpertKey.Add(expertKeyRow);
        }
      }

      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }

  private void btnNewKey_Click(object sender, System.EventArgs e)
  {
    // Keys, like options, are linked to their parent on creation, so an assigned option must be
    // selected first.
    if (this.listBoxAssignedOption.SelectedIndex < 0)
    {
      WinFormSystem.Windows.Forms.MessageBox.Show(literals.GetLiteral("PLEASE_SELECT_ASSIGNED_OPTION"), literals.GetLiteral("NO_OPTION_SELECTED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
    else
    {
      this.Cursor = Cursors.WaitCursor;

      TaskController.EditMode = COLORANTSET_EDIT_MODE.NEW_KEY;

      TaskController.SelectedExpertItem = TaskController.ExpertSystem.ExpertKey.NewExpertKeyRow();
      TaskController.ToEditExpertSystemItem();

      ExpertSystemAdminDS.ExpertKeyRow newExpertKeyRow = TaskController.SelectedExpertItem as ExpertSystemAdminDS.ExpertKeyRow;

      // An empty OID after editing means the new key is discarded without being added to the
      // table.
      if (newExpertKeyRow.ExpertKey_OID != System.Guid.Empty)
      {
        TaskController.ExpertSystem.ExpertKey.AddExpertKeyRow(newExpertKeyRow);

        TaskController.ExpertSystem.ExpertOption_ExpertKey.AddExpertOption_ExpertKeyRow(SequentialGuidCreator.NewGuid(), TaskController.ExpertAssignedOption[this.listBoxAssignedOption.SelectedIndex] as ExpertSystemAdminDS.ExpertOptionRow, newExpertKeyRow);
        TaskController.ExpertAssignedKey.Add(newExpertKeyRow);
        this.RefreshKeys();
      }

      this.Cursor = Cursors.Default;
    }
  }

  private void btnEditKey_Click(object sender, System.EventArgs e)
  {
    // Exits early on no selection, as btnEditOption does, without touching the cursor.
    int indexKey = this.listBoxAssignedKey.SelectedIndex;

    if (indexKey < 0)
    {
      return;
    }

    this.Cursor = Cursors.WaitCursor;

    TaskController.EditMode = COLORANTSET_EDIT_MODE.EDIT_KEY;
    TaskController.SelectedExpertItem = TaskController.ExpertAssignedKey[indexKey];
    TaskController.ToEditExpertSystemItem();

    this.RefreshKeys();
    this.Cursor = Cursors.Default;
  }
  
  /// <summary>
  /// listBoxKey is filled only while an assigned option is selected, which keeps the option index
  /// read below in range when a key is selected.
  /// </summary>
  private void btnAddKey_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    int indexKey = this.listBoxKey.SelectedIndex;

    if (indexKey >= 0)
    {
      ExpertSystemAdminDS.ExpertKeyRow keyRow = TaskController.ExpertKey[indexKey] as ExpertSystemAdminDS.ExpertKeyRow;

      TaskController.ExpertAssignedKey.Add(keyRow);
      TaskController.ExpertKey.RemoveAt(indexKey);
      
      ExpertSystemAdminDS.ExpertOptionRow expertOptionRow = TaskController.ExpertAssignedOption[this.listBoxAssignedOption.SelectedIndex] as ExpertSystemAdminDS.ExpertOptionRow;
      
      TaskController.ExpertSystem.ExpertOption_ExpertKey.AddExpertOption_ExpertKeyRow(SequentialGuidCreator.NewGuid(), expertOptionRow, keyRow);
      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }
  
  /// <summary>
  /// Deletes only this key's links to the option in expertOptionOID. The key row and its links to
  /// other options remain.
  /// </summary>
  private void btnRemoveKey_Click(object sender, System.EventArgs e)
  {
    this.Cursor = Cursors.WaitCursor;

    int indexKey = this.listBoxAssignedKey.SelectedIndex;

    if (indexKey >= 0)
    {
      ExpertSystemAdminDS.ExpertKeyRow keyRow = TaskController.ExpertAssignedKey[indexKey] as ExpertSystemAdminDS.ExpertKeyRow;

      TaskController.ExpertKey.Add(keyRow);
      TaskController.ExpertAssignedKey.RemoveAt(indexKey);

      foreach (DataRow childRow in keyRow.GetChildRows("ExpertKeyExpertOption_ExpertKey"))
      {
        if ((System.Guid) childRow["ExpertOption_OID"] == expertOptionOID)
        {
          childRow.Delete();
        }
      }

      this.RefreshKeys();
    }

    this.Cursor = Cursors.Default;
  }

  /// <summary>
  /// Assigns each list to its own controller property without changing its contents. The form
  /// relies on that assignment to refresh the display through State_StateChanged, as do the two
  /// Refresh methods below.
  /// </summary>
  public void RefreshGroups()
  {
    TaskController.ExpertGroup = TaskController.ExpertGroup;
    TaskController.ExpertAssignedGroup = TaskController.ExpertAssignedGroup;
  }

  public void RefreshOptions()
  {
    TaskController.ExpertOption = TaskController.ExpertOption;
    TaskController.ExpertAssignedOption = TaskController.ExpertAssignedOption;
  }

  public void RefreshKeys()
  {
    TaskController.ExpertKey = TaskController.ExpertKey;
    TaskController.ExpertAssignedKey = TaskController.ExpertAssignedKey;
  }

  /// <summary>
  /// Builds the display line: key name, an operator chosen by LimitKind, the default value, padding
  /// to 14 characters, then the memo. Example: key "AB", TOLERANCE, 2.5 and memo "m" gives "AB
  /// &gt;= 2.5" (9 chars), padded with 5 spaces, then " m".
  /// </summary>
  public string expertKeyToString(DataRow expertKeyRow)
  {
    string sop = (string) expertKeyRow["ExpertKey"];

    switch ((EXPERT_LIMITKIND) expertKeyRow["LimitKind"])
    {
      case EXPERT_LIMITKIND.TOLERANCE:
        sop += " >= ";
        break;

      case EXPERT_LIMITKIND.GENERALIZED:
        sop += " <= ";
        break;

      case EXPERT_LIMITKIND.PROHIBITIVE:
        sop += " >= TiO2 ";
        break;

      // Any LimitKind outside the three handled values is shown with " ? " in place of an
      // operator.
      default:
        sop += " ? ";
        break;
    }

    // double.ToString uses the current culture, so the decimal separator follows the user's
    // settings.
    sop += ((double) expertKeyRow["DefaultValue"]).ToString();
    // PadRight never truncates, so a prefix of 14 or more characters pushes the memo further
    // right.
    sop = sop.PadRight(14);
    // String concatenation uses the memo's ToString; a DBNull memo therefore adds nothing after
    // the space.
    sop += " " + expertKeyRow["Memo"];

    return sop;
  }

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    // The components container is disposed only during explicit disposal. The base class then
    // disposes the form and its child controls.
    if (disposing && this.components != null)
    {
      this.components.Dispose();
    }
    
    base.Dispose(disposing);
  }
  
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new WinFormSystem.ComponentModel.ComponentResourceManager(typeof(global::Selratia.Admin.EditExpertSystemForm));
    this.panel1 = new DevExpress.XtraEditors.PanelControl();
    this.labelKey = new DevExpress.XtraEditors.LabelControl();
    this.labelOption = new DevExpress.XtraEditors.LabelControl();
    this.listBoxKey = new DevExpress.XtraEditors.ListBoxControl();
    this.listBoxOption = new DevExpress.XtraEditors.ListBoxControl();
    this.listBoxGroup = new DevExpress.XtraEditors.ListBoxControl();
    this.labelGroup = new DevExpress.XtraEditors.LabelControl();
    this.expertSystemAdminDS = new Selratia.Biz.Datasets.ExpertSystemAdminDS();
    this.panel2 = new DevExpress.XtraEditors.PanelControl();
    this.labelAssignedKey = new DevExpress.XtraEditors.LabelControl();
    this.labelAssignedOption = new DevExpress.XtraEditors.LabelControl();
    this.listBoxAssignedKey = new DevExpress.XtraEditors.ListBoxControl();
    this.listBoxAssignedOption = new DevExpress.XtraEditors.ListBoxControl();
    this.listBoxAssignedGroup = new DevExpress.XtraEditors.ListBoxControl();
    this.labelAssignedGroup = new DevExpress.XtraEditors.LabelControl();
    this.btnAddGroup = new DevExpress.XtraEditors.SimpleButton();
    this.btnRemoveGroup = new DevExpress.XtraEditors.SimpleButton();
    this.btnRemoveKey = new DevExpress.XtraEditors.SimpleButton();
    this.btnAddKey = new DevExpress.XtraEditors.SimpleButton();
    this.btnRemoveOption = new DevExpress.XtraEditors.SimpleButton();
    this.btnAddOption = new DevExpress.XtraEditors.SimpleButton();
    this.btnOK = new DevExpress.XtraEditors.SimpleButton();
    this.btnNewGroup = new DevExpress.XtraEditors.SimpleButton();
    this.btnEditGroup = new DevExpress.XtraEditors.SimpleButton();
    this.btnEditOption = new DevExpress.XtraEditors.SimpleButton();
    this.btnNewOption = new DevExpress.XtraEditors.SimpleButton();
    this.btnEditKey = new DevExpress.XtraEditors.SimpleButton();
    this.btnNewKey = new DevExpress.XtraEditors.SimpleButton();
    this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
    this.panel1.SuspendLayout();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxKey)).BeginInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxOption)).BeginInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxGroup)).BeginInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.expertSystemAdminDS)).BeginInit();
    this.panel2.SuspendLayout();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxAssignedKey)).BeginInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxAssignedOption)).BeginInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxAssignedGroup)).BeginInit();
    this.SuspendLayout();
    // 
    // panel1
    // 
    this.panel1.Controls.Add(this.labelKey);
    this.panel1.Controls.Add(this.labelOption);
    this.panel1.Controls.Add(this.listBoxKey);
    this.panel1.Controls.Add(this.listBoxOption);
    this.panel1.Controls.Add(this.listBoxGroup);
    this.panel1.Controls.Add(this.labelGroup);
    resources.ApplyResources(this.panel1, "panel1");
    this.panel1.Name = "panel1";
    // 
    // labelKey
    // 
    resources.ApplyResources(this.labelKey, "labelKey");
    this.labelKey.BackColor = System.Drawing.SystemColors.HotTrack;
    this.labelKey.ForeColor = System.Drawing.Color.White;
    this.labelKey.Name = "labelKey";
    // 
    // labelOption
    // 
    resources.ApplyResources(this.labelOption, "labelOption");
    this.labelOption.BackColor = System.Drawing.SystemColors.HotTrack;
    this.labelOption.ForeColor = System.Drawing.Color.White;
    this.labelOption.Name = "labelOption";
    // 
    // listBoxKey
    // 
    resources.ApplyResources(this.listBoxKey, "listBoxKey");
    this.listBoxKey.ItemHeight = 15;
    this.listBoxKey.Name = "listBoxKey";
    // 
    // listBoxOption
    // 
    resources.ApplyResources(this.listBoxOption, "listBoxOption");
    this.listBoxOption.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    this.listBoxOption.ItemHeight = 15;
    this.listBoxOption.Name = "listBoxOption";
    // 
    // listBoxGroup
    // 
    resources.ApplyResources(this.listBoxGroup, "listBoxGroup");
    this.listBoxGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    this.listBoxGroup.ItemHeight = 15;
    this.listBoxGroup.Name = "listBoxGroup";
    this.listBoxGroup.ValueMember = "ExpertGroup_OID";
    // 
    // labelGroup
    // 
    resources.ApplyResources(this.labelGroup, "labelGroup");
    this.labelGroup.BackColor = System.Drawing.SystemColors.HotTrack;
    this.labelGroup.ForeColor = System.Drawing.Color.White;
    this.labelGroup.Name = "labelGroup";
    // 
    // expertSystemAdminDS
    // 
    this.expertSystemAdminDS.DataSetName = "ExpertSystemAdminDS";
    this.expertSystemAdminDS.Locale = new System.Globalization.CultureInfo("en-US");
    this.expertSystemAdminDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
    // 
    // panel2
    // 
    this.panel2.Controls.Add(this.labelAssignedKey);
    this.panel2.Controls.Add(this.labelAssignedOption);
    this.panel2.Controls.Add(this.listBoxAssignedKey);
    this.panel2.Controls.Add(this.listBoxAssignedOption);
    this.panel2.Controls.Add(this.listBoxAssignedGroup);
    this.panel2.Controls.Add(this.labelAssignedGroup);
    resources.ApplyResources(this.panel2, "panel2");
    this.panel2.Name = "panel2";
    // 
    // labelAssignedKey
    // 
    resources.ApplyResources(this.labelAssignedKey, "labelAssignedKey");
    this.labelAssignedKey.BackColor = System.Drawing.SystemColors.HotTrack;
    this.labelAssignedKey.ForeColor = System.Drawing.Color.White;
    this.labelAssignedKey.Name = "labelAssignedKey";
    // 
    // labelAssignedOption
    // 
    resources.ApplyResources(this.labelAssignedOption, "labelAssignedOption");
    this.labelAssignedOption.BackColor = System.Drawing.SystemColors.HotTrack;
    this.labelAssignedOption.ForeColor = System.Drawing.Color.White;
    this.labelAssignedOption.Name = "labelAssignedOption";
    // 
    // listBoxAssignedKey
    // 
    resources.ApplyResources(this.listBoxAssignedKey, "listBoxAssignedKey");
    this.listBoxAssignedKey.ItemHeight = 15;
    this.listBoxAssignedKey.Name = "listBoxAssignedKey";
    // 
    // listBoxAssignedOption
    // 
    resources.ApplyResources(this.listBoxAssignedOption, "listBoxAssignedOption");
    this.listBoxAssignedOption.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    this.listBoxAssignedOption.ItemHeight = 15;
    this.listBoxAssignedOption.Name = "listBoxAssignedOption";
    this.listBoxAssignedOption.SelectedIndexChanged += new System.EventHandler(this.listBoxAssignedOption_SelectedIndexChanged);
    // 
    // listBoxAssignedGroup
    // 
    resources.ApplyResources(this.listBoxAssignedGroup, "listBoxAssignedGroup");
    this.listBoxAssignedGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    this.listBoxAssignedGroup.ItemHeight = 15;
    this.listBoxAssignedGroup.Name = "listBoxAssignedGroup";
    this.listBoxAssignedGroup.SelectedIndexChanged += new System.EventHandler(this.listBoxAssignedGroup_SelectedIndexChanged);
    // 
    // labelAssignedGroup
    // 
    resources.ApplyResources(this.labelAssignedGroup, "labelAssignedGroup");
    this.labelAssignedGroup.BackColor = System.Drawing.SystemColors.HotTrack;
    this.labelAssignedGroup.ForeColor = System.Drawing.Color.White;
    this.labelAssignedGroup.Name = "labelAssignedGroup";
    // 
    // btnAddGroup
    // 
    this.btnAddGroup.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnAddGroup, "btnAddGroup");
    this.btnAddGroup.Name = "btnAddGroup";
    this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
    // 
    // btnRemoveGroup
    // 
    this.btnRemoveGroup.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnRemoveGroup, "btnRemoveGroup");
    this.btnRemoveGroup.Name = "btnRemoveGroup";
    this.btnRemoveGroup.Click += new System.EventHandler(this.btnRemoveGroup_Click);
    // 
    // btnRemoveKey
    // 
    this.btnRemoveKey.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnRemoveKey, "btnRemoveKey");
    this.btnRemoveKey.Name = "btnRemoveKey";
    this.btnRemoveKey.Click += new System.EventHandler(this.btnRemoveKey_Click);
    // 
    // btnAddKey
    // 
    this.btnAddKey.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnAddKey, "btnAddKey");
    this.btnAddKey.Name = "btnAddKey";
    this.btnAddKey.Click += new System.EventHandler(this.btnAddKey_Click);
    // 
    // btnRemoveOption
    // 
    this.btnRemoveOption.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnRemoveOption, "btnRemoveOption");
    this.btnRemoveOption.Name = "btnRemoveOption";
    this.btnRemoveOption.Click += new System.EventHandler(this.btnRemoveOption_Click);
    // 
    // btnAddOption
    // 
    this.btnAddOption.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnAddOption, "btnAddOption");
    this.btnAddOption.Name = "btnAddOption";
    this.btnAddOption.Click += new System.EventHandler(this.btnAddOption_Click);
    // 
    // btnOK
    // 
    resources.ApplyResources(this.btnOK, "btnOK");
    this.btnOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    this.btnOK.Name = "btnOK";
    this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
    // 
    // btnNewGroup
    // 
    this.btnNewGroup.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnNewGroup, "btnNewGroup");
    this.btnNewGroup.Name = "btnNewGroup";
    this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
    // 
    // btnEditGroup
    // 
    this.btnEditGroup.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnEditGroup, "btnEditGroup");
    this.btnEditGroup.Name = "btnEditGroup";
    this.btnEditGroup.Click += new System.EventHandler(this.btnEditGroup_Click);
    // 
    // btnEditOption
    // 
    this.btnEditOption.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnEditOption, "btnEditOption");
    this.btnEditOption.Name = "btnEditOption";
    this.btnEditOption.Click += new System.EventHandler(this.btnEditOption_Click);
    // 
    // btnNewOption
    // 
    this.btnNewOption.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnNewOption, "btnNewOption");
    this.btnNewOption.Name = "btnNewOption";
    this.btnNewOption.Click += new System.EventHandler(this.btnNewOption_Click);
    // 
    // btnEditKey
    // 
    this.btnEditKey.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnEditKey, "btnEditKey");
    this.btnEditKey.Name = "btnEditKey";
    this.btnEditKey.Click += new System.EventHandler(this.btnEditKey_Click);
    // 
    // btnNewKey
    // 
    this.btnNewKey.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    resources.ApplyResources(this.btnNewKey, "btnNewKey");
    this.btnNewKey.Name = "btnNewKey";
    this.btnNewKey.Click += new System.EventHandler(this.btnNewKey_Click);
    // 
    // btnCancel
    // 
    resources.ApplyResources(this.btnCancel, "btnCancel");
    this.btnCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
    this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    this.btnCancel.Name = "btnCancel";
    // 
    // EditExpertSystemForm
    // 
    this.AcceptButton = this.btnOK;
    this.Appearance.Options.UseBackColor = true;
    this.CancelButton = this.btnCancel;
    resources.ApplyResources(this, "$this");
    this.Controls.Add(this.btnCancel);
    this.Controls.Add(this.btnEditKey);
    this.Controls.Add(this.btnNewKey);
    this.Controls.Add(this.btnEditOption);
    this.Controls.Add(this.btnNewOption);
    this.Controls.Add(this.btnEditGroup);
    this.Controls.Add(this.btnNewGroup);
    this.Controls.Add(this.btnOK);
    this.Controls.Add(this.btnRemoveOption);
    this.Controls.Add(this.btnAddOption);
    this.Controls.Add(this.btnRemoveKey);
    this.Controls.Add(this.btnAddKey);
    this.Controls.Add(this.btnRemoveGroup);
    this.Controls.Add(this.panel1);
    this.Controls.Add(this.panel2);
    this.Controls.Add(this.btnAddGroup);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.Name = "EditExpertSystemForm";
    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
    this.Load += new System.EventHandler(this.EditExpertSystemForm_Load);
    this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EditExpertSystemForm_Closed);
    this.panel1.ResumeLayout(false);
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxKey)).EndInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxOption)).EndInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxGroup)).EndInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.expertSystemAdminDS)).EndInit();
    this.panel2.ResumeLayout(false);
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxAssignedKey)).EndInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxAssignedOption)).EndInit();
    ((WinFormSystem.ComponentModel.ISupportInitialize)(this.listBoxAssignedGroup)).EndInit();
    this.ResumeLayout(false);

  }
}
}
