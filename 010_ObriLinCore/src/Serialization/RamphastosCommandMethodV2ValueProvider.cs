/*
 * Supplies the JSON value for a command method that is exposed as a property. Instead of reading a
 * member, it builds a RamphastosCommandV2Model describing the method, and it also derives the
 * property name under which that method appears. It is read-only, so writing a value throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ObriLin.Core.Commands;
using ObriLin.Core.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObriLin.Core.Serialization
{
	public class RamphastosCommandMethodV2ValueProvider : IValueProvider
	{
		private readonly MethodInfo methodInfo;
		public RamphastosCommandMethodV2ValueProvider(MethodInfo methodInfo)
		{
			this.methodInfo = methodInfo;
		}

		public void SetValue(object target, object value)
		{
			throw new NotSupportedException();
		}

		public object GetValue(Object target)
		{
			// When the target is not a RamphastosViewModel, the model carries a null path.
			String ramphastosPath = null;
			RamphastosViewModel ramphastosTarget = target as RamphastosViewModel;
			if (ramphastosTarget != null)
			{
				ramphastosPath = ramphastosTarget.RamphastosPath;
			}
			var parameterList = new List<string>();
			foreach ( var parameter in methodInfo.GetParameters())
			{
				parameterList.Add(TypeWriter.GetTypeNameForJson(parameter.ParameterType));
			}
			return new RamphastosCommandV2Model(TypeWriter.GetTypeNameForJson(target.GetType()), ramphastosPath, methodInfo.Name, parameterList.ToArray());
		}

		/// <summary>
		/// Appends each parameter's short type name, so Save(string, int) becomes
		/// "Save_String_Int32" and overloads get distinct names.
		/// </summary>
		public static String GetPropertyName(MethodInfo methodInfo)
		{
			String propertyName = methodInfo.Name;
			foreach (var parameter in methodInfo.GetParameters())
			{
				propertyName += "_" + parameter.ParameterType.Name;
			}
			return propertyName;
		}
	}
}
