namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// This parameter is used to update the routing state.
	/// </summary>
	internal class UpdateRoutingParameter
	{
		/// <summary>
		/// The new routing url.
		/// </summary>
		public string RoutingUrl { get; set; }
	}
}
