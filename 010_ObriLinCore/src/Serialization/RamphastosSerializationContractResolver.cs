/*
 * Builds Json.NET contracts for Ramphastos types in one of two modes, client or session, fixed by
 * the predicate given at construction. Every property made by the base resolver passes through
 * ApplyAttribute and ApplySettings, which turn Ramphastos attributes into ShouldSerialize
 * predicates, ignore flags and converters. CreateProperties then wraps those predicates with the
 * sync-reduced filter and appends command methods as extra properties. ResolveContract keeps
 * finished contracts in static caches shared by all instances.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ObriLin.Core.Reflection;
using ObriLin.Core.Notification;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObriLin.Core.Commands;

namespace ObriLin.Core.Serialization
{
	/// <summary>
	/// Controls serialization settings for Ramphastos.
	/// </summary>
	public class RamphastosSerializationContractResolver : DefaultContractResolver
	{
		/// <summary>
		/// Tuple equality compares the array by reference, so an entry is reused only when the same
		/// SyncReducedAttribute array instance comes back for that type.
		/// </summary>
		private static readonly ConcurrentDictionary<Tuple<Type, SyncReducedAttribute[]>, JsonContract> ContractClientCache = new ConcurrentDictionary<Tuple<Type, SyncReducedAttribute[]>, JsonContract>();
		private static readonly ConcurrentDictionary<Tuple<Type, SyncReducedAttribute[]>, JsonContract> ContractSessionCache = new ConcurrentDictionary<Tuple<Type, SyncReducedAttribute[]>, JsonContract>();
		private static readonly Predicate<object> TruePredicate = o => true;
		private static readonly Predicate<object> FalsePredicate = o => false;

		/// <summary>
		/// This is set only for view-model types. For any other type, the value left by the last
		/// view-model resolved stays in place and becomes part of that type's cache key.
		/// </summary>
		private SyncReducedAttribute[] SyncReducedAttributes { get; set; }
		private readonly Predicate<object> predicateSessionSerialization;
		public bool DisablePropertyNameChangeCheck;

		private RamphastosSerializationContractResolver(Predicate<object> predicateSessionSerialization)
		{
			this.predicateSessionSerialization = predicateSessionSerialization;
		}

		public RamphastosSerializationContractResolver(ISessionSerializerInfo sessionSerializerInfo) : this(obj => sessionSerializerInfo.DoingSessionSerialization)
		{

		}

		public RamphastosSerializationContractResolver(bool doingSessionSerialization) : this(obj => doingSessionSerialization)
		{

		}

		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			// The base resolver calls CreateProperty for each member here, so every predicate set
			// in ApplyAttribute is already in place when it is wrapped below.
			IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);

			foreach (JsonProperty jsonProperty in properties)
			{
				jsonProperty.ShouldSerialize = CreatePropertyShouldSerialize(type, jsonProperty);
			}

			// Command methods are added after the wrapping loop, so they keep the always-true
			// predicate and are never filtered by sync-reduced rules.
			foreach (var member in MethodInfoCache.GetCommandApiV2Methods(type))
			{
				properties.Add(CreateProperty(member, memberSerialization));
			}

			return properties;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);
			ApplyAttribute(jsonProperty, member);
			ApplySettings(jsonProperty, member);
			return jsonProperty;
		}

		private void ApplyAttribute(JsonProperty jsonProperty, MemberInfo memberInfo)
		{
			// The early return also skips the name check below, because a command's property name
			// is built from the method and parameter type names.
			if (AttributeAlias.HasAttributeOrAlias<RamphastosCommandAttribute>(memberInfo))
			{
				jsonProperty.Converter = commandV2Converter;
				jsonProperty.ShouldSerialize = o => true;
				MethodInfo methodInfo = memberInfo as MethodInfo;
				jsonProperty.ValueProvider = new RamphastosCommandMethodV2ValueProvider(methodInfo);
				jsonProperty.Ignored = false;
				jsonProperty.Writable = true;
				jsonProperty.Readable = true;
				jsonProperty.PropertyName = RamphastosCommandMethodV2ValueProvider.GetPropertyName(methodInfo);
				return;
			}

			// In session mode, client-only members get the false predicate and session-only
			// members the true one; client mode reverses this. With both attributes, the
			// session-only rule runs last and wins.
			if (AttributeAlias.HasAttributeOrAlias<RamphastosSerializeClientOnlyAttribute>(memberInfo))
			{
				jsonProperty.ShouldSerialize = predicateSessionSerialization(null) ? FalsePredicate : TruePredicate;
			}

			if (AttributeAlias.HasAttributeOrAlias<RamphastosSerializeSessionOnlyAttribute>(memberInfo))
			{
				jsonProperty.ShouldSerialize = predicateSessionSerialization(null) ? TruePredicate : FalsePredicate;
			}

			if (AttributeAlias.HasAttributeOrAlias<RamphastosNoSerializeAttribute>(memberInfo))
			{
				jsonProperty.Ignored = true;
			}

			// base.CreateProperty has already applied any [JsonProperty] name, so a renamed member
			// differs here and throws unless DisablePropertyNameChangeCheck was set before the
			// contract was first cached.
			if (!DisablePropertyNameChangeCheck && (jsonProperty.PropertyName != memberInfo.Name))
			{
				String declaringTypeName = "unknown";
				if (memberInfo.DeclaringType != null) declaringTypeName = memberInfo.DeclaringType.FullName;

				throw new InvalidOperationException("Custom json property names in Json are not allowed! " +
				                                    "Do not use something like [JsonProperty(\"myOtherName\")] " +
				                                    "to change names of properties that should be available on JavaScript side! " +
				                                    "The invalid operation was detected on an instance of class " + declaringTypeName + " on the property " +
				                                    memberInfo.Name + ".");
			}

			SyncOnlyAttribute syncOnlyAttribute = memberInfo.GetCustomAttribute<SyncOnlyAttribute>();
			if (syncOnlyAttribute != null)
			{
				jsonProperty.Converter = new RamphastosSyncOnlyJsonConverter(syncOnlyAttribute, predicateSessionSerialization(null) ? FalsePredicate : TruePredicate);
			}

			// IsSubclassOf excludes RamphastosViewModel itself, and this converter replaces a
			// SyncOnly converter set just above.
			if (jsonProperty.PropertyType.IsSubclassOf(typeof(RamphastosViewModel)))
			{
				jsonProperty.Converter = new RamphastosJsonViewModelConverter(predicateSessionSerialization(null) ? FalsePredicate : TruePredicate);
			}
		}

		/// <summary>
		/// Returns null, meaning always serialize, when no predicate exists and no sync-reduced
		/// attributes are active. Otherwise the sync-reduced result is computed once per contract
		/// and forced to true in session mode. For example, a client-only property in client mode
		/// whose name is missing from the reduced list yields true &amp; false and is skipped.
		/// </summary>
		private Predicate<object> CreatePropertyShouldSerialize(Type baseType, JsonProperty jsonProperty)
		{
			Predicate<object> oldPredicate = jsonProperty.ShouldSerialize;
			if (oldPredicate == null)
			{
				if (SyncReducedAttributes == null || SyncReducedAttributes.Length == 0)
				{
					return null;
				}
			}

			SyncReducedAttribute[] syncReducedAttributes = SyncReducedAttributes;
			bool syncReducedRequirements = FullFillReducedRequirements(baseType, syncReducedAttributes, jsonProperty.DeclaringType, jsonProperty.PropertyName);
			syncReducedRequirements |= predicateSessionSerialization(null);
			if (oldPredicate == null)
			{
				return obj => syncReducedRequirements;
			}
			else
			{
				return obj => oldPredicate(obj) & syncReducedRequirements;
			}
		}

		/// <summary>
		/// A null array, or no attribute whose ObjectType matches the declaring or resolved type,
		/// means no restriction; otherwise the first matching attribute decides through
		/// ContainsName.
		/// </summary>
		public static bool FullFillReducedRequirements(Type baseType, SyncReducedAttribute[] syncReducedAttributes, Type declaringType, string propertyName)
		{
			if (syncReducedAttributes == null)
			{
				return true;
			}
			SyncReducedAttribute foundSyncReducedAttribute = syncReducedAttributes.FirstOrDefault(attr => attr.ObjectType == declaringType || attr.ObjectType == baseType);
			return (foundSyncReducedAttribute == null) || foundSyncReducedAttribute.ContainsName(propertyName);
		}

		public bool UpdateSyncReducedAttribute(Type type)
		{
			if (type != null)
			{
				if (type.IsSubclassOf(typeof(RamphastosViewModel)))
				{
					SyncReducedAttributes = SyncReducedAttribute.GetSyncReducedAttributesForType(type);
					return true;
				}
			}
			return false;
		}

		private static RamphastosCommandV2Converter commandV2Converter = new RamphastosCommandV2Converter();

		private void ApplySettings(JsonProperty jsonProperty, MemberInfo memberInfo)
		{
			// IsAssignableFrom is true only when the declaring type is RamphastosViewModel or one
			// of its base types, so members declared in derived view-models are untouched.
			if (memberInfo.DeclaringType != null && memberInfo.DeclaringType.IsAssignableFrom(typeof(RamphastosViewModel)))
			{
				if (RamphastosConfig.UseAngularTemplateCache)
				{
					if (jsonProperty.PropertyName == "Template")
					{
						jsonProperty.ShouldSerialize = FalsePredicate;
					}
				}
				else
				{
					if (jsonProperty.PropertyName == "TemplateUrl")
					{
						jsonProperty.ShouldSerialize = FalsePredicate;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the base resolver's own caching. The sync-reduced attributes must be updated
		/// first, because both the cache key and CreateProperties read them.
		/// </summary>
		public override JsonContract ResolveContract(Type type)
		{
			UpdateSyncReducedAttribute(type);

			var cacheKey = new Tuple<Type, SyncReducedAttribute[]>(type, SyncReducedAttributes);
			JsonContract contract;
			ConcurrentDictionary<Tuple<Type, SyncReducedAttribute[]>, JsonContract> cache = predicateSessionSerialization(null) ? ContractSessionCache : ContractClientCache;
			if (!cache.TryGetValue(cacheKey, out contract))
			{
				contract = CreateContract(type);
				// If another thread stored a contract for the key first, TryAdd keeps that one
				// while this call returns its own.
				cache.TryAdd(cacheKey, contract);
			}

			return contract;
		}

		/// <summary>
		/// Needs to be called when test method is restarted.
		/// </summary>
		[Obsolete("Only needed for testing.")]
		public static void ClearCaches()
		{
			ContractClientCache.Clear();
			ContractSessionCache.Clear();
		}
	}
}
