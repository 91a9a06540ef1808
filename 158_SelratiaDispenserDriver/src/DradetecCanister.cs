/*
 * Copies one canister reported by the dispenser component into a Canister: its ids and density
 * plus current, maximum, minimum and warning levels, read once at construction.
 */
using Selratia.Dispenser.UI;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using DRADETEC;

namespace Selratia.Dispenser.Driver
{
	public class DradetecCanister : Canister
	{
		public DradetecCanister(ICanister2 iCanister2) : base(iCanister2.Id, iCanister2.ComponentId) {
			density = iCanister2.ComponentDensity;
			currentLevel = iCanister2.CurrentLevel;
			maximumLevel = iCanister2.MaximumLevel;
			minimumLevel = iCanister2.MinimumLevel;
			warningLevel = iCanister2.WarningLevel;
		}
	}
}
