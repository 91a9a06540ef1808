/*
 * Two bitwise-combinable flag enums, one for kinds of implicit use and one for its targets.
 */
using System;

namespace Selratia.ExternalQC.Annotations;

[Flags]
public enum ImplicitUseKindFlags
{
	/// <summary>
	/// Default is Access, Assign and InstantiatedWithFixedConstructorSignature combined (1|2|4 =
	/// 7), leaving out 8.
	/// </summary>
	Default = 7,
	Access = 1,
	Assign = 2,
	InstantiatedWithFixedConstructorSignature = 4,
	InstantiatedNoFixedConstructorSignature = 8
}

[Flags]
public enum ImplicitUseTargetFlags
{
	Default = 1,
	Itself = 1,
	Members = 2,
	/// <summary>
	/// WithMembers is Itself|Members (1|2 = 3).
	/// </summary>
	WithMembers = 3
}
