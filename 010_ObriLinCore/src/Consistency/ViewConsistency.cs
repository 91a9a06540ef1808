/*
 * Declares an empty consistency type with no members.
 */
using Newtonsoft.Json;

namespace ObriLin.Core.Consistency
{
	public class ViewConsistency
	{
	}
}
