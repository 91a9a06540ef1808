using Newtonsoft.Json;
using ObriLin.Core.BindingSyncMechanism;

namespace ObriLin.Core.Consistency
{
	/// <summary>
	/// This class has no members.
	/// </summary>
	public class ViewConsistency
	{
	}
}
