// Stand-in written for this project for DevExpress (DevExpress.XtraEditors.Registrator): the
// registry of editor kinds, by which settings make their editor.
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors.Registrator;

/// <summary>The editor kinds known by name.</summary>
public class EditorRegistrationInfo
{
    public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

    public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
}

/// <summary>Registered editor kinds; a later registration of a name replaces the earlier.</summary>
public class EditorClassInfoCollection
{
    private readonly Dictionary<string, EditorClassInfo> items = new Dictionary<string, EditorClassInfo>(StringComparer.Ordinal);

    public int Count => items.Count;

    public EditorClassInfo this[string name] => name != null && items.TryGetValue(name, out var i) ? i : null;

    public void Add(EditorClassInfo info) => items[info.Name] = info;

    public bool Contains(string name) => items.ContainsKey(name);
}

/// <summary>An editor kind: its name, editor type and settings type.</summary>
public class EditorClassInfo
{
    public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, ButtonEditPainter painter, bool designTimeVisible, object image)
    {
        Name = name;
        EditorType = editorType;
        PropertiesType = propertiesType;
        ViewInfoType = viewInfoType;
        Painter = painter;
        DesignTimeVisible = designTimeVisible;
        Image = image;
    }

    public string Name { get; }

    public Type EditorType { get; }

    public Type PropertiesType { get; }

    public Type ViewInfoType { get; }

    public ButtonEditPainter Painter { get; }

    public bool DesignTimeVisible { get; }

    public object Image { get; }
}

/// <summary>Names the static method that registers a custom editor kind.</summary>
[AttributeUsage(AttributeTargets.Class)]
public class UserRepositoryItemAttribute : Attribute
{
    public UserRepositoryItemAttribute(string registerMethodName)
    {
        RegisterMethodName = registerMethodName;
    }

    public string RegisterMethodName { get; }
}
