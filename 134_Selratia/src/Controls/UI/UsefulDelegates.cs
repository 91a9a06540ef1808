/*
 * Holds shared delegate types for callbacks taking or returning nothing, an object, or a bool.
 */
namespace Selratia.Controls.UI
{
	/// <summary>
	/// Summary description for UsefulDelegates.
	/// </summary>
	public abstract class UsefulDelegates
	{
		#region Delegates
		public delegate void VoidVoidCallback();
		public delegate void VoidObjectCallback(object o);
		public delegate bool BoolVoidCallback();
		public delegate void VoidBoolCallback(bool b);
		#endregion
	}
}
