/*
 * Declares marker attributes that hold no state or logic, so code or tools can only detect that
 * one is present on the targets its AttributeUsage allows. The assembly-level format attributes
 * take a string and store nothing, and AllowMultiple lets one assembly carry several of each.
 */
using System;

namespace ObriLin.Core.Properties
{
    // ReSharper disable UnusedVariable
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute { }


    /// <summary>
    /// Only parameters can carry this marker; applying it elsewhere is a compile-time error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute {
      /// <summary>
      /// The format argument is thrown away, so an instance from GetCustomAttributes cannot give it
      /// back; only CustomAttributeData.ConstructorArguments still shows the string written at the
      /// usage site.
      /// </summary>
      public AspMvcAreaMasterLocationFormatAttribute(string format) {}
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute {
      public AspMvcAreaPartialViewLocationFormatAttribute(string format) {}
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute {
      public AspMvcAreaViewLocationFormatAttribute(string format) {}
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute {
      public AspMvcMasterLocationFormatAttribute(string format) {}
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute {
      public AspMvcPartialViewLocationFormatAttribute(string format) {}
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute {
      public AspMvcViewLocationFormatAttribute(string format) {}
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute { }

    /// <summary>
    /// The AttributeUsage declared here governs where this subclass may be placed, whatever its
    /// base class declares.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

    /// <summary>
    /// Allowed on a class as a whole or on single methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AspMvcSuppressViewErrorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute { }


    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute { }


    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute { }


    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute { }

    /// <summary>
    /// Inherited = true is also the default, so a mark on a virtual method is found on its
    /// overrides when the lookup asks for inherited attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute { }
    // ReSharper restore UnusedVariable
}
