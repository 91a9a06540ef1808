/*
 * View model for a test screen that drives several services. It compresses and decompresses text,
 * starts and stops live editing of custom branding from a folder, writes a package file, reads a
 * token from user state, and tracks a selected module. Each service call is wrapped so that an
 * exception is shown and logged through ShowErrorAndLogDetails with the injected logger instead of
 * reaching the caller. The constructor seeds sample values and defaults both paths to the
 * process's current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Playground.ViewModels
{
    public class PlaygroundBaseViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLogger logger;
        private readonly IStreamCompressor streamCompressor;
        private readonly ILiveEditService liveEditService;
        private readonly IObjectFactory objectFactory;

        private bool isLoading;
        private bool isTrue;
        private bool isFalse;
        private string subTitle;
        private DateTime? myDateTime;
        private ColibriModuleEnum currentModuleEnum;
        private string compressed;
        private string decompressed;
        private string liveEditPath;
        private string packagePath;
        /// <summary>
        /// Both command fields start null and are filled on first access of CompressCommand and
        /// DecompressCommand. The same command instance is reused after that.
        /// </summary>
        private RamphastosVoidCommand compressCommand;
        private RamphastosVoidCommand decompressCommand;

        public PlaygroundBaseViewModel(
            IColibriLogger logger,
            IStreamCompressor streamCompressor,
            ILiveEditService liveEditService,
            IObjectFactory objectFactory)
        {
            this.logger = logger;
            this.streamCompressor = streamCompressor;
            this.liveEditService = liveEditService;
            this.objectFactory = objectFactory;

            IsLoading = false;
            IsTrue = true;
            IsFalse = false;
            SubTitle = "SubTitle";
            WatchPropertyChanges = true;

            MyDateTime = DateTime.UtcNow;

            // This assignment goes through the CurrentModuleEnum setter, so construction already
            // toggles IsLoading and raises a CurrentModule change.
            CurrentModuleEnum = ColibriModule.ColorQuality.EnumValue;


            var currDir = System.IO.Directory.GetCurrentDirectory();
            LiveEditPath = currDir;
            // The path is joined with a literal backslash. For a current directory of C:\app, this
            // gives C:\app\styling.pak.
            PackagePath = currDir + "\\styling.pak";
        }

        public bool IsLoading
        {
            get => isLoading;
            private set => SetValue(ref isLoading, value);
        }

        public bool IsTrue
        {
            get => isTrue;
            set => SetValue(ref isTrue, value);
        }

        public bool IsFalse
        {
            get => isFalse;
            set => SetValue(ref isFalse, value);
        }

        public string SubTitle
        {
            get => subTitle;
            private set => SetValue(ref subTitle, value);
        }

        public DateTime? MyDateTime
        {
            get => myDateTime;
            set => SetValue(ref myDateTime, value);
        }

        public ColibriModuleEnum CurrentModuleEnum
        {
            get => currentModuleEnum;
            set
            {
                // IsLoading brackets the update: it is set to true before the value is stored and
                // CurrentModule is re-announced, and set back to false afterwards.
                IsLoading = true;
                SetValue(ref currentModuleEnum, value);
                // CurrentModule is derived from CurrentModuleEnum on every read, so it needs its
                // own notification whenever the enum changes.
                OnPropertyChanged(nameof(CurrentModule));
                IsLoading = false;
            }
        }

        public ColibriModule CurrentModule => ColibriModule.FromEnumOrDefault(CurrentModuleEnum);
        public IReadOnlyCollection<ColibriModule> AllColibriModules => ColibriModule.GetAllColibriModules();
        public string Compressed
        {
            get => compressed;
            set => SetValue(ref compressed, value);
        }

        public string Decompressed
        {
            get => decompressed;
            set => SetValue(ref decompressed, value);
        }

        public string LiveEditPath
        {
            get => liveEditPath;
            set => SetValue(ref liveEditPath, value);
        }

        public string PackagePath
        {
            get => packagePath;
            set => SetValue(ref packagePath, value);
        }

        /// <summary>
        /// Read through an IUserState obtained from the object factory on each access. If that
        /// fails, the error is shown and logged, and the literal "error" is returned in place of
        /// the token.
        /// </summary>
        public virtual string ConcernJwt
        {
            get
            {
                try
                {
                    return objectFactory.Create<IUserState>().ConcernJwt;
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.BFF);
                    return "error";
                }
            }
        }


        /// <summary>
        /// Built once through CreateCommand and cached in compressCommand. Blank or whitespace-only
        /// Decompressed text yields an empty Compressed value without calling the compressor. If
        /// the compressor throws, Compressed is cleared and the error is shown and logged.
        /// </summary>
        public RamphastosVoidCommand CompressCommand =>
             compressCommand
             ?? CreateCommand(ref compressCommand, () =>
            {
                if (string.IsNullOrWhiteSpace(Decompressed))
                {
                    Compressed = "";
                    return;
                }
                try
                {
                    Compressed = streamCompressor.Compress(Decompressed);
                }
                catch (Exception e)
                {
                    Compressed = "";
                    ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.BFF);
                }
            });

        /// <summary>
        /// Works like CompressCommand in the opposite direction: it reads Compressed and writes
        /// Decompressed, with the same handling for blank input and exceptions.
        /// </summary>
        public RamphastosVoidCommand DecompressCommand =>
            decompressCommand
            ?? CreateCommand(ref decompressCommand, () =>
            {
                if (string.IsNullOrWhiteSpace(Compressed))
                {
                    Decompressed = "";
                    return;
                }
                try
                {
                    Decompressed = streamCompressor.DeCompress(Compressed);
                }
                catch (Exception e)
                {
                    Decompressed = "";
                    ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.BFF);
                }
            });

        /// <summary>
        /// Starts live editing against the folder currently held in LiveEditPath. Service errors
        /// are shown and logged rather than thrown.
        /// </summary>
        [RamphastosCommand]
        public void StartLiveEdit()
        {
            try
            {
                liveEditService.TryStartLiveEditCustomBranding(LiveEditPath);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.BFF);
            }
        }

        [RamphastosCommand]
        public void StopLiveEdit()
        {
            try
            {
                liveEditService.StopLiveEdit();
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.BFF);
            }
        }

        /// <summary>
        /// Builds a package from the current live edit at PackagePath, passing "Test" as the second
        /// argument.
        /// </summary>
        [RamphastosCommand]
        public void WritePackage()
        {
            try
            {
                liveEditService.TryCreatePackageFileFromLiveEdit(PackagePath, "Test");
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.BFF);
            }
        }

        /// <summary>
        /// The body is empty. PlaygroundWindowModel still calls this when it disposes its root view
        /// model, because the class implements IDisposable.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
