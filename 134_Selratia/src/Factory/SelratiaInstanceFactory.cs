using System;
using Selratia.Biz.Interfaces;

namespace Selratia.Factory
{
    /// <summary>
    /// Creates windows of parts that the calling part cannot reference (the QC editor lives in a
    /// part above this one): the type is looked up by assembly and type name at run time.
    /// </summary>
    public static class SelratiaInstanceFactory
    {
        /// <summary>Assembly and type of the QC editor (part 077).</summary>
        private const string QcAssemblyName = "077_SelratiaQC";
        private const string QcMainFormTypeName = "Selratia.QC.QCMainForm";

        /// <summary>
        /// Creates an instance of <paramref name="typeName"/> from the assembly
        /// <paramref name="assemblyName"/> through its parameterless constructor.
        /// </summary>
        public static object CreateSelratiaInstance(string assemblyName, string typeName)
        {
            return Activator.CreateInstance(assemblyName, typeName).Unwrap();
        }

        /// <summary>Creates the QC editor window; the caller sets its BO and shows it.</summary>
        public static IBOEditor CreateInstanceQCMainForm()
        {
            return (IBOEditor)CreateSelratiaInstance(QcAssemblyName, QcMainFormTypeName);
        }
    }
}
