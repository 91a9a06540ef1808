/*
 * Supplies the default port text "Auto", used when none is stored.
 */
namespace Myiro1
{
	public static class ComPort
	{
		public static string Default()
		{
			return "Auto";
		}
	}
}
