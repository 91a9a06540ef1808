/*
 * Represents a fixed set of application kinds as shared instances, each holding a label. Role
 * questions are answered by comparing the current instance against those shared instances.
 */
namespace Selratia.Startup.Common
{
    public class AppType : Selratia.Startup.Common.Abstractions.IAppType
    {
        readonly string type;
        /// <summary>
        /// Private, so the static fields below are the only instances; the label is read only by
        /// ToString.
        /// </summary>
        AppType (string type)          
            {
            this.type = type;
            }
        /// <summary>
        /// No Equals or operator overload exists, so these checks compare references.
        /// </summary>
        public bool IsWebCase => this == WebProject;
        /// <summary>
        /// Returns false for every kind.
        /// </summary>
        public bool UseEmeasLicenseType => false;
        
        public bool IsColibri => this == Colibri;
        public bool IsCalcWorker => this == CalculationWorker;
        
        
        public bool IsSpectroServer => this == SpectroServer;
        public bool IsWebApiServer => this == WebApiDbAccess;
        public bool IsPlatformService => this == PlatformServices;
        
        public override string ToString ()
            {
            // For WebProject this gives "AppType:WebProject".
            return "AppType:" + type;
            }
        public static readonly AppType Colibri = new ("Colibri");
        /// <summary>
        /// The label can differ from the field name, and ToString shows the label.
        /// </summary>
        public static readonly AppType CalculationNode = new ("CalculatorNode");
        public static readonly AppType CalculationServer = new ("ApplicationServer");
    
    
        public static readonly AppType SpectroServer = new ("SpectroServer");
        public static readonly AppType WebApiDbAccess = new ("WebApiDbAccess");
    
    
        public static readonly AppType WindowsService = new ("WindowsService");
        public static readonly AppType Verbali = new ("Verbali");
        public static readonly AppType PdfCreator = new ("PdfCreator");
        public static readonly AppType CalculationWorker = new ("CalculationWorker");
        public static readonly AppType WebProject = new ("WebProject");
        public static readonly AppType PlatformServices = new ("PlatformServices");
    
        }
    }
