using System;

#pragma warning disable 1574
// ReSharper disable once CheckNamespace
namespace ObriLin.Core.Properties
{
  /// <summary>
  /// Indicates that the value of the marked element could be <c>null</c> sometimes,
  /// so the check for <c>null</c> is necessary before its usage.
  /// </summary>
  /// <example><code>
  /// [CanBeNull] public object Test() { return null; }
  /// public void UseTest() {
  ///   var p = Test();
  ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
  public sealed class CanBeNullAttribute : Attribute
  {
    /// <summary>
    /// These annotations are read by code-analysis tools; they carry no runtime behaviour.
    /// </summary>
    public CanBeNullAttribute()
    {
    }
  }

  /// <summary>
  /// Indicates that the value of the marked element could never be <c>null</c>
  /// </summary>
  /// <example><code>
  /// [NotNull] public object Foo() {
  ///   return null; // Warning: Possible 'null' assignment
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
  public sealed class NotNullAttribute : Attribute
  {
    /// <summary>
    /// Read only by static analysis; it does not stop null from being assigned at run time.
    /// </summary>
    public NotNullAttribute()
    {
    }
  }

  /// <summary>
  /// Describes dependency between method input and output.
  /// </summary>
  ///
  /// <syntax>
  /// <p>Function Definition Table syntax:</p>
  /// <table>
  /// <tr>
  /// <td>FDT      ::= FDTRow [;FDTRow]*</td>
  /// </tr>
  /// <tr>
  /// <td>FDTRow   ::= Input =&gt; Output | Output &lt;= Input</td>
  /// </tr>
  /// <tr>
  /// <td>Input    ::= ParameterName: Value [, Input]*</td>
  /// </tr>
  /// <tr>
  /// <td>Output   ::= [ParameterName: Value]* {halt|stop|void|nothing|Value}</td>
  /// </tr>
  /// <tr>
  /// <td>Value    ::= true | false | null | notnull | canbenull</td>
  /// </tr>
  /// </table>
  /// If method has single input parameter, it's name could be omitted. <br/>
  /// Using <c>halt</c> (or <c>void</c>/<c>nothing</c>, which is the same)
  /// for method output means that the methos doesn't return normally.<br/>
  /// <c>canbenull</c> annotation is only applicable for output parameters.<br/>
  /// You can use multiple <c>[ContractAnnotation]</c> for each FDT row, or use single attribute
  /// with rows separated by semicolon. There is no notion of order rows, all rows are checked
  /// for applicability and applied per each program state tracked by R# analysis.<br/>
  /// </syntax>
  ///
  /// <examples><list>
  /// <item><code>
  /// [ContractAnnotation("=> halt")]
  /// public void TerminationMethod()
  /// </code></item>
  ///
  /// <item><code>
  /// [ContractAnnotation("halt &lt;= condition: false")]
  /// public void Assert(bool condition, string text) // regular assertion method
  /// </code></item>
  ///
  /// <item><code>
  /// [ContractAnnotation("s:null => true")]
  /// public bool IsNullOrEmpty(string s) // string.IsNullOrEmpty()
  /// </code></item>
  ///
  /// <item><code>
  /// // A method that returns null if the parameter is null,
  /// // and not null if the parameter is not null
  /// [ContractAnnotation("null => null; notnull => notnull")]
  /// public object Transform(object data)
  /// </code></item>
  ///
  /// <item><code>
  /// [ContractAnnotation("s:null=>false; =>true,result:notnull; =>false, result:null")]
  /// public bool TryParse(string s, out Person result)
  /// </code></item>
  /// </list></examples>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
  public sealed class ContractAnnotationAttribute : Attribute
  {
    /// <summary>
    /// Equivalent to passing forceFullStates as false.
    /// </summary>
    public ContractAnnotationAttribute([NotNull] string contract)
        : this(contract, false)
    {
    }

    /// <summary>
    /// The contract string uses the row syntax described above; it is parsed by analysis tools, not
    /// by this code.
    /// </summary>
    public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
    {
      Contract = contract;
      ForceFullStates = forceFullStates;
    }

    public string Contract { get; private set; }

