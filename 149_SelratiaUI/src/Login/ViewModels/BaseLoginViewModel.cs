/*
 * Base for login view models: it carries the login window model and a no-op async init hook that
 * subclasses override.
 */
using System.Threading.Tasks;
using Selratia.Ui.Login.App;

namespace Selratia.Ui.Login.ViewModels
{
    public abstract class BaseLoginViewModel : ColibriViewModel
    {
        public LoginWindowModel LoginWindowModel { get; set; }

        public virtual async Task InitAsync() => await Task.CompletedTask;
    }
}
