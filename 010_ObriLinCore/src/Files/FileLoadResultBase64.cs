/*
 * Mutable data holder pairing a file name with the file content as Base64 text.
 */
namespace ObriLin.Core.Files
{
    public class FileLoadResultBase64
    {
        public FileLoadResultBase64() { }

        public string FileName { get; set; }

        public string FileAsBase64 { get; set; }
    }
}
