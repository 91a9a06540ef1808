namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// Contains parameters send from client to execute commands internally.
	/// </summary>
	internal class CommandExecutionParameters
	{
		/// <summary>
		/// The command id.
		/// </summary>
		public string CommandId { get; set; }

		/// <summary>
		/// The parameters.
		/// </summary>
		public string Parameters { get; set; }
	}
}