    /// <summary>
    /// When true, the analysis tool applies the contract to all program states rather than a
    /// reduced set.
    /// </summary>
    public bool ForceFullStates { get; private set; }
  }

  /// <summary>
  /// Indicates that marked element should be localized or not.
  /// </summary>
  /// <example><code>
  /// [LocalizationRequiredAttribute(true)]
  /// public class Foo {
  ///   private string str = "my string"; // Warning: Localizable string
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
  public sealed class LocalizationRequiredAttribute : Attribute
  {
    /// <summary>
    /// With no argument, the element is marked as requiring localization.
    /// </summary>
    public LocalizationRequiredAttribute()
        : this(true)
    {
    }

    /// <summary>
    /// Passing false marks the element as exempt from localization warnings.
    /// </summary>
    public LocalizationRequiredAttribute(bool required)
    {
      Required = required;
    }

    public bool Required { get; private set; }
  }

  /// <summary>
  /// Indicates that the value of the marked type (or its derivatives)
  /// cannot be compared using '==' or '!=' operators.
  /// There is only exception to compare with <c>null</c>, it is permitted.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
  public sealed class CannotApplyEqualityOperatorAttribute : Attribute
  {
    public CannotApplyEqualityOperatorAttribute()
    {
    }
  }

  /// <summary>
  /// When applied to a target attribute, specifies a requirement for any type marked
  /// with the target attribute to implement or inherit specific type or types.
  /// </summary>
  /// <example><code>
  /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
  /// public class ComponentAttribute : Attribute {}
  ///
  /// [Component] // ComponentAttribute requires implementing IComponent interface
  /// public class MyComponent : IComponent {}
  /// </code></example>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  [BaseTypeRequired(typeof(Attribute))]
  public sealed class BaseTypeRequiredAttribute : Attribute
  {
    /// <summary>
    /// The base type that any type marked with the annotated attribute must implement or inherit.
    /// </summary>
    public BaseTypeRequiredAttribute([NotNull] Type baseType)
    {
      this.BaseType = baseType;
    }

    /// <summary>
    /// Set once by the constructor; the private setter blocks later changes from outside.
    /// </summary>
    [NotNull]
    public Type BaseType { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked method builds string by format pattern and (optional) arguments.
  /// Parameter, which contains format string, should be given in constructor.
  /// The format string should be in <see cref="string.Format(IFormatProvider,string,object[])"/>-like form
  /// </summary>
  /// <example><code>
  /// [StringFormatMethod("message")]
  /// public void ShowError(string message, params object[] args) { /* do something */ }
  ///
  /// public void Foo() {
  ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class StringFormatMethodAttribute : Attribute
  {
    /// <param name="formatParameterName">
    /// Specifies which parameter of an annotated method should be treated as format-string
    /// </param>
    public StringFormatMethodAttribute(string formatParameterName)
    {
      // Must match the name of a parameter of the annotated method; it is not checked here.
      FormatParameterName = formatParameterName;
    }

    public string FormatParameterName { get; private set; }
  }

  /// <summary>
  /// Indicates that the function argument should be string literal and match one of the parameters
  /// of the caller function. For example, ReSharper annotates the parameter of <see cref="System.ArgumentNullException.ParamName"/>.
  /// </summary>
  /// <example><code>
  /// public void Foo(string param) {
  ///   if (param == null)
  ///     throw new ArgumentNullException("par"); // Warning: Cannot resolve symbol
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class InvokerParameterNameAttribute : Attribute
  {
    public InvokerParameterNameAttribute()
    {
    }
  }

  /// <summary>
  /// Indicates that the marked method raises a change notification for a property,
  /// optionally naming the parameter that carries the property name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
  {
    /// <summary>
    /// With no parameter name, analysis tools treat the method as taking the property name
    /// implicitly.
    /// </summary>
    public NotifyPropertyChangedInvocatorAttribute()
    {
    }

    /// <summary>
    /// Names the parameter that receives the property name.
    /// </summary>
    public NotifyPropertyChangedInvocatorAttribute(string parameterName)
    {
      ParameterName = parameterName;
    }

    public string ParameterName { get; private set; }
  }
}
