using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Attributes;

/// <summary>
/// Attribute whose value is computed lazily. Dependencies are wired on the first read, and the
/// value is recomputed only while it is dirty.
/// </summary>
public abstract class AttributeCore<T> : NotifyingObject, IAttributeCoreTyped<T>, IAttributeCoreInternal
{
    protected T AttributeValue;
    protected bool DependenciesRegistered;

    private AttributeContext context;
    /// <summary>
    /// Each instance holds its own rounder, created through CreateRounder.
    /// </summary>
    private IRound<T> rounder;

    /// <summary>
    /// Starts dirty so that the first read calculates the value.
    /// </summary>
    private bool isDirty = true;

    protected abstract void InitDependencies();

    protected abstract T CalculateValue();

    protected bool IsDirty => this.isDirty;

    public virtual T Value
    {
        get
        {
            //ensure dependencies are initialized (when attribute container created, dependency hookup not possible because not all attributes have been added at that point)
            if (!this.DependenciesRegistered)
            {
                this.InitDependencies();
                this.DependenciesRegistered = true;
            }

            //update attribute value
            if (this.isDirty)
            {
                // isDirty is cleared only after CalculateValue returns, so a calculation that
                // throws is retried on the next read.
                AttributeValue = this.CalculateValue();
                this.isDirty = false;
            }

            return AttributeValue;
        }
    }

    /// <summary>
    /// Denotes the type of the value wrapped by this attribute. We need to have this as a
    /// property in order for it to be potentially transmitted by the framework. Thus, the
    /// function syntax Value.GetType() cannot be used since it does not work for structs such
    /// as Number or DateTime. 
    /// Although we could overwrite the method GetType, we decided to declare this property, 
    /// since it explicitly communicates the intention of the programmer. Nevertheless, this
    /// is an implementation detail which may be subject to change in the future. 
    /// 
    /// </summary>
    /// <value>The type of the value wrapped by this attribute.</value>
    public Type ValueType => typeof(T);

    private bool valueAvailable = true;

    public bool ValueAvailable
    {
        get => valueAvailable;

        protected set
        {
            if (valueAvailable == value)
            {
                return;
            }
            valueAvailable = value;

            // Marks the attribute dirty so that dependants see the change in availability.
            SetDirty();
        }
    }

    public virtual string Name => this.GetType().Name;

    protected AttributeContext Context => context ?? throw new InvalidOperationException("Context has not been set yet! Instance was null!");

    void IAttributeCoreInternal.SetContext(AttributeContext attributeContext)
    {
        if (context != null)
        {
            throw new InvalidOperationException(@"context was not null when trying to add the attribute to a context! The attribute has already been added to another context which is not allowed!");
        }

        context = attributeContext;
    }

    protected void WatchDependencyChanges(IAttributeCore attributeDependency)
    {
        attributeDependency.PropertyChanged += (sender, args) =>
        {
            // Only changes to Value count. Changes to other properties of the dependency are
            // ignored.
            if (args.PropertyName != nameof(Value))
            {
                return;
            }

            if (sender is IAttributeCoreInternal internalAttribute)
            {
                // Availability is copied from the dependency directly, bypassing the
                // ValueAvailable setter so that SetDirty is not called twice.
                this.valueAvailable = internalAttribute.ValueAvailable;
            }

            this.SetDirty();
        };
    }

    protected void WatchPropertyChanges(INotifyPropertyChanged notifyPropertyChanged, Action<object, PropertyChangedEventArgs> action)
    {
        if (notifyPropertyChanged != null)
        {
            notifyPropertyChanged.PropertyChanged += (sender, args) =>
            {
                action(sender, args);
            };
        }
    }

    protected void WatchPropertyChanges(INotifyPropertyChanged notifyPropertyChanged, string propertyName)
    {
        if (notifyPropertyChanged != null)
        {
            notifyPropertyChanged.PropertyChanged += (_, args) =>
            {
                if (args.PropertyName == propertyName)
                {
                    this.SetDirty();
                }
            };
        }
    }

    void IAttributeCoreInternal.TriggerInitDependencies() => this.InitDependencies();

    void IAttributeCoreInternal.TriggerSetDirty() => this.SetDirty();

    public IRound Rounder => rounder;

    void IAttributeCoreInternal.CreateRounder(IObjectFactory factory)
    {
        rounder = factory.Create<IRound<T>>();
    }

    /// <summary>
    /// AttributeContexts should set this property whenever the corresponding attribute is being added to an archive. This way, the unfortunate information about
    /// the decimal rounding can be included, and restored later.
    /// </summary>
    public int Decimals
    {
        // Needs the context to be set first, otherwise Context throws.
        set => Context.SetNumberOfDecimals(GetType(), value, this);
    }

    public object ValueAsObject
    {
        get
        {
            if (ValueAvailable)
            {
                try
                {
                    // Only an attribute whose own rounder was created is rounded. If its precision
                    // was not recorded, GetNumberOfDecimals throws. The catch below then marks the
                    // value unavailable.
                    if (rounder is not null)
                    {
                        var decimals = Context.GetNumberOfDecimals(GetType());
                        return rounder.Round(Value, decimals);
                    }

                    return Value;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    // Marks the value unavailable and dirty, so later reads return the placeholder
                    // until something makes it available again.
                    this.valueAvailable = false;
                    this.SetDirty();
                }
            }

            return ValueNotAvailableString;
        }
    }

    public static string ValueNotAvailableString => LiteralsResx.ValueNotAvailable;

    #region internalMethods

    protected void SetDirty()
    {
        // The change is raised only on the transition from clean to dirty, which stops repeated
        // notifications from cascading through chains of dependants.
        if (this.isDirty)
        {
            return;
        }
        this.isDirty = true;
        OnPropertyChanged(nameof(Value));
    }

    protected override bool SetValue<T2>(ref T2 field, T2 value, string propertyName = null)
    {
        if (base.SetValue(ref field, value, propertyName))
        {
            SetDirty();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Other contexts get the name prefixed with the context name, for example
    /// "SomeContext.SomeAttribute". The owning context gets the bare name.
    /// </summary>
    string IAttributeCoreInternal.GetRelativeName(AttributeContext callingContext)
    {
        return callingContext != Context
          ? $"{Context.Name}.{Name}"
          : Name;
    }


    /// <summary>
    /// Throws an exception if the context is not of the requested type. <para/>
    /// </summary>
    public TTypedContext GetTypedContextWithCheck<TTypedContext>()
        where TTypedContext : class
    {
        return GetTypedContextWithCheck<TTypedContext>(Context);
    }

    /// <summary>
    /// Throws an exception if the context is not of the requested type. <para/>
    /// </summary>
    public TTypedContext GetTypedContextWithCheck<TTypedContext>(IAttributeContext attributeContext)
        where TTypedContext : class
    {
        Check.ArgumentNullCheck(attributeContext, nameof(attributeContext), nameof(GetTypedContextWithCheck));
        if (attributeContext is not TTypedContext typedContext)
        {
            throw new InvalidOperationException($"Context '{attributeContext.GetType()}' does not implement '{typeof(TTypedContext)}'. This attribute can only be used in a context that implements this interface.");
        }

        return typedContext;
    }

    #endregion
}
