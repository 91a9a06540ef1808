using System;

namespace ObriLin.Core.Properties
{
    /// <summary>
    /// Members are distinct powers of two, so they can be combined with bitwise OR.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, so it
        /// equals 1 | 2 | 4 = 7. InstantiatedNoFixedConstructorSignature (8) is not included.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>Only entity marked with attribute considered used.</summary>
        Access = 1,        // 0x0001
        /// <summary>Indicates implicit assignment to a member.</summary>
        Assign = 2,        // 0x0002
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,          // 0x0004
        /// <summary>Indicates implicit instantiation of a type.</summary>
        InstantiatedNoFixedConstructorSignature = 8,          // 0x0008
    }

    /// <summary>
    /// WithMembers is Itself | Members = 3. Test for Members with a bitwise AND rather than
    /// equality.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default is the same value as Itself (1), so it excludes Members. C# allows the member to
        /// refer to Itself before Itself is declared.
        /// </summary>
        Default = Itself,
        Itself = 1,
        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,
        /// <summary>Entity marked with attribute and all its members considered used.</summary>
        WithMembers = Itself | Members,          // 0x00000003
    }
}
