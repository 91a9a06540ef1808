using System;
using Selratia.Framework.SequentialGuids;
using Newtonsoft.Json;
using ObriLin.Core.Notification;

// ReSharper disable once CheckNamespace
namespace Selratia.Ui.ToDoList.Models;

/// <summary>
/// Checklist entry whose settable state raises change notifications through SetValue, so bound
/// views refresh on each change.
/// </summary>
public class ListEntry : NotifyingObject
{
  #region Private Fields

  private readonly Guid oid;
  private int index;
  private string text;
  private bool done;
  private bool mandatory;
  private Action navigationAction;

  #endregion

  #region Constructor

  /// <summary>
  /// Only for deserialization.
  /// </summary>
  public ListEntry()
  {
    // Deserialization creates a fresh sequential id, because Oid has no setter and the serializer
    // cannot assign it afterwards.
    this.oid = SequentialGuidCreator.NewGuid();
  }

  #endregion

  #region Construction

  public ListEntry(Guid oid, int index, string text, bool done = false, bool mandatory = false, 
    Action navigationAction = null)
  {
    // Use this overload to keep an existing identity, for example when rebuilding an entry that
    // was already known.
    this.oid = oid;
    Index = index;
    Text = text;
    Done = done;
    Mandatory = mandatory;
    // Assigning through the properties rather than the fields raises a notification for each
    // initial value.
    NavigationAction = navigationAction;
  }

  public ListEntry(int index, string text, bool done = false, bool mandatory = false, 
    Action navigationAction = null)
  {
    // A new entry gets a fresh sequential id; callers supply only position and content.
    this.oid = SequentialGuidCreator.NewGuid();
    Index = index;
    Text = text;
    Done = done;
    Mandatory = mandatory;
    NavigationAction = navigationAction;
  }

  #endregion

  #region Properties

  /// <summary>
  /// The identifier of the list entry.
  /// </summary>
  public Guid Oid
  {
    get { return this.oid; }
  }

  /// <summary>
  /// Shows the position or order number if entries were managed in a list.
  /// </summary>
  public int Index
  {
    get { return this.index; }
    set { SetValue(ref this.index, value); }
  }

  /// <summary>
  /// Shows the content of the entry (mostly text or description).
  /// </summary>
  public string Text
  {
    get { return this.text; }
    set { SetValue(ref this.text, value); }
  }

  /// <summary>
  /// Check box state that indicates whether an entry is completed.
  /// </summary>
  public bool Done
  {
    get { return this.done; }
    set { SetValue(ref this.done, value); }
  }

  /// <summary>
  /// Indicates whether an entry can be marked as done or not (already done).
  /// </summary>
  public bool Mandatory
  {
    get { return this.mandatory; }
    set { SetValue(ref this.mandatory, value); }
  }

  /// <summary>
  /// Action to be executed when the related entry was pressed.
  /// </summary>
  [JsonIgnore]
  public Action NavigationAction
  {
    get { return this.navigationAction; }
    set { SetValue(ref this.navigationAction, value); }
  }

  #endregion
}
