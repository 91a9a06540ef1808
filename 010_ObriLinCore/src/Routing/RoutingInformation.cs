/*
 * Holds one route registration: a view-model type and its full route sequence, both readable
 * publicly and set only by the constructor.
 */
using System;

namespace ObriLin.Core.Routing
{
    public class RoutingInformation
    {
        public string RoutingSequence { get; private set; }

        public Type ViewModelType { get; private set; }

        public RoutingInformation(Type viewModelType, string routingSequence)
        {
            ViewModelType = viewModelType;
            RoutingSequence = routingSequence;
        }
    }
}
