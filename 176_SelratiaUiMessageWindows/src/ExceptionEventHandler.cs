namespace Selratia.Ui.Message.Windows
{
	/// <summary>
	/// Handler that receives an exception wrapped in ExceptionEventArgs, e.g. to show it on the UI
	/// thread through BeginInvoke.
	/// </summary>
	public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);
}
