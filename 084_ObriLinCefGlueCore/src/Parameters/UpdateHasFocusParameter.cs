namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// This parameter is used to update the hasFocus state across the fronted and the backend.
	/// </summary>
	internal class UpdateHasFocusParameter
	{
		/// <summary>
		/// Indicated if the actual element has focus.
		/// </summary>
		public bool HasFocus { get; set; }
	}
}
