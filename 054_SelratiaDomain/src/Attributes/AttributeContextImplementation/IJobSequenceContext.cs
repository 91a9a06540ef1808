/*
 * Attribute context that reports a nullable sequence number and raises change notifications.
 */
using System.ComponentModel;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IJobSequenceContext : IAttributeContext, INotifyPropertyChanged
{
    int? Sequence { get; }
}
