/*
 * Builds a table that maps each driver's display name to its driver type, keeping only drivers
 * whose supplier is licensed for spectrometers. After construction with a logger and an object
 * factory, each call to ProvideSpectroDriveTypePerDisplayNameDictionary gets a license manager
 * from the factory and reads the license from it. It then filters the static supplier table with
 * IsDriverLicensed and merges the lists of the suppliers that pass into one new dictionary. The
 * static table is the only shared state, and every call builds its own result. A missing license
 * manager or license is logged and thrown rather than turned into an empty table.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.DependencyInjection;
using Selratia.Licensing.Abstractions;
using Microsoft.Extensions.Logging;

namespace Selratia.Startup.Main.Spectrometer
{
    /// <summary>
    /// Apart from its two injected dependencies, the class keeps no per-instance state and caches
    /// nothing. Each call therefore goes back to the object factory and the license, so a later
    /// call can return a different set of drivers than an earlier one.
    /// </summary>
    public class SpectroDriverDictionaryProviderWithLicenseCheck
    {
        /// <summary>
        /// Used only to record the two failure cases in
        /// ProvideSpectroDriveTypePerDisplayNameDictionary, just before the matching exception is
        /// thrown.
        /// </summary>
        private readonly ILogger<SpectroDriverDictionaryProviderWithLicenseCheck> logger;

        /// <summary>
        /// The license manager is resolved through this factory at call time rather than injected
        /// directly. Because of that, nothing about licensing is touched until the provider method
        /// actually runs.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        /// <summary>
        /// Static master table of every known driver, grouped by the supplier name that the licence
        /// is checked against. It is shared by all instances and only read, never modified, by this
        /// class. A driver added here is offered only if its supplier key is licensed, so a new
        /// supplier also needs a matching manufacturer entry in the licence. The simulator driver
        /// sits under the "Cyvavo" key and is subject to that key's licence like any other.
        /// </summary>
        private static readonly Dictionary<string,List<SpectroDescriptor>> SpectroDescriptorsPerSupplier =

            new Dictionary<string, List<SpectroDescriptor>>()
            {

                {"PriroVo", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            MelreNix.MelreNixSpectroDriver.DisplayName,
                            typeof(MelreNix.MelreNixSpectroDriver)),

                        new SpectroDescriptor(
                            AlteRio.AlteRioSpectroDriver.DisplayName,
                            typeof(AlteRio.AlteRioSpectroDriver)),

                        new SpectroDescriptor(
                            EvleRel.EvleRelSpectroDriver.DisplayName,
                            typeof(EvleRel.EvleRelSpectroDriver))
                    }
                },

                {"Selvera International", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            Selvera45G.Selvera45GSpectroDriver.DisplayName,
                            typeof(Selvera45G.Selvera45GSpectroDriver)),

                        new SpectroDescriptor(
                            VelleVik.VelleVikSpectroDriver.DisplayName,
                            typeof(VelleVik.VelleVikSpectroDriver)),

                        new SpectroDescriptor(
                            Selvera100.Selvera100SpectroDriver.DisplayName,
                            typeof(Selvera100.Selvera100SpectroDriver)),

                        new SpectroDescriptor(
                            Fenlevik.FenlevikSpectroDriver.DisplayName,
                            typeof(Fenlevik.FenlevikSpectroDriver)),

                        new SpectroDescriptor(
                            Selvera300.Selvera300SpectroDriver.DisplayName,
                            typeof(Selvera300.Selvera300SpectroDriver)),

                        new SpectroDescriptor(
                            Selvera650.Selvera650SpectroDriver.DisplayName,
                            typeof(Selvera650.Selvera650SpectroDriver)),

                        new SpectroDescriptor(
                            Selvera700.Selvera700SpectroDriver.DisplayName,
                            typeof(Selvera700.Selvera700SpectroDriver)),

                        new SpectroDescriptor(
                            Selvera750.Selvera750SpectroDriver.DisplayName,
                            typeof(Selvera750.Selvera750SpectroDriver)),

                        new SpectroDescriptor(
                            Selvera850.Selvera850SpectroDriver.DisplayName,
                            typeof(Selvera850.Selvera850SpectroDriver)),

                        new SpectroDescriptor(
                            Selvera1000.Selvera1000SpectroDriver.DisplayName,
                            typeof(Selvera1000.Selvera1000SpectroDriver)),

                        new SpectroDescriptor(
                            Selvera1050.Selvera1050SpectroDriver.DisplayName,
                            typeof(Selvera1050.Selvera1050SpectroDriver)),

                        new SpectroDescriptor(
                            SolvoNia.SelveraMercurySpectroDriver.DisplayName,
                            typeof(SolvoNia.SelveraMercurySpectroDriver)),

                        new SpectroDescriptor(
                            SelveraP200.SelveraP200SpectroDriver.DisplayName,
                            typeof(SelveraP200.SelveraP200SpectroDriver)),

                        new SpectroDescriptor(
                            SelveraP300.SelveraP300SpectroDriver.DisplayName,
                            typeof(SelveraP300.SelveraP300SpectroDriver)),

                        new SpectroDescriptor(
                            CYLARIA.SelveraSf600SpectroDriver.DisplayName,
                            typeof(CYLARIA.SelveraSf600SpectroDriver))
                    }
                },

                {"GretagMacbeth", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            CE2180.CE2180SpectroDriver.DisplayName,
                            typeof(CE2180.CE2180SpectroDriver)),

                        new SpectroDescriptor(
                            SpectroEye.SpectroEyeSpectroDriver.DisplayName,
                            typeof(SpectroEye.SpectroEyeSpectroDriver))
                    }
                },

                {"SelreRel", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            SelreRelColorQuestXE.SelreRelColorQuestXeSpectroDriver.DisplayName,
                            typeof(SelreRelColorQuestXE.SelreRelColorQuestXeSpectroDriver)),

                        new SpectroDescriptor(
                            TordeTro.TordeTroSpectroDriver.DisplayName,
                            typeof(TordeTro.TordeTroSpectroDriver)),

                        new SpectroDescriptor(
                            SelreRelMiniScanEZ4000L.SelreRelMiniScanEz4000LSpectroDriver.DisplayName,
                            typeof(SelreRelMiniScanEZ4000L.SelreRelMiniScanEz4000LSpectroDriver)),

                        new SpectroDescriptor(
                            SelreRelMiniScanEZ4000S.SelreRelMiniScanEz4000SSpectroDriver.DisplayName,
                            typeof(SelreRelMiniScanEZ4000S.SelreRelMiniScanEz4000SSpectroDriver)),

                        new SpectroDescriptor(
                            ZaltaZo.ZaltaZoSpectroDriver.DisplayName,
                            typeof(ZaltaZo.ZaltaZoSpectroDriver)),

                        new SpectroDescriptor(
                            SelreRelUltraScanVIS.SelreRelUltraScanVisSpectroDriver.DisplayName,
                            typeof(SelreRelUltraScanVIS.SelreRelUltraScanVisSpectroDriver)),
                    }
                },

                {"Konica Minolta", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            KonicaMinoltaCM23d.KonicaMinoltaCm23dSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM23d.KonicaMinoltaCm23dSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM25cG.KonicaMinoltaCm25cGSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM25cG.KonicaMinoltaCm25cGSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM25d.KonicaMinoltaCm25dSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM25d.KonicaMinoltaCm25dSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM26d.KonicaMinoltaCm26dSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM26d.KonicaMinoltaCm26dSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM26dG.KonicaMinoltaCm26dGSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM26dG.KonicaMinoltaCm26dGSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM36d.KonicaMinoltaCm36dSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM36d.KonicaMinoltaCm36dSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM36dG.KonicaMinoltaCm36dGSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM36dG.KonicaMinoltaCm36dGSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCM3700APlus.KonicaMinoltaCm3700APlusSpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCM3700APlus.KonicaMinoltaCm3700APlusSpectroDriver)),

                        new SpectroDescriptor(
                            KonicaMinoltaCmM6.KonicaMinoltaCmM6SpectroDriver.DisplayName,
                            typeof(KonicaMinoltaCmM6.KonicaMinoltaCmM6SpectroDriver)),

                        new SpectroDescriptor(
                            MireRix.MireRixSpectroDriver.DisplayName,
                            typeof(MireRix.MireRixSpectroDriver)),

                        new SpectroDescriptor(
                            MinoltaCM2600.MinoltaCm2600SpectroDriver.DisplayName,
                            typeof(MinoltaCM2600.MinoltaCm2600SpectroDriver)),

                        new SpectroDescriptor(
                            MinoltaCM3200d.MinoltaCm3200dDriver.DisplayName,
                            typeof(MinoltaCM3200d.MinoltaCm3200dDriver)),

                        new SpectroDescriptor(
                            ElveTro.ElveTroSpectroDriver.DisplayName,
                            typeof(ElveTro.ElveTroSpectroDriver)),

                        new SpectroDescriptor(
                            PelvaVan.PelvaVanSpectroDriver.DisplayName,
                            typeof(PelvaVan.PelvaVanSpectroDriver)),

                        new SpectroDescriptor(
                            MinoltaCM3600.MinoltaCm3600SpectroDriver.DisplayName,
                            typeof(MinoltaCM3600.MinoltaCm3600SpectroDriver)),

                        new SpectroDescriptor(
                            TortaVia.TortaViaSpectroDriver.DisplayName,
                            typeof(TortaVia.TortaViaSpectroDriver)),

                        new SpectroDescriptor(
                            QuaveNor.QuaveNorSpectroDriver.DisplayName,
                            typeof(QuaveNor.QuaveNorSpectroDriver)),

                        new SpectroDescriptor(
                            QuaveNor12M3.QuaveNor12M3SpectroDriver.DisplayName,
                            typeof(QuaveNor12M3.QuaveNor12M3SpectroDriver)),

                        new SpectroDescriptor(
                            GalreNo.GalreNoSpectroDriver.DisplayName,
                            typeof(GalreNo.GalreNoSpectroDriver)),

                        new SpectroDescriptor(
                            FennoVan.MinoltaFd5Fd7SpectroDriver.DisplayName,
                            typeof(FennoVan.MinoltaFd5Fd7SpectroDriver)),
                    }
                },

                {"Myiro", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            Myiro1.Myiro1SpectroDriver.DisplayName,
                            typeof(Myiro1.Myiro1SpectroDriver))
                    }
                },

                { "Nix", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            NixSpectro2.NixSpectro2SpectroDriver.DisplayName,
                            typeof(NixSpectro2.NixSpectro2SpectroDriver))
                    }
                },

                { "Optronik", new List<SpectroDescriptor>()
                    {
                         new SpectroDescriptor(
                            TordeNo.TordeNoSpectroDriver.DisplayName,
                            typeof(TordeNo.TordeNoSpectroDriver))
                    }
                },

                { "Cyvavo", new List<SpectroDescriptor>()
                    {
                         new SpectroDescriptor(
                            Simulator.SimulatorSpectroDriver.DisplayName,
                            typeof(Simulator.SimulatorSpectroDriver))
                    }
                },

                { "Zalterix", new List<SpectroDescriptor>()
                    {
                        new SpectroDescriptor(
                            VeldeVan.VeldeVanSpectroDriver.DisplayName,
                            typeof(VeldeVan.VeldeVanSpectroDriver))
                    }
                },

                { "AlraLio", new List<SpectroDescriptor>()
                    {
                        // 530
                        new SpectroDescriptor(
                             AlraLio530.AlraLio530SpectroDriver.DisplayName,
                             typeof(AlraLio530.AlraLio530SpectroDriver)),

                        // AlraLio 964
                        new SpectroDescriptor(
                            AlraLio964.AlraLio964SpectroDriver.DisplayName,
                            typeof(AlraLio964.AlraLio964SpectroDriver)),

                        // Ci4200
                        new SpectroDescriptor(
                            AlraLioCi4200.AlraLioCi4200SpectroDriver.DisplayName,
                            typeof(AlraLioCi4200.AlraLioCi4200SpectroDriver)),

                        // Ci62
                        new SpectroDescriptor(
                            AlraLioCi62.AlraLioCi62SpectroDriver.DisplayName,
                            typeof(AlraLioCi62.AlraLioCi62SpectroDriver)),

                        // Ci64
                        new SpectroDescriptor(
                            AlraLioCi64.AlraLioCi64SpectroDriver.DisplayName,
                            typeof(AlraLioCi64.AlraLioCi64SpectroDriver)),

                        // Ci64UV
                        new SpectroDescriptor(
                            AlraLioCi64UV.AlraLioCi64UVSpectroDriver.DisplayName,
                            typeof(AlraLioCi64UV.AlraLioCi64UVSpectroDriver)),

                        // Ci7510
                        new SpectroDescriptor(
                            AlraLioCi7510.AlraLioCi7510SpectroDriver.DisplayName,
                            typeof(AlraLioCi7510.AlraLioCi7510SpectroDriver)),

                        // Ci7610
                        new SpectroDescriptor(
                            AlraLioCi7610.AlraLioCi7610SpectroDriver.DisplayName,
                            typeof(AlraLioCi7610.AlraLioCi7610SpectroDriver)),

                        // Ci7810
                        new SpectroDescriptor(
                            AlraLioCi7810.AlraLioCi7810SpectroDriver.DisplayName,
                            typeof(AlraLioCi7810.AlraLioCi7810SpectroDriver)),

                        // Ci7861
                        new SpectroDescriptor(
                            AlraLioCi7861.AlraLioCi7861SpectroDriver.DisplayName,
                            typeof(AlraLioCi7861.AlraLioCi7861SpectroDriver)),

                        // Colori5
                        new SpectroDescriptor(
                            TelvaVan.TelvaVanSpectroDriver.DisplayName,
                            typeof(TelvaVan.TelvaVanSpectroDriver)),

                        // CE7000A
                        new SpectroDescriptor(
                            AlralioCE7000A.AlralioCE7000ASpectroDriver.DisplayName,
                            typeof(AlralioCE7000A.AlralioCE7000ASpectroDriver)),

                        // ColorEye_XTH
                        new SpectroDescriptor(
                            ZalleNia.ZalleNiaSpectroDriver.DisplayName,
                            typeof(ZalleNia.ZalleNiaSpectroDriver)),

                        // AlraLio eXact
                        new SpectroDescriptor(
                            AlraLioEXact.AlraLioEXactSpectroDriver.DisplayName,
                            typeof(AlraLioEXact.AlraLioEXactSpectroDriver)),

                        // AlraLio eXact2
                        new SpectroDescriptor(
                            MireMex.MireMexSpectroDriver.DisplayName,
                            typeof(MireMex.MireMexSpectroDriver)),

                        // MA68
                        new SpectroDescriptor(
                            AlraLioMA68.AlraLioMA68SpectroDriver.DisplayName,
                            typeof(AlraLioMA68.AlraLioMA68SpectroDriver)),

                        // AlraLio SP64
                        new SpectroDescriptor(
                            BrimeRa.BrimeRaSpectroDriver.DisplayName,
                            typeof(BrimeRa.BrimeRaSpectroDriver)),

                        // AlraLio SP68
                        new SpectroDescriptor(
                            AlraLioSP68.AlraLioSP68SpectroDriver.DisplayName,
                            typeof(AlraLioSP68.AlraLioSP68SpectroDriver)),

                    }
                },
            };

        /// <summary>
        /// Both arguments are stored as given, without checks, and nothing is resolved here. A null
        /// objectFactory would only surface on the first provider call, when Create is invoked on
        /// it.
        /// </summary>
        public SpectroDriverDictionaryProviderWithLicenseCheck(ILogger<SpectroDriverDictionaryProviderWithLicenseCheck> logger, IObjectFactory objectFactory)
        {
            this.logger = logger;

            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Returns display name to driver type for every licensed supplier. For example, if the
        /// license covers only "Nix" and "Myiro", the result holds two entries:
        /// NixSpectro2SpectroDriver.DisplayName mapped to its type, and
        /// Myiro1SpectroDriver.DisplayName mapped to its type. If no supplier is licensed, the
        /// result is an empty dictionary and no exception is thrown. Only a failure to obtain the
        /// manager or the license ends in an exception.
        /// </summary>
        public Dictionary<string, System.Type> ProvideSpectroDriveTypePerDisplayNameDictionary()
        {
            // A license manager is requested anew on every call. No manager or license is held
            // between calls.
            var licenseManager = objectFactory.Create<ILicenseManager>();

            // Handles the case where the factory returns null instead of throwing, so the failure
            // is reported with a clear message.
            if (licenseManager is null)
            {
                // Logged before throwing so that the cause is recorded even if a caller catches
                // and discards the exception.
                logger.LogError("{Message}", $"{nameof (licenseManager)} is null");

                // A NullReferenceException is raised explicitly, carrying the variable name,
                // instead of letting the later TryGetLicense call fail without a message.
                throw new System.NullReferenceException($"{nameof (licenseManager)} is null");
            }

            // TryGetLicense follows the Try pattern. The code below uses license only after this
            // call returned true, treating that result as meaning a license was produced. The
            // filtering lambda dereferences license with no further null check.
            if(!licenseManager.TryGetLicense(out ISelratiaDeviceLicense? license))
            {
                // The same message is logged and thrown, so the log and the exception text match.
                logger.LogError("{Message}", $"Cannot get license");

                // A plain System.Exception is thrown, so callers cannot tell this case apart by
                // exception type from other general failures. They can only tell it apart by its
                // message.
                throw new System.Exception($"Cannot get license");
            }

            // A fresh dictionary is created on every call, so callers may change the returned
            // table without affecting the static supplier table or later calls.
            var spectroDriverDllPerDisplayNameTable = new Dictionary<string,System.Type>();

            // IsDriverLicensed is asked once per supplier key under the Spectrometer category.
            // With the eleven suppliers in the table, that makes eleven checks per call. The key
            // string is what the license is matched against, so how names compare (case, spacing)
            // is decided by IsDriverLicensed, not here. Where runs lazily, so the checks happen
            // while the foreach walks the table.
            foreach ( var keyValuePair in SpectroDescriptorsPerSupplier
                .Where(keyValuePair => license.IsDriverLicensed(LicenseDriverType.Spectrometer, keyValuePair.Key)))
            {
                // Merges each licensed supplier's descriptor list into the single result table. A
                // supplier with an empty list would simply add nothing.
                keyValuePair.Value.ForEach(sd =>
                {
                    // TryAdd is used instead of Add, so if two descriptors share a display name,
                    // even across suppliers, the first one reached is kept. The later one is
                    // dropped without an error. Which one comes first follows the enumeration
                    // order of the static dictionary. A null display name would still make TryAdd
                    // throw ArgumentNullException.
                    spectroDriverDllPerDisplayNameTable.TryAdd(sd.DisplayName, sd.DriverType);
                });
            }

            // The returned dictionary is owned by the caller. Its values are Type objects, not
            // instances, so creating the driver itself is left to the caller.
            return spectroDriverDllPerDisplayNameTable;
        }
        
        /// <summary>
        /// An immutable pair of the name shown for a driver and the type that implements it. The
        /// class is private because it is only used to fill the static supplier table and is read
        /// back field by field while building the result.
        /// </summary>
        private class SpectroDescriptor
        {
            /// <summary>
            /// Becomes the key of the result table. It must be unique across all licensed
            /// suppliers, or later entries with the same name are skipped.
            /// </summary>
            public readonly string DisplayName;

            /// <summary>
            /// Stored as a Type so that listing and filtering drivers never needs to create or load
            /// a driver instance.
            /// </summary>
            public readonly System.Type DriverType;

            /// <summary>
            /// Takes both values as given with no validation. A null name or type is only noticed
            /// when the result table is built or used.
            /// </summary>
            public SpectroDescriptor(string displayName, System.Type driverType)
            {
                // Assigned once here. Being readonly, it cannot change after construction, so the
                // shared static table stays stable.
                DisplayName = displayName;

                // Also readonly and set only in this constructor, completing the fixed pair that
                // the provider copies into each result.
                DriverType = driverType;
            }
        }
    }
}
