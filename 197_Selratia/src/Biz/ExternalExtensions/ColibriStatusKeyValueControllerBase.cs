/*
 * Base for settings kept as key/value pairs, serialized to XML in one external-configuration entry
 * of the status store and identified by a GUID. The constructor loads that XML and then adds an
 * empty value for each required key that is not present. Save writes the whole dataset back.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using System.IO;

namespace Selratia.Biz.ExternalExtensions;

public abstract class ColibriStatusKeyValueControllerBase : BOImpl
{
  #region private members

  private readonly Guid statusTableEntryGuid;
  private readonly KeyValuePairDS keyValuePair = new KeyValuePairDS();

  #endregion

  protected ColibriStatusKeyValueControllerBase(Guid guid, string[] keys)
  {
    string keyValuePairsXml = ColibriStatus.GetExternalConfiguration(guid);

    if (!string.IsNullOrEmpty(keyValuePairsXml))
    {
      keyValuePair.ReadXml(new StringReader(keyValuePairsXml));
    }

    statusTableEntryGuid = guid;

    // Adding missing keys marks the dataset as changed, so RowState reports Modified right after
    // construction whenever a key was absent.
    foreach (string key in keys)
    {
      if (keyValuePair.KeyValuePair.FindByKey(key) == null)
      {
        SetValueForKey(key, "");
      }
    }
  }

  /// <summary>
  /// A missing key returns an empty string, the same as a key stored with an empty value.
  /// </summary>
  public string GetValueByKey(string key)
  {
    if (keyValuePair.KeyValuePair.FindByKey(key) == null)
    {
      return "";
    }

    return keyValuePair.KeyValuePair.FindByKey(key).Value;
  }

  protected void SetValueForKey(string key, string value)
  {
    if (keyValuePair.KeyValuePair.FindByKey(key) == null)
    {
      keyValuePair.KeyValuePair.AddKeyValuePairRow(key, value);
    }
    else
    {
      keyValuePair.KeyValuePair.FindByKey(key).Value = value;
    }
  }

  public KeyValuePairDS KeyValuePair
  {
    get { return keyValuePair; }
  }

  public override Guid OID
  {
    get { return statusTableEntryGuid; }
  }

  public override bool Save()
  {
    // Writes all pairs, not only the changed ones, and always reports success.
    ColibriStatus.SetExternalConfiguration(statusTableEntryGuid, keyValuePair.GetXml());
    return true;
  }

  /// <summary>
  /// The settings are one store entry, so their state is that of the key/value dataset: modified
  /// while it holds changes (added keys or edited values), unchanged otherwise.
  /// </summary>
  public override System.Data.DataRowState RowState
  {
    get { return keyValuePair.HasChanges() ? System.Data.DataRowState.Modified : System.Data.DataRowState.Unchanged; }
  }
}
