/*
 * Holds attributes keyed both by name and by concrete type, creates missing ones through the
 * injected object factory, and serves their values to dynamic member access. Each added attribute
 * is bound to this context, and its PropertyChanged events are raised again as a change of a
 * property with the attribute's name. Other contexts can be linked by type and name, and dynamic
 * access and visibility definitions then reach into them. A per-type decimals table, filled
 * through SetNumberOfDecimals, decides which attributes get a rounder. The adding, removing and
 * Get methods guard the attribute dictionaries with one lock; Monitor locks are re-entrant, so
 * AddAttribute can lock again when called from TryAddAttribute or GetOrCreateAttribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using Selratia.Domain.Attributes.Converter;
using Selratia.Domain.Attributes.Events;
using Selratia.Framework.Properties;
using Newtonsoft.Json;

namespace Selratia.Domain.Attributes;

[JsonConverter(typeof(AttributeContextConverter))]
public abstract class AttributeContext : DynamicObject, IAttributeContext, Abstractions.Interfaces.IEntity<Guid> // IEntity: used by the web UI
{
  /// <summary>
  /// Creates attributes in CreateAttribute and GetOrCreateAttribute(Type), and creates rounders in
  /// AddAttribute and SetNumberOfDecimals.
  /// </summary>
  private readonly Framework.DependencyInjection.IObjectFactory factory;

  public string Name => GetType().Name;

  public event AttributeAddedEventHandler AttributeAdded;

  protected AttributeContext(Framework.DependencyInjection.IObjectFactory factory)
  {
    this.factory = factory;
  }

  /// <summary>
  /// Backing delegate for the public PropertyChanged event; OnPropertyChanged raises it.
  /// </summary>
  event PropertyChangedEventHandler HiddenPropertyChanged;

  public event PropertyChangedEventHandler PropertyChanged
  {
    add
    {
      this.HiddenPropertyChanged += value;
    }

    remove
    {
      this.HiddenPropertyChanged -= value;
    }
  }

  [NotifyPropertyChangedInvoker]
  protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
  {
    this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
  }

  protected void OnPropertyChanged(PropertyChangedEventArgs args)
  {
    this.HiddenPropertyChanged?.Invoke(this, args);
  }

  readonly object attributeDictionaryAccessLock = new();

  /// <summary>
  /// Every attribute is stored here, so names are unique within one context.
  /// </summary>
  readonly Dictionary<string, IAttributeCore> attributesByName = new();
  /// <summary>
  /// Attributes that implement IGenericAttribute are left out, so several of them with one concrete
  /// type can coexist under different names. They can then be found only by name.
  /// </summary>
  readonly Dictionary<Type, IAttributeCore> attributesByType = new();

  /// <summary>
  /// Linked contexts are kept by concrete type for GetLinkedContext and visibility definitions, and
  /// by Name for dynamic member access.
  /// </summary>
  readonly Dictionary<Type, AttributeContext> containerLinks = new();
  readonly Dictionary<string, AttributeContext> contextByName = new();

  /// <summary>
  /// Attribute contexts that do an archive import need to keep the state of rounding. The state is stored here.
  /// </summary>
  readonly Dictionary<Type, int> attributesDecimals = new();

  /// <summary>
  /// A dynamic read such as context.SomeAttribute returns that attribute's ValueAsObject, which may
  /// be rounded or the not-available string. An unknown name throws instead of returning false.
  /// </summary>
  public override bool TryGetMember(GetMemberBinder binder, out object result)
  {
    return this.TryGetAttribute(binder.Name, out result);
  }

  /// <summary>
  /// Attributes are checked before linked contexts, so an attribute whose name equals a linked
  /// context's Name hides that context. This lookup does not take the lock.
  /// </summary>
  bool TryGetAttribute(string name, out object result)
  {
    if (this.attributesByName.ContainsKey(name))
    {
      if (this.attributesByName[name] is not IAttributeCoreInternal attribute)
      {
        throw new Exception($"Fatal error in dynamic member access: Could not cast {nameof(IAttributeCore)} to {nameof(IAttributeCoreInternal)}");
      }

      result = attribute.ValueAsObject;
      return true;
    }

    if (this.contextByName.TryGetValue(name, out var contextAttribute))
    {
      result = contextAttribute;
      return true;
    }

    throw new Exception($"Fatal error in dynamic member access: Could not find attribute with name: '{name}'");
  }

  void AddAttribute(IAttributeCore attribute)
  {
    lock (this.attributeDictionaryAccessLock)
    {
      var type = attribute.GetType();

      // Dictionary.Add throws on a duplicate name or non-generic type; TryAddAttribute checks both
      // first.
      this.attributesByName.Add(attribute.Name, attribute);

      if (attribute is not IGenericAttribute)
      {
        attributesByType.Add(type, attribute);
      }

      if (attribute is IAttributeCoreInternal attributeInternal)
      {
        // SetContext throws if the attribute already belongs to another context.
        attributeInternal.SetContext(this);
      }

      attribute.PropertyChanged += this.AttributeValueChangedHandler;

      // A rounder is created only when decimals were recorded for this type before the attribute
      // is added, as SetNumberOfDecimals does for a type not yet present.
      if (this.attributesDecimals.ContainsKey(type) && attribute is IAttributeCoreInternal attributeRounding)
      {
        if (attributeRounding.Rounder == null)
        {
          attributeRounding.CreateRounder(this.factory);
        }
      }
    }
    // Raised after this method's lock is released, but when the call comes from TryAddAttribute or
    // GetOrCreateAttribute their lock is still held during the handlers.
    OnAttributeAdded(new AttributeAddedEventArgs(attribute));
  }

  /// <summary>
  /// Raises the change under the attribute's name, which is also its dynamic member name, so
  /// bindings to the context see it.
  /// </summary>
  private void AttributeValueChangedHandler(object sender, PropertyChangedEventArgs e)
  {
    if (sender is not IAttributeCore attribute)
    {
      throw new Exception("Fatal error: Could not cast sender to " + nameof(IAttributeCore));
    }
    //propagate changed dynamic attribute to parent
    OnPropertyChanged(attribute.Name);
  }

  /// <summary>
  /// If there is already an attribute of the same type in the context, the attribute will not be added.
  /// </summary>
  public bool TryAddAttribute(IAttributeCore attribute)
  {
    // Duplicates are detected by name, and by type for attributes that are not generic.
    lock (this.attributeDictionaryAccessLock)
    {
      // Example: two IGenericAttribute instances of one type named "A" and "B" are both added,
      // while a second non-generic attribute of an already stored type is refused even under a new
      // name.
      if (this.attributesByName.ContainsKey(attribute.Name)
          || (attribute is not IGenericAttribute && this.attributesByType.ContainsKey(attribute.GetType())))
      {
        return false;
      }
      this.AddAttribute(attribute);
      return true;
    }
  }

  /// <summary>
  /// The indexers throw KeyNotFoundException for a missing key and take no lock, unlike the Get
  /// methods, which return null.
  /// </summary>
  public IAttributeCore this[string name] => this.attributesByName[name];
  public IAttributeCore this[Type type] => this.attributesByType[type];

  public T GetAttributeByName<T>(string name) where T : class, IAttributeCore
  {
    lock (this.attributeDictionaryAccessLock)
    {
      // Returns null both when the name is unknown and when the stored attribute is not a T.
      return this.attributesByName.TryGetValue(name, out var attribute) ? attribute as T : default(T);
    }
  }

  public virtual IAttributeCore GetAttributeByName(string name)
  {
    lock (this.attributeDictionaryAccessLock)
    {
      return this.attributesByName.TryGetValue(name, out var attribute) ? attribute : null;
    }
  }

  /// <summary>
  /// Returns the attribute of the requested type. If it does not already exist, the attribute is created, added to the container and returned.
  /// </summary>
  public virtual T GetOrCreateAttribute<T>() where T : class, IAttributeCore
  {
    // Entries are keyed by concrete runtime type, so a T that is an interface or a base class
    // never matches and goes on to creation.
    Type type = typeof(T);

    lock (this.attributeDictionaryAccessLock)
    {
      if (this.attributesByType.TryGetValue(type, out var attribute))
      {
        return attribute as T;
      }

      var newAttribute = CreateAttribute<T>();
      this.AddAttribute(newAttribute);
      return newAttribute;
    }
  }

  /// <summary>
  /// Type-based counterpart of GetOrCreateAttribute&lt;T&gt;; the existence check and the add each
  /// take the lock separately.
  /// </summary>
  public virtual IAttributeCore GetOrCreateAttribute(Type targetType)
  {
    IAttributeCore attribute = TryGetAttribute(targetType);
    if (attribute != null)
    {
      return attribute;
    }

    attribute = this.factory.Create(targetType) as IAttributeCore;
    this.AddAttribute(attribute);
    return attribute;
  }

  private IAttributeCore TryGetAttribute(Type targetType)
  {
    lock (this.attributeDictionaryAccessLock)
    {
      return this.attributesByType.TryGetValue(targetType, out var attribute) ? attribute : null;
    }
  }

  /// <summary>
  /// Same lookup as GetOrCreateAttribute&lt;T&gt;, for callers that only need the attribute to be
  /// present.
  /// </summary>
  public void EnsureAttributeExists<T>() where T : class, IAttributeCore
  {
    Type type = typeof(T);
    lock (this.attributeDictionaryAccessLock)
    {
      if (!this.attributesByType.ContainsKey(type))
      {
        var newAttribute = CreateAttribute<T>();
        this.AddAttribute(newAttribute);
      }
    }
  }

  /// <summary>
  /// Virtual so derived contexts can change how attributes are built.
  /// </summary>
  protected virtual T CreateAttribute<T>() where T : class, IAttributeCore
  {
    return this.factory.Create<T>();
  }
  protected IAttributeCore CreateAttribute(Type targetType)
  {
    return this.factory.Create(targetType) as IAttributeCore;
  }

  /// <summary>
  /// Dictionary.Add throws if a context of the same type or Name is already linked. The link is
  /// one-way; the other context does not learn of this one.
  /// </summary>
  public void LinkContext<T>(T otherContext) where T : AttributeContext
  {
    this.containerLinks.Add(otherContext.GetType(), otherContext);
    this.contextByName.Add(otherContext.Name, otherContext);
  }

  public T GetLinkedContext<T>() where T : AttributeContext
  {
    // Returns null when no context of exactly type T is linked.
    return this.containerLinks.ContainsKey(typeof(T)) ? this.containerLinks[typeof(T)] as T : default(T);
  }

  /// <summary>
  /// Returns an array containing all attributes saved in this container, but does not include linked containers.
  /// </summary>
  public IReadOnlyCollection<IAttributeCore> GetAttributes()
  {
    lock (this.attributeDictionaryAccessLock)
    {
      // Copies the values under the lock, so later adds or removals do not show in the returned
      // collection.
      return new System.Collections.ObjectModel.ReadOnlyCollection<IAttributeCore>(this.attributesByName.Values.ToList());
    }
  }


  /// <summary>
  /// Null, the default, makes GetVisibleAttributes return every attribute of this context.
  /// </summary>
  private IList<IVisibleAttributeDefinition> visibleAttributes;
  public virtual IList<IVisibleAttributeDefinition> VisibleAttributes
  {
    set => this.visibleAttributes = value;
  }

  public IList<IAttributeCore> GetVisibleAttributes() => this.GetVisibleAttributes(this.visibleAttributes);

  /// <summary>
  /// Resolves definitions in the given order: built-in definitions by type, custom ones by name,
  /// each taken from a linked context when AttributeContextType is set. Any entry that cannot be
  /// resolved throws rather than being skipped.
  /// </summary>
  public IList<IAttributeCore> GetVisibleAttributes(IList<IVisibleAttributeDefinition> givenVisibleAttributes)
  {
    lock (this.attributeDictionaryAccessLock)
    {
      if (givenVisibleAttributes is null)
      {
        // Attributes of linked contexts are not included in this case.
        return this.attributesByName.Values.ToList();
      }

      IList<IAttributeCore> attributeList = new List<IAttributeCore>();

      foreach (var visibility in givenVisibleAttributes)
      {
        if (visibility is BuiltInVisibleAttributeDefinition builtInVisibility)
        {
          var attributeType = builtInVisibility.AttributeType;
          var attributeContextType = builtInVisibility.AttributeContextType;

          if (attributeContextType != null)
          {
            // The linked context's dictionaries are read directly, without taking that context's
            // lock.
            if (!containerLinks.TryGetValue(attributeContextType, out var ptContext))
            {
              throw new Exception($"No container link for '{attributeContextType.Name}' in '{Name}'.");
            }

            if (!ptContext.attributesByType.TryGetValue(attributeType, out var ptAttribute))
            {
              throw new Exception($"Could not find attribute '{attributeType}' in linked container '{ptContext.Name}'");
            }

            attributeList.Add(ptAttribute);
          }
          else
          {
            if (!attributesByType.TryGetValue(attributeType, out var attribute))
            {
              throw new InvalidOperationException($"Could not find attribute '{attributeType}' in attribute context '{this}'.");
            }

            attributeList.Add(attribute);
          }
        }

        // A definition of neither class adds nothing to the list.
        if (visibility is CustomVisibleAttributeDefinition customVisibility)
        {
          var attributeName = customVisibility.AttributeName;
          var attributeContextType = customVisibility.AttributeContextType;

          if (attributeContextType != null)
          {
            if (!this.containerLinks.TryGetValue(attributeContextType, out var attributeContext))
            {
              throw new Exception($"No container link for '{attributeContextType.Name}' in '{Name}'.");
            }

            if (!attributeContext.attributesByName.TryGetValue(attributeName, out var attribute))
            {
              throw new Exception($"Could not get attribute '{attributeName}' in linked container '{attributeContext.Name}'.");
            }

            attributeList.Add(attribute);
          }
          else
          {
            if (!this.attributesByName.TryGetValue(attributeName, out var attribute))
            {
              throw new InvalidOperationException($"Could not find named attribute '{attributeName}' in attribute context '{Name}'.");
            }

            attributeList.Add(attribute);
          }
        }
      }

      return attributeList;
    }
  }

  /// <summary>
  /// ConfigurationEntities need their guid assigned to be valid for serialization
  /// </summary>
  public Guid Oid { get; set; }

  /// <summary>
  /// Throws when no decimals were recorded for the type; TryGetNumberOfDecimals reports that case
  /// by returning false.
  /// </summary>
  public int GetNumberOfDecimals(Type attributeType)
  {
    if (!this.TryGetNumberOfDecimals(attributeType, out var value))
    {
      throw new Exception($"Could not retrieve number of decimals");
    }
    return value;
  }

  public bool TryGetNumberOfDecimals(Type attributeType, out int value)
  {
    return this.attributesDecimals.TryGetValue(attributeType, out value);
  }

  /// <summary>
  /// Called by the attribute's Decimals setter. A rounder is created for the passed attribute only
  /// on the first recording for a type; later calls just overwrite the count, e.g. 2 then 3 leaves
  /// 3.
  /// </summary>
  internal void SetNumberOfDecimals(Type attributeType, int decimals, IAttributeCore attribute)
  {
    if (!this.attributesDecimals.ContainsKey(attributeType))
    {
      if (attribute is IAttributeCoreInternal attributeRounding)
      {
        attributeRounding.CreateRounder(this.factory);
      }
    }
    this.attributesDecimals[attributeType] = decimals;
  }

  public void RemoveAttribute<T>()
  {
    this.RemoveAttribute(typeof(T));
  }

  /// <summary>
  /// Only attributes stored by type can be removed this way, which excludes generic attributes; an
  /// unknown type changes nothing.
  /// </summary>
  public void RemoveAttribute(Type targetType)
  {
    lock (this.attributeDictionaryAccessLock)
    {
      var attribute = this.TryGetAttribute(targetType);

      if (attributesByType.ContainsKey(targetType))
      {
        attributesByType.Remove(targetType);
      }

      if (attribute != null && attributesByName.ContainsKey(attribute.Name))
      {
        attributesByName.Remove(attribute.Name);
      }

      if (attribute is IAttributeCoreInternal attributeInternal)
      {
        // Marks the attribute dirty, which raises its Value change so attributes watching it
        // through WatchDependencyChanges recompute.
        attributeInternal.TriggerSetDirty();
      }

      if (attribute is IDisposable disposable)
      {
        disposable.Dispose();
      }
    }
  }

  protected void OnAttributeAdded(AttributeAddedEventArgs e)
  {
    AttributeAdded?.Invoke(this, e);
  }

  /// <summary>
  /// Returns this context cast to T, or throws InvalidOperationException when it does not implement
  /// T.
  /// </summary>
  public virtual T InterpretAs<T>() where T : class
  {
    if (this is T typedContext)
    {
      return typedContext;
    }

    throw new InvalidOperationException($"Context does not implement {typeof(T)}");
  }
}
