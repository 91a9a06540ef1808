namespace ObriLin.CefGlue.Core.Parameters
{
	/// <summary>
	/// Defines parameters passed to the backbone to return a HTML snapshot.
	/// </summary>
	internal class ReturnHtmlDomSnapshotParameters
	{
		/// <summary>
		/// The session id.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The index of the chunk beeing send between 1 and NumChuncks.
		/// </summary>
		public int Chunck { get; set; }

		/// <summary>
		/// Total numbers of chuncks.
		/// </summary>
		public int NumChuncks { get; set; }

		/// <summary>
		/// The html code created.
		/// </summary>
		public string Html { get; set; }
	}
}
