using Selratia.Framework.DependencyInjection;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Bindings;

public class PwiClientBindings : ColibriDiBindings
{
    /// <summary>
    /// Binds the internal client bindings together with ComputeAttributeBindings. Both casts assume
    /// the container passed in also implements ISelratiaServiceCollection.
    /// </summary>
    public override void Register(IContainer container)
    {
        ((ISelratiaServiceCollection)container).Bind<ProductionAssessmentClientBindings>();
        ((ISelratiaServiceCollection)container).Bind<ComputeAttributeBindings>();
    }
}
