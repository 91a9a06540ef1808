using System;

namespace Selratia.Framework.Obfuscation
{
    /// <summary>
    /// Marker attribute with no members; it carries meaning only through its presence.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotObfuscate : Attribute
    {
    }

    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotObfuscateTypeFieldsMethods : Attribute
    {
    }

    /// <summary>
    /// Marker attribute with no members.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DoNotObfuscatePublicProperties : Attribute
    {
    }
}
