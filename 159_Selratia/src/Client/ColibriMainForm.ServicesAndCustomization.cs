/*
 * Holds the main form's shared services, resolved once through the service locator when the class
 * is first used, together with a static flag and a command-changed delegate type. It also defines
 * a bar customization dialog that hides its toolbar and options pages after the base setup.
 */
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using DevExpress.Utils.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Customization;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Customization;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using System.Security.Claims;

namespace Selratia.Client
{
    public partial class ColibriMainForm : RootForm
    {
        /// <summary>
        /// The null-conditional leaves each service field null if ServiceLocator.ObjectFactory is
        /// null, so code using these fields must handle null.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        private static readonly IConfigurationManager ConfigManager = ServiceLocator.ObjectFactory?.Create<IConfigurationManager>();
        private static readonly IColibriClassicUi ColibriClassicUi = ServiceLocator.ObjectFactory?.Create<IColibriClassicUi>();
        private static readonly IColibriClaimsPrincipalProvider ColibriClaimsPrincipalProvider = ServiceLocator.ObjectFactory?.Create<IColibriClaimsPrincipalProvider>();
        /// <summary>
        /// Static, so one value is shared by every instance of the form.
        /// </summary>
        private static bool showLicenseExpiration = true;
        private delegate void CommandChangedEventHandler(AbstractCommand cmd);
    }

    internal class MyCustomizationForm : CustomizationForm
    {
        /// <summary>
        /// Chains to the two-argument constructor with no customization control and the default
        /// look and feel.
        /// </summary>
        public MyCustomizationForm() : this(null, DevExpress.LookAndFeel.UserLookAndFeel.Default) { }

        public MyCustomizationForm(CustomizationControl lmanager, DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) : base(lmanager, lookAndFeel) { }

        public override void Init(BarManager aManager)
        {
            // Base initialization runs first, then the Toolbars and Options pages are hidden.
            base.Init(aManager);
            this.LManager.tpToolbars.Visible = false;
            this.LManager.tpOptions.Visible = false;
            this.LManager.tpOptions.PageVisible = false;
            this.LManager.tpToolbars.PageVisible = false;
        }
    }
}
