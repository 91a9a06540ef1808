/*
 * Converts values that arrive as Json.NET tokens, or as other objects, into a requested CLR type.
 * Parse branches on the token kind. Null or empty tokens become the type's default, numeric tokens
 * are read straight into common number types or rendered as invariant text for string, string
 * tokens are parsed with the current culture, and everything else goes to ToObject. Nullable
 * targets of numeric tokens that aren't listed by name go through ParseNullable, which parses the
 * underlying type first and then wraps the result with a NullableParser that is built once per
 * underlying type and cached. Non-token input is converted only when its type differs from the
 * target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace ObriLin.Core.JSON
{
    public class JTokenParser : IRamphastosParser
    {
        /// <summary>
        /// Caches all the compiled <see cref="INullableParser"/>.
        /// </summary>
        private static readonly Dictionary<Type, INullableParser> NullableParsers = new Dictionary<Type, INullableParser>();

        /// <summary>
        /// Gets the desired value for the Nullable&lt;T&gt; type.
        /// </summary>
        private object ParseNullable(object obj, Type underlyingType)
        {
            // First we need to make sure that the object is parsed before we create a NullableParser from the underlying type.
            var parsedValue = Parse(obj, underlyingType);

            // Filled on first use of each underlying type. The NullableParser receives
            // CreateGenericNullable closed over that same type.
            if (!NullableParsers.TryGetValue(underlyingType, out var nullableParser))
            {
                nullableParser = Activator.CreateInstance(typeof(NullableParser<>).MakeGenericType(underlyingType), NullableCreatorMethodInfo.MakeGenericMethod(underlyingType)) as INullableParser;
                NullableParsers.Add(underlyingType, nullableParser);

                if (nullableParser == null)
                {
                    throw new Exception("Fatal Error: Casting to INullableParser failed");
                }
            }

            return nullableParser.GetParsed(parsedValue);
        }

        /// <summary>
        /// Wraps a delegate bound to the closed CreateGenericNullable, so converting to T? is a
        /// plain call rather than a reflection invoke. GetParsed unboxes its argument to T, so the
        /// boxed value must hold a T or an enum's underlying type.
        /// </summary>
        public class NullableParser<T> : INullableParser
            where T : struct
        {
            private readonly Func<T, T?> converter;

            public NullableParser(MethodInfo methodInfo)
            {
                converter = (Func<T, T?>)Delegate.CreateDelegate(typeof(Func<T, T?>), methodInfo);
            }

            public object GetParsed(object Object)
            {
                return converter((T)Object);
            }
        }

        /// <summary>
        /// Serves as a non generic interface for the generic nullable parsers.
        /// </summary>
        public interface INullableParser
        {
            object GetParsed(object Object);
        }

        /// <remarks>
        /// This method is only declared because else we encounter a problem. If declaring it in <see cref="NullableParser{T}"/> it will
        /// not be initialized from the static constructor, because we must specify T... but we can specify T during runtime and it will
        /// deny it with an internal C# call.
        /// </remarks>
        private static T? CreateGenericNullable<T>(T value) where T : struct
        {
            // Only the implicit conversion from T to T? happens here; for example, 5 becomes an
            // int? holding 5.
            return value;
        }

        /// <summary>
        /// Shared across instances and filled lazily by NullableCreatorMethodInfo.
        /// </summary>
        private static MethodInfo methodInfo;

        private MethodInfo NullableCreatorMethodInfo
        {
            get
            {
                if (methodInfo == null)
                {
                    // NonPublic and Static are required because CreateGenericNullable is a private
                    // static method.
                    methodInfo = GetType().GetMethod("CreateGenericNullable", BindingFlags.NonPublic | BindingFlags.Static);
                }

                return methodInfo;
            }
        }

        /// <summary>
        /// The null and empty check runs first, so {} or [] yields default for value types and null
        /// otherwise. For example, target int gives 0, and target string gives null.
        /// </summary>
        public virtual object Parse(object obj, Type target)
        {
            if (obj is JToken token)
            {
                if (IsNullOrEmptyObject(token))
                {
                    if (target.IsValueType)
                    {
                        return Activator.CreateInstance(target);
                    }

                    return null;
                }

                // A nullable target such as int? takes the same branch as int and returns a boxed
                // int, which is how a non-null int? boxes anyway.
                if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float)
                {
                    // zero is a possible integer value.
                    if (target == typeof(byte) || target == typeof(byte?))
                    {
                        obj = token.Value<byte>();
                    }
                    else if (target == typeof(double) || target == typeof(double?))
                    {
                        obj = token.Value<double>();
                    }
                    else if (target == typeof(float) || target == typeof(float?))
                    {
                        obj = token.Value<float>();
                    }
                    else if (target == typeof(int) || target == typeof(int?))
                    {
                        obj = token.Value<int>();
                    }
                    else if (target == typeof(decimal) || target == typeof(decimal?))
                    {
                        obj = token.Value<decimal>();
                    }
                    else if (target == typeof(long) || target == typeof(long?))
                    {
                        obj = token.Value<long>();
                    }
                    else if (target.IsEnum)
                    {
                        // Enum targets get the boxed int, not an enum value; for example, 2 for
                        // DayOfWeek returns the int 2.
                        obj = token.Value<int>();
                    }
                    else if (target == typeof(string))
                    {
                        if (token.Type == JTokenType.Integer)
                        {
                            // A numeric token requested as string is normalised through invariant
                            // culture. Integers of any size keep their digits, e.g. 3000000000
                            // yields "3000000000".
                            obj = BigInteger.TryParse(token.Value<string>(), NumberStyles.Integer,
                                CultureInfo.InvariantCulture, out var result)
                                ? result.ToString(CultureInfo.InvariantCulture)
                                : null;
                        }
                        else if (token.Type == JTokenType.Float)
                        {
                            // Floats go through double, so the text is the invariant rendering of
                            // the double; 1.50 comes back as "1.5".
                            obj = double.TryParse(token.Value<string>(), NumberStyles.Float,
                                CultureInfo.InvariantCulture, out var result)
                                ? result.ToString(CultureInfo.InvariantCulture)
                                : null;
                        }
                        else
                        {
                            throw new NotImplementedException("Parsing for this type has not be implemented yet: " +
                                                              target);
                        }
                    }
                    else
                    {
                        // A dictionary target parses the token as the element type that
                        // TypeSystem.GetElementType returns and hands back that single value, not
                        // a dictionary.
                        if (typeof(System.Collections.IDictionary).IsAssignableFrom(target)) // if it's a dictionary type
                        {
                            var elementType = TypeSystem.GetElementType(target);
                            return Parse(obj, elementType);
                        }
                        
                        // Reached, for example, by a nullable enum. The underlying enum parses to
                        // a boxed int, which unboxes to the enum because they share the underlying
                        // type, and the value is then wrapped.
                        if (Nullable.GetUnderlyingType(target) is { } underlyingType)
                        {
                            return ParseNullable(obj, underlyingType);
                        }
                        else
                        {
                            throw new NotImplementedException("Parsing for this type has not be implemented yet: " +
                                                              target);
                        }
                    }
                }
                else if (token.Type == JTokenType.String)
                {
                    if (target == typeof(string))
                    {
                        // Unlike numeric tokens, string tokens use the current culture, so "1,5"
                        // parses as 1.5 for double where the comma is the decimal separator.
                        obj = token.Value<string>();
                    }
                    else
                    {
                        try
                        {
                            if (target == typeof(double) || target == typeof(double?))
                            {
                                obj = double.Parse(token.Value<string>(), CultureInfo.CurrentCulture);
                            }
                            else if (target == typeof(int) || target == typeof(int?))
                            {
                                obj = int.Parse(token.Value<string>(), CultureInfo.CurrentCulture);
                            }
                            else if (target == typeof(decimal) || target == typeof(decimal?))
                            {
                                obj = decimal.Parse(token.Value<string>(), CultureInfo.CurrentCulture);
                            }
                            else if (target == typeof(long) || target == typeof(long?))
                            {
                                obj = long.Parse(token.Value<string>(), CultureInfo.CurrentCulture);
                            }
                            else
                            {
                                obj = token.ToObject(target);
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure falls back to the target's default; for example, "abc"
                            // for int gives 0. For int? the result is null, because
                            // Activator.CreateInstance returns null for a Nullable type.
                            obj = Activator.CreateInstance(target);
                        }
                    }
                }
                else
                {
                    // Booleans, dates and non-empty objects and arrays are left to Json.NET's
                    // ToObject.
                    obj = token.ToObject(target);
                }
            }
            else
            {
                // Input already of the target type passes through unchanged. A Guid target is
                // built straight from the text, and any other type is deserialised from its
                // ToString text as JSON.
                if (obj.GetType() != target)
                {
                    var tmp = obj.ToString();
                    if (target == typeof(Guid) || target == typeof(Guid?))
                    {
                        obj = new Guid(obj.ToString());
                        return obj;
                    }
                        
                    obj = JsonConvert.DeserializeObject(tmp, target);
                }
            }

            return obj;
        }

        /// <summary>
        /// True for {}, [] and null tokens; an empty string or 0 doesn't count as empty.
        /// </summary>
        public static bool IsNullOrEmptyObject(JToken token)
        {
            return token.Type == JTokenType.Object && !token.HasValues ||
                   token.Type == JTokenType.Array && !token.HasValues ||
                   token.Type == JTokenType.Null;
        }
    }
}
