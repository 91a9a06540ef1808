namespace DRADETEC
{
    /// <summary>
    /// Icon for a message, from information through question and warning to error, as COM-visible
    /// int codes.
    /// </summary>
    [System.Runtime.InteropServices.Guid("47A46E3D-EB18-4757-9241-9BB7DE39586D")]
    public enum TMessageIcon : int
    {
        iconInformation = 0,
        iconQuestion = 1,
        iconWarning = 2,
        iconError = 3
    }
}
