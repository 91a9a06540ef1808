/*
 * Pairs an attribute context type with an attribute name taken once from
 * IAttributeType.GetAttributeId at construction.
 */
using Selratia.Domain.Constants.Attributes;
using System;

namespace Selratia.Domain.Attributes
{
	public class CustomVisibleAttributeDefinition : IVisibleAttributeDefinition
	{
		public string AttributeName { get; }

		public Type AttributeContextType { get; }
        
		public CustomVisibleAttributeDefinition(Type attributeContextType, IAttributeType attributeType)
		{
			this.AttributeContextType = attributeContextType;
			this.AttributeName = attributeType.GetAttributeId();
		}
	}
}
