namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// This parameter is used to update the client side routing state.
	/// </summary>
	internal class UpdateRoutingUrlParameter
	{
		/// <summary>
		/// The new routing url.
		/// </summary>
		public string RoutingUrl { get; set; }
	}
}
