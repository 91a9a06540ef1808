/*
 * Edits database-wide defaults: the favoured illuminant/observer combinations, the
 * load-library-on-login flag, the extended details view and the default ingredient user-group
 * visibility. Combinations are shown as display-name strings. The constructor converts the status
 * object's favourites to strings, and Dispose converts them back. The login flag is read from the
 * settings repository in the constructor and saved in Dispose, in both cases by blocking on a
 * task. Favourites and the login flag are persisted only in Dispose, while the details-view and
 * visibility properties write straight to the status object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;

namespace Selratia.Ui.Settings.DatabaseSettings.ViewModels
{
    public class DatabaseDefaultSettingsBaseViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriStatusPoco selratiaStatusPoco;
        private readonly IObjectFactory objectFactory;
        private readonly ISettingsRepository settingsRepository;
        private List<string> favouredIlluminantsObservers;
        private bool loadLibraryOnLogin;

        /// <summary>
        /// Fixed set of visibility options for a picker, filled once per instance.
        /// </summary>
        public readonly IReadOnlyCollection<IngredientUserGroupVisibility> AllIngredientUserGroupVisibilityValues = IngredientUserGroupVisibility.GetAll();

        public DatabaseDefaultSettingsBaseViewModel(IColibriStatusPoco selratiaStatusPoco, IObjectFactory objectFactory, ISettingsRepository settingsRepository)
        {
            this.selratiaStatusPoco = selratiaStatusPoco;
            this.objectFactory = objectFactory;
            this.settingsRepository = settingsRepository;
            FavouredIlluminantsObservers = ToStringList(selratiaStatusPoco.DbFavouredStdIllObs);

            // A new CancellationToken can never be cancelled, so the wait below ends only when the
            // repository call completes or fails.
            var cancellationToken = new CancellationToken();

            // The repository call runs on the thread pool and the constructor blocks on it. A
            // failure surfaces from Wait as an AggregateException, and the view model is then not
            // constructed.
            var task = Task.Run(() => settingsRepository.GetOnLoginSettingsAsync(cancellationToken));
            task.Wait(cancellationToken);

            loadLibraryOnLogin = task.Result.OpenLibrary;
        }

        /// <summary>
        /// Looks up the combination of the status object's default illuminant and observer, then
        /// resolves it again through its id.
        /// </summary>
        public StdIlluminantObserver DefaultStdIlluminantObserver => StdIlluminantObserver.TryFromId(StdIlluminantObserver.TryFromIllAndObs(selratiaStatusPoco.DefaultStdIlluminant, selratiaStatusPoco.DefaultStdObserver).Id);

        public List<string> FavouredIlluminantsObservers
        {
            get => favouredIlluminantsObservers;
            set => SetValue(ref favouredIlluminantsObservers, value);
        }

        public bool LoadLibraryOnLogin
        {
            get => loadLibraryOnLogin;
            set => SetValue(ref loadLibraryOnLogin, value);
        }

        private StdIlluminantObserver[] GetAllStdIlluminantObservers()
        {
            return StdIlluminantObserver.AllStdIlluminantObservers;
        }

        public IList<string> AllStdIlluminantObserverStrings
        {
            get
            {
                var sios = GetAllStdIlluminantObservers();
                // A null ActiveIlluminants list counts as empty, which yields an empty option
                // list.
                var activeIlluminants = selratiaStatusPoco.ActiveIlluminants ?? Array.Empty<string>();
                List<StdIlluminantObserver> sioList = [];

                foreach (var sio in sios)
                {
                    // Keeps only combinations whose illuminant name is among the active
                    // illuminants. For example, if one illuminant is active, every observer paired
                    // with it is offered and all other combinations are dropped.
                    if (activeIlluminants.Contains(sio.Illuminant.Illuminant))
                    {
                        sioList.Add(sio);
                    }
                }
                return ToStringList(sioList);
            }
        }

        public bool UseExtendedDetailsView
        {
            get => selratiaStatusPoco.UseExtendedDetailsView;
            set => selratiaStatusPoco.UseExtendedDetailsView = value;
        }

        public bool ShowIngredientVisibility
        {
            // A new user state is created on each read and the current principal's permission is
            // checked, so the value is never cached.
            get => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UseIngredientVisibilityEditor);
        }

        public IngredientUserGroupVisibilityEnum SelectedDefaultIngredientUserGroupVisibility
        {
            get => selratiaStatusPoco.DefaultIngredientUserGroupVisibility.TypeEnum;
            // Maps the picked enum back to a visibility value through FromEnumOrDefault before
            // storing it.
            set => selratiaStatusPoco.DefaultIngredientUserGroupVisibility = IngredientUserGroupVisibility.FromEnumOrDefault(value);
        }

        public void Dispose()
        {
            // Names that no longer match a combination are dropped. For example, three favourites
            // of which one is unknown are stored as two.
            selratiaStatusPoco.DbFavouredStdIllObs = FromStringList(FavouredIlluminantsObservers).ToArray();

            var ct = new CancellationToken();
            // Saves only the login flag and blocks the caller until the repository finishes.
            var task = Task.Run(() => settingsRepository.SaveOnLoginSettingsAsync(new OnLoginSettings(loadLibraryOnLogin), ct), ct);
            task.Wait(ct);
        }

        private List<string> ToStringList(IList<StdIlluminantObserver> sio)
        {
            List<string> list = [];
            // A null input gives an empty list rather than null.
            if (sio != null)
            {
                foreach (StdIlluminantObserver i in sio)
                {
                    list.Add(i.DisplayName);
                }
            }
            return list;
        }

        private List<StdIlluminantObserver> FromStringList(IList<string> list)
        {
            List<StdIlluminantObserver> sios = [];
            if (list != null)
            {
                foreach (string s in list)
                {
                    var s2 = StdIlluminantObserver.TryFromDisplayName(s);
                    if (s2 != null)
                    {
                        sios.Add(s2);
                    }

                }
            }

            return sios;
        }
    }
}
