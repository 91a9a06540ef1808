/*
 * Public attribute surface with a name, write-only decimals and a value type. Its internal
 * counterpart wires up the context, triggers dependency setup and dirty marking, and exposes the
 * untyped value and whether it is available. It also names the attribute relative to another
 * context and creates its rounder.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Attributes
{
    public interface IAttributeCore : INotifyPropertyChanged
    {
        string Name { get; }

        int Decimals { set; }

        Type ValueType { get; }
    }

    internal interface IAttributeCoreInternal
    {
        void SetContext(AttributeContext attributeContext);
        void TriggerInitDependencies();

        void TriggerSetDirty();

        object ValueAsObject { get; }

        bool ValueAvailable { get; }

        string GetRelativeName(AttributeContext relativeContext);

        IRound Rounder { get; }

        void CreateRounder(IObjectFactory factory);
    }
}
