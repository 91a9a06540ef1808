#region using

using System;
using Selratia.Biz.Interfaces;

#endregion

namespace Selratia.BusinessObject.Export
{
    /// <summary>
    /// Erwartet ein String Argument im Konstruktor, in dem der Pfad zu der XML Datei angegeben wird
    /// </summary>
    public interface IExport
    {
        /// <summary>
        /// Legt von einem XML String die komprimierte Version in der daltelix.zip file ab
        /// </summary>
        /// <param name="compressedXml"></param>
        void SetCompressedXml(String compressedXml, String compressedPropertiesXml);
        /// <summary>
        /// Exposes the compressed XML passed to SetCompressedXml.
        /// </summary>
        String CompressedXml { get; }
        /// <summary>
        /// silent suppresses interaction while storing; the folder overload stores into the given
        /// folder and is not silent by default.
        /// </summary>
        int Store(bool silent);
        int Store(IFolder folder, bool silent = false);
    }
}
