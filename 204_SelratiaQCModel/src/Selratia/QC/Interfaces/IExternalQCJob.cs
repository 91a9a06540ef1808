using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Framework.Collections;

namespace Selratia.QC.Interfaces
{
    /// <summary>
    /// Contract for a plugin that links jobs to an external quality management system.
    /// </summary>
    public interface IExternalQCJob
    {
        /// <summary>
        /// valor que compone el filtro de busqueda
        /// </summary>
        ICustomPropertyType GetSearchAttributeProperty(bool barCode);

        /// <summary>
        /// Busca job en el sgc
        /// </summary>
        IList<IJob> Search(string source, string searchAttributeValue, bool barCode,
            out string errorMsg);

        /// <summary>
        /// Trea el path del job provisto, retorna null si el plugin desconoce el path
        /// </summary>
        IList<string> GetPath(IJob job);

        /// <summary>
        /// Chequea con el valor de si es valido o no con lo que se le configuro en la paramtrizacion
        /// </summary>
        bool IsSearchAttributeComplete(string searchAttribute);

        /// <summary>
        /// Indica si es un job externo o no, lo que hace que interactue o no con el plugin
        /// </summary>
        bool IsExternalQCJob(IJob job);

        /// <summary>
        /// Llama al sgc con la respuesta del jobs
        /// </summary>
        bool TryCompleteQCJob(IJob job, out string error);

        /// <summary>
        /// Envia la respuesta al sgc
        /// cuando showResult = true muestra la data en una ventana de peek
        /// para que el usuario pueda confirmar si le envia o no la respuesta
        /// al proveedor
        /// </summary>
        bool TryRespond(bool showResult, string source, string searchAttribute, bool barCode,
            out string errorMsg);

        /// <summary>
        /// Lee los parametros de la base de datos
        /// </summary>
        KeyValuePairs GetParameters();

        /// <summary>
        /// Graba los parametros en la base de datos
        /// </summary>
        void SetParameters(KeyValuePairs parameters);

        /// <summary>
        /// Retorna la fuente de quimico desde la que proviene el job
        /// </summary>
        string GetSource(string param1, bool param2);
    }
}
