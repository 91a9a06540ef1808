using Selratia.Licensing.Abstractions;

namespace Selratia.Licensing.Ui.MessageBox
{
    /// <summary>
    /// Handler that shows a wrapped exception together with the version and licence it occurred
    /// under, e.g. on the UI thread through BeginInvoke.
    /// </summary>
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e, IColibriVersionProvider versionProvider, ILicenseManager licenseManager);
}
