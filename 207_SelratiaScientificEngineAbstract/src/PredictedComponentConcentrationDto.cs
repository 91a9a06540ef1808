/*
 * Pairs a component identifier with its predicted concentration.
 */
using System;

namespace Selratia.ScientificEngine.Abstractions
{

	public record PredictedComponentConcentrationDto( Guid guid, double concentration ) ;
}
