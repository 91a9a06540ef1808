using System;

namespace Selratia.Framework.Properties
{
    /// <summary>
    /// Indicates that marked element should be localized or not.
    /// </summary>
    /// <example><code>
    /// [LocalizationRequiredAttribute(true)]
    /// public class Foo {
    ///   private string str = "my string"; // Warning: Localizable string
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// With no argument, marks the element as needing localization.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        [UsedImplicitly]
        public bool Required { get; }

        /// <summary>
        /// Equal when Required matches. GetHashCode keeps the base implementation.
        /// </summary>
        public override bool Equals(object obj)
        {
            var attribute = obj as LocalizationRequiredAttribute;
            return attribute != null && attribute.Required == Required;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Indicates that the marked method builds string by format pattern and (optional) arguments.
    /// Parameter, which contains format string, should be given in constructor. The format string
    /// should be in <see cref="string.Format(IFormatProvider,string,object[])"/> -like form.
    /// </summary>
    /// <example><code>
    /// [StringFormatMethod("message")]
    /// public void ShowError(string message, params object[] args) { /* do something */ }
    /// public void Foo() {
    ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Specifies which parameter of an annotated method should be treated as format-string
        /// </summary>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        [UsedImplicitly]
        public string FormatParameterName { get; }
    }

    /// <summary>
    /// Indicates that the argument of the marked parameter should be a string literal
    /// naming one of the parameters of the calling method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
        public InvokerParameterNameAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that the function is used to notify a control that a component was modified.
    /// It can accept the name of a property or expression that returns a changed value.
    /// </summary>
    /// <example><code>
    /// [NotifyPropertyChangedInvoker]
    /// protected virtual void OnChanged(string propertyName) { ... }
    ///
    /// public string Property
    /// {
    ///   get { return _property }
    ///   set {
    ///     if (value != _property)
    ///     SetValueAndNotify(value, ref _property, () => Property);
    ///   }
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvokerAttribute : Attribute
    {
        public NotifyPropertyChangedInvokerAttribute()
        {
        }

        public NotifyPropertyChangedInvokerAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        [UsedImplicitly]
        public string ParameterName { get; }
    }

    /// <summary>
    /// Indicates, that the marked symbol's value can be <c>null</c>.
    /// </summary>
    /// <example><code>
    /// [CanBeNull]
    /// public virtual string Name { get; set; }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates, that the marked symbol's value can never be <c>null</c>.
    /// </summary>
    /// <example><code>
    /// [NotNull]
    /// public virtual string Name { get; set; }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    /// Describes dependency between method input and output.
    /// </summary>
    /// <remarks>
    /// <para>Function Definition Table syntax:</para>
    /// <list type="table">
    /// <item>
    /// <term>FDT</term>
    /// <description><para>FDT is a comma-separated list of FDT rows.</para></description>
    /// </item>
    /// <item>
    /// <term>FDT Row</term>
    /// <description>
    /// <para>FDT Row is a pipe-separated list of rows, where one row is input state and others are possible output states.</para>
    /// </description>
    /// </item>
    /// <item>
    /// <term>Input State</term>
    /// <description>
    /// <para>Input State is a semicolon-separated list for method parameter states with the same parameter order as in the method declaration. Individual parameter state is either an aforementioned state, or <c>*</c> (any state), or <c>?</c> (unknown state).</para> 
    /// <para>Method important states:</para>
    /// <list type="bullet">
    /// <item><c>notnull</c> - not null</item>
    /// <item><c>null</c> - null</item>
    /// <item><c>arg</c> - one-to-one method argument to method result propagation</item>
    /// <item><c>void</c> - no method result</item>
    /// </list> 
    /// <para>Wildcard states:</para>
    /// <list type="bullet">
    /// <item><c>*</c> - any state</item>
    /// <item><c>?</c> - an unknown state</item>
    /// </list> 
    /// </description>
    /// </item>
    /// <item>
    /// <term>Output State</term>
    /// <description>
    /// <para>Output State is either an aforementioned state or <c>void</c>.</para>
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    /// <example><code>
    /// [ContractAnnotation("=> null")]
    /// public void TerminationMethod()
    /// 
    /// [ContractAnnotation("null <= param:null")] // reverse condition syntax
    /// public string GetName(string surname)
    /// 
    /// [ContractAnnotation("s:null => true")]
    /// public bool IsNullOrEmpty(string s)
    /// 
    /// // A method that returns null if the parameter is null,
    /// // and not null if the parameter is not null
    /// [ContractAnnotation("null => null; notnull => notnull")]
    /// public object Transform(object data)
    /// 
    /// [ContractAnnotation("s:null=>false; =>true,result:notnull; =>false, result:null")]
    /// public bool TryParse(string s, out Person result)
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        /// <summary>
        /// Fdt is the function definition table text in the syntax described above; states are not
        /// forced to be full.
        /// </summary>
        public ContractAnnotationAttribute([NotNull] string fdt) : this(fdt, false)
        {
        }

