/*
 * Names one attribute to show by its concrete type, optionally inside a linked context of the
 * given type. AttributeContext.GetVisibleAttributes looks it up by type in its own dictionary or
 * that linked context's.
 */
using System;
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Attributes;

public class BuiltInVisibleAttributeDefinition : IVisibleAttributeDefinition
{
	public Type AttributeType { get; }
	public Type AttributeContextType { get; }
	public BuiltInVisibleAttributeDefinition(Type attributeContextType, Type attributeType)
	{
		AttributeContextType = attributeContextType;
		AttributeType = attributeType;
	}

	/// <summary>
	/// Takes the implementation type from the AttributeType constant, so lookup works as if that
	/// type were passed directly.
	/// </summary>
	public BuiltInVisibleAttributeDefinition(Type attributeContextType, AttributeType attributeType)
	{
		AttributeContextType = attributeContextType;
		AttributeType = attributeType.AttributeImplementationType;
	}

	public static BuiltInVisibleAttributeDefinition CreateVisibleAttributeDefinition<T>()
		where T : IAttributeCore
	{
		// A null context type makes the lookup use the calling context itself.
		return new BuiltInVisibleAttributeDefinition(null, typeof(T));
	}

	public static BuiltInVisibleAttributeDefinition CreateVisibleAttributeDefinition<T1, T2>()
		where T1 : AttributeContext
		where T2 : IAttributeCore
	{
		return new BuiltInVisibleAttributeDefinition(typeof(T1), typeof(T2));
	}

	public static BuiltInVisibleAttributeDefinition CreateVisibleAttributeDefinition(Type attributeContextType, Type attributeType)
	{
		return new BuiltInVisibleAttributeDefinition(attributeContextType, attributeType);
	}
}
