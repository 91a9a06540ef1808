/*
 * Keeps a process-wide registry that maps each Ramphastos attribute type to other attribute types
 * that count as that attribute, and answers attribute queries on members through it. Register
 * stores a pairing. HasAttributeOrAlias checks both the Ramphastos attribute and every attribute
 * registered for it. GetAttributeList returns instances of the registered attributes only. The
 * registry is static, so a registration affects every later lookup in the process until
 * ClearRegistration empties it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using ObriLin.Core.Reflection;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Helps to create aliases for attributes.  Use <see cref="Register{T1, T2}"/>to create aliases for attributes.
	/// </summary>
	public class AttributeAlias
	{
		/// <summary>
		/// All registered attribute aliases.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, List<Type>> AttributeAliases = new ConcurrentDictionary<Type, List<Type>>();

		/// <summary>
		/// Remove all registered aliases.
		/// </summary>
		public static void ClearRegistration()
		{
			// After clearing, HasAttributeOrAlias finds only the Ramphastos attribute itself, and
			// GetAttributeList returns an empty list.
			AttributeAliases.Clear();
		}

		/// <summary>
		/// Registers an attribute alias. Use this to overload existing attributes.
		/// </summary>
		/// <typeparam name="T1">The existing attribute which needs to be overwritten.</typeparam>
		/// <typeparam name="T2">The existing Ramphastos specific attribute which should be seussed instead. You can only overwrite ramphastos attributes.</typeparam>
		public static void Register<T1, T2>() where T1: Attribute where T2: Attribute, IRamphastosAttribute
		{
			Type attrBase = typeof(T1);
			Type attrAlias = typeof(T2);

			// The check runs on T1, the attribute being mapped, and rejects it when it is itself a
			// Ramphastos attribute, so one Ramphastos attribute can never stand in for another.
			EnsureNotBothRamphastosAttributes(attrBase);

			// The key is the Ramphastos attribute T2, and the list holds the attributes that count
			// as it. Registering the same pair twice adds a second entry, and GetAttributeList
			// then returns that attribute twice.
			if (!AttributeAliases.ContainsKey(attrAlias))
			{
				AttributeAliases[attrAlias] = new List<Type>(1);
			}

			AttributeAliases[attrAlias].Add(attrBase);
		}

		/// <summary>
		/// Returns true if Ramphastos attribute <typeparamref name="T"/> or an attribute which was registered as alias for this Ramphastos Attribute.
		/// </summary>
		/// <typeparam name="T">Ramphastos attribute.</typeparam>
		/// <param name="obj">Any object which contains the given property.</param>
		/// <param name="propertyName">The name of the property which is checked.</param>
		/// <returns></returns>
		public static bool HasAttributeOrAlias<T>(Object obj, string propertyName) where T: IRamphastosAttribute
		{
			// The property is looked up on the object's runtime type, not on any declared type.
			return HasAttributeOrAlias<T>(PropertyInfoCache.GetPropertyInfo(obj.GetType(), propertyName, true));
		}

		/// <summary>
		/// Returns true if attribute <typeparamref name="T"/> is defined on the given property.
		/// </summary>
		/// <typeparam name="T">The attribute.</typeparam>
		/// <param name="obj">Any object which contains the given property.</param>
		/// <param name="propertyName">The name of the property which is checked.</param>
		/// <returns></returns>
		public static bool HasAttribute<T>(Object obj, string propertyName) where T : Attribute
		{
			return HasAttribute<T>(MemberInfoCache.GetMemberInfo(obj.GetType(), propertyName, true));
		}

		/// <summary>
		/// Returns true if attribute <typeparamref name="T"/> is defined on the given member.
		/// </summary>
		/// <typeparam name="T">The attribute.</typeparam>
		/// <param name="memberInfo">The member which is checked.</param>
		/// <returns></returns>
		public static bool HasAttribute<T>(MemberInfo memberInfo) where T: Attribute
		{
			Type AttrBase = typeof(T);
			return Attribute.IsDefined(memberInfo, AttrBase);
		}

		/// <summary>
		/// Returns true if Ramphastos attribute <typeparamref name="T"/> or an attribute which was registered as alias for this Ramphastos Attribute.
		/// </summary>
		/// <typeparam name="T">Ramphastos attribute.</typeparam>
		/// <param name="memberInfo">The member which is checked.</param>
		/// <returns></returns>
		public static bool HasAttributeOrAlias<T>(MemberInfo memberInfo) where T: IRamphastosAttribute
		{
			Type AttrBase = typeof(T);
			// Registered aliases are tried first, and the Ramphastos attribute itself is checked
			// only when none of them is present. For example, after Register<MyIgnore,
			// RamphastosNoSerializeAttribute>(), a property carrying only [MyIgnore] makes
			// HasAttributeOrAlias<RamphastosNoSerializeAttribute> return true.
			if (AttributeAliases.ContainsKey(AttrBase))
			{
				foreach (Type attrAliasType in AttributeAliases[AttrBase])
				{
					if (Attribute.IsDefined(memberInfo, attrAliasType))
					{
						return true;
					}
				}
			}
			return Attribute.IsDefined(memberInfo, AttrBase);
		}

		/// <summary>
		/// Returns all attributes on the member which were registered as alias for Ramphastos attribute <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">Ramphastos attribute.</typeparam>
		/// <param name="memberInfo">The member which is checked.</param>
		/// <returns></returns>
		public static List<Attribute> GetAttributeList<T>(MemberInfo memberInfo) where T : IRamphastosAttribute
		{
			// Unlike HasAttributeOrAlias, this never adds the Ramphastos attribute T itself. With
			// no registrations for T, the result is an empty list, never null.
			List<Attribute> ramphastosAttrs = new List<Attribute>();
			Type AttrBase = typeof(T);
			if (AttributeAliases.ContainsKey(AttrBase))
			{
				foreach (Type attrAliasType in AttributeAliases[AttrBase])
				{
					if (Attribute.IsDefined(memberInfo, attrAliasType))
					{
						// This adds one instance per registered alias type that is present on the
						// member.
						ramphastosAttrs.Add(Attribute.GetCustomAttribute(memberInfo, attrAliasType));
					}
				}
			}
			return ramphastosAttrs;
		}

		/// <summary>
		/// Throws ApplicationException when the given type implements IRamphastosAttribute.
		/// </summary>
		private static void EnsureNotBothRamphastosAttributes(Type aliasAttribute)
		{
			if (typeof(IRamphastosAttribute).IsAssignableFrom(aliasAttribute))
			{

				throw new ApplicationException(
					"RegisterAlias<T1,T2>() does not allow to create " +
					"an alias for ramphastos attributes (given by the interface IRamphastosAttribute)."
				);
			}
		}
	}
}