        /// <summary>
        /// forceFullStates is stored as given and read back through ForceFullStates.
        /// </summary>
        public ContractAnnotationAttribute(
            [NotNull] string fdt, bool forceFullStates)
        {
            Fdt = fdt;
            ForceFullStates = forceFullStates;
        }

        public string Fdt { get; }

        public bool ForceFullStates { get; }
    }

    /// <summary>
    /// When applied to an attribute, requires every type marked with that attribute
    /// to derive from or implement the given type or types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// Holds one type; AllowMultiple lets several attributes list several required types.
        /// </summary>
        public BaseTypeRequiredAttribute(Type baseType)
        {
            BaseTypes = new[] { baseType };
        }

        public Type[] BaseTypes { get; }
    }

    /// <summary>
    /// Indicates that the marked symbol is used implicitly
    /// (e.g. via reflection, in external library), so this symbol
    /// will not be marked as unused (as well as by other usage inspections)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        /// <summary>
        /// Defaults both the use kind and the target flags to Default.
        /// </summary>
        [UsedImplicitly]
        public UsedImplicitlyAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags) : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        [UsedImplicitly]
        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags) : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; }
    }

    /// <summary>
    /// Can be applied to attributes, type parameters, and parameters of a type assignable from <see cref="Type"/> .
    /// When applied to an attribute, the decorated attribute behaves the same as <see cref="UsedImplicitlyAttribute"/>.
    /// When applied to a type parameter or to a parameter of type <see cref="Type"/>,
    /// indicates that the corresponding type is used implicitly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MeansImplicitUseAttribute : Attribute
    {
        /// <summary>
        /// Same constructor set as UsedImplicitlyAttribute, so either attribute takes the same
        /// flags.
        /// </summary>
        [UsedImplicitly]
        public MeansImplicitUseAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        [UsedImplicitly]
        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        [UsedImplicitly]
        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags) : this(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        [UsedImplicitly]
        public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags) : this(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; }

        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; }
    }

    /// <summary>
    /// Marks public API that is meant to be used from outside this library,
    /// so it is treated as used even where nothing in this code calls it.
    /// </summary>
    [MeansImplicitUse]
    public sealed class PublicApiAttribute : Attribute
    {
        /// <summary>
        /// Marks a member as used even when nothing in the library calls it.
        /// </summary>
        public PublicApiAttribute()
        {
        }

        /// <summary>
        /// Specifies a reason why the code is a public API.
        /// </summary>
        /// <param name="comment">The reason why the code is a public API.</param>
        public PublicApiAttribute(string comment)
        {
        }
    }

    /// <summary>
    /// Indicates that the marked parameter is consumed within the call
    /// and is not kept for later use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
        public InstantHandleAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that a method does not make any observable state changes.
    /// The same as <c>System.Diagnostics.Contracts.PureAttribute</c>
    /// </summary>
    /// <example><code>
    /// [Pure] private int Multiply(int x, int y) { return x * y; }
    /// public void Foo() {
    ///   const int a = 2, b = 2;
    ///   Multiply(a, b); // Waring: Return value of pure method is not used
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a string parameter as a path; an optional base path is kept in BasePath.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute()
        {
        }

        [UsedImplicitly]
        public PathReferenceAttribute([PathReference] string basePath)
        {
            BasePath = basePath;
        }

        [UsedImplicitly]
        public string BasePath { get; }
    }
}
