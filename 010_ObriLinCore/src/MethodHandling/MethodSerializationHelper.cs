/*
 * Wraps a delegate so it can travel as JSON: the declaring assembly name, the type name, the
 * method name and the target object. After deserialization only these values exist, so the method
 * is found and invoked by reflection. An instance built from a live delegate instead calls that
 * delegate directly. Both Execute overloads choose the path by whether the private delegate field
 * is set.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace ObriLin.Core.MethodHandling;

public class MethodSerializationHelper
{
    public string Name { get; set; }

    public string DeclaringAssemblyName { get; set; }
    public string DeclaringTypeName { get; set; }

    public object DelegateTarget { get; set; }

    /// <summary>
    /// Newtonsoft does not serialize private fields by default, so on a deserialized instance this
    /// is null and the reflection path is taken.
    /// </summary>
    private System.Delegate? method;

    public MethodSerializationHelper(System.Delegate method)
    {
        System.Reflection.MethodInfo methodInfo = method.Method;

        // A method without a declaring type leaves both names unset, and the reflection path then
        // has nothing to load.
        if (methodInfo.DeclaringType != null)
        {
            DeclaringTypeName = methodInfo.DeclaringType.FullName;
            DeclaringAssemblyName = methodInfo.DeclaringType.Assembly.FullName;
        }

        Name = methodInfo.Name;

        this.method = method;
        DelegateTarget = method.Target;
    }

    [JsonConstructor]
    public MethodSerializationHelper() { }

    /// <summary>
    /// Returns the invocation result cast to T; the cast throws when the result has another type.
    /// </summary>
    public T? Execute<T>(params object[] parameters)
    {
        if (method != null)
        {
            return InvokeMethodDirectly<T>(parameters);
        }
        else
        {
            return InvokeMethodWithReflection<T>(parameters);
        }
    }

    public void Execute(params object[] parameters)
    {
        if (method != null)
        {
            InvokeMethodDirectly<object>(parameters);
        }
        else
        {
            InvokeMethodWithReflection<object>(parameters);
        }
    }

    /// <summary>
    /// DynamicInvoke spreads the array over the delegate's parameters; an exception thrown by the
    /// target arrives wrapped in a TargetInvocationException.
    /// </summary>
    private T? InvokeMethodDirectly<T>(params object[] parameters) => (T?)method!.DynamicInvoke(parameters);

    private T? InvokeMethodWithReflection<T>(params object[] parameters)
    {
        var assembly = Assembly.Load(DeclaringAssemblyName);
        var type = assembly.GetType(DeclaringTypeName);
        // The lookup is by name and the given arguments and includes non-public and static members,
        // so the default binder chooses among overloads of the same name.
        var result = type.InvokeMember(Name, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, DelegateTarget, parameters);

        // A null result yields default for reference or nullable T.
        return (T?)result;
    }
}
