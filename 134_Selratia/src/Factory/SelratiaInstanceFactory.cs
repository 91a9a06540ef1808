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
        /// <summary>Assembly and type of the QC editor.</summary>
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

        /// <summary>Creates the QC job explorer window; the caller shows it.</summary>
        public static System.Windows.Forms.Form CreateInstanceQCJobExplorer()
        {
            return (System.Windows.Forms.Form)CreateSelratiaInstance(QcAssemblyName, "Selratia.QC.Dialog.QCJobExplorer");
        }

        /// <summary>Creates the QC report window; the caller shows it.</summary>
        public static System.Windows.Forms.Form CreateInstanceQCReportMainForm()
        {
            return (System.Windows.Forms.Form)CreateSelratiaInstance(QcAssemblyName, "Selratia.QC.QCReport.QCReportMainForm");
        }

        /// <summary>Creates the external QC job window; the caller shows it.</summary>
        public static System.Windows.Forms.Form CreateInstanceExternalQCJobForm()
        {
            return (System.Windows.Forms.Form)CreateSelratiaInstance(QcAssemblyName, "Selratia.QC.Dialog.ExternalQCJobForm");
        }

        /// <summary>Creates the 3D gamut viewer window; the caller shows it.</summary>
        public static System.Windows.Forms.Form CreateInstanceGamutViewer()
        {
            return (System.Windows.Forms.Form)CreateSelratiaInstance("063_SelratiaUIGamutViewer3D", "Selratia.UI.GamutViewer3D.GamutViewerForm");
        }

        /// <summary>Creates the 3D object viewer window; the caller shows it.</summary>
        public static System.Windows.Forms.Form CreateInstanceObjectViewer()
        {
            return (System.Windows.Forms.Form)CreateSelratiaInstance("078_SelratiaUIObjectViewer3D", "Selratia.UI.ObjectViewer3D.ObjectViewerForm");
        }

        /// <summary>
        /// Creates the QC result view (Selratia.QC.QCControl) that the recipe wizard's
        /// quality control step hosts; the caller sets its QCData by name.
        /// </summary>
        public static System.Windows.Forms.UserControl CreateInstanceQCControl()
        {
            return (System.Windows.Forms.UserControl)CreateSelratiaInstance(QcAssemblyName, "Selratia.QC.QCControl");
        }
    }
}
