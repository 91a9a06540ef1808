/*
 * Holds the process-wide persistence manager and the steps that build, replace, drop and rebuild
 * it. Init either adopts a manager it is given or builds a database-backed one from a connection
 * string, which a command-line value can override. Both Init paths make sure the result strategies
 * are set up once. The Instance getter prefers a manager bound to the current context, then falls
 * back to the static one, and throws when neither exists outside manual tinting. A lazily built
 * DataSet of fixed spectrum conditions and slots is also cached here.
 */
using System;

using Selratia.Domain;

using Selratia.Biz.Datasets;

using Selratia.Spectrometer.Abstractions.Constants;

using Selratia.BusinessObject;

using Selratia.Data.Core;

using Selratia.DataLayer;

namespace Selratia.BusinessLayer
{
	public abstract class SelratiaPersistenceManager
	{
	    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger (typeof (SelratiaPersistenceManager));
		#region properties
		public static Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager Instance
		{
			get
			{
			    // A context-dependent manager, when present, wins over the static one and is
			    // returned even if Init never ran.
			    var contextSpecificInstance =  ColorQualityForRecipeEditPersistenceManagerProvider.ContextDependentManager.Value;
			    if (contextSpecificInstance != null)
			    {
				    return contextSpecificInstance;
			    }

			    // In manual tinting a missing manager does not throw, and null is returned, so
			    // callers in that mode get null back.
			    if (instance == null && !Domain.ExecutionContexts.ManualTintingContext.IsManualTinting)
			    {
				    throw new System.ApplicationException ("PersistenceManager not initialized!");
			    }

			    return instance;
			}
		}


		/// <summary>
		/// Replaces the static manager as given, with no lock and no connection-string check. The
		/// old manager is not disposed here; Clear is the path that disposes one.
		/// </summary>
		public static void Init(Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager otherInstance)
		{
			instance = otherInstance;
			// InitDone guards the setup so the three strategies are registered only once,
			// whichever Init overload runs first.
			if (!Services.Enumerations.ResultStrategy.InitDone ())
			{
				Services.Enumerations.ResultStrategy.InitStrategies (new Selratia.BusinessObject.ResultStrategyAll (),
				                                            new Selratia.BusinessObject.ResultStrategyLast (),
				                                            new Selratia.BusinessObject.ResultStrategyAverage ());
			}
		}

		public static void Init (string connectionString)
		{
			Init (connectionString, false);
		}

		/// <summary>
		/// suppressEndInit set to true leaves the ConnectionString singleton between BeginInit and
		/// EndInit when this method returns.
		/// </summary>
		public static void Init (string connectionString, bool suppressEndInit)
		{
			// A non-empty command-line connection string overrides the argument. Both the rebuild
			// test and the URL adjustment below then act on the command-line value.
			if (Selratia.Biz.AppState.CmdLine.CmdLineArgsController.Instance.Args != null && !String.IsNullOrEmpty(Selratia.Biz.AppState.CmdLine.CmdLineArgsController.Instance.Args.ConnectionString))
			{
				connectionString = Selratia.Biz.AppState.CmdLine.CmdLineArgsController.Instance.Args.ConnectionString;
			}
			
			// Checked outside the lock so that callers with an unchanged string skip locking. It
			// is checked again inside the lock so that only one of several racing callers builds a
			// new manager.
			if (instance == null || connectionString != instance.ConnectionString)
			{
				lock (typeof (SelratiaPersistenceManager))
				{
					if (instance == null || connectionString != instance.ConnectionString)
					{
						if (!string.IsNullOrEmpty(connectionString) && connectionString.Substring(0, 4) == "http" && !connectionString.EndsWith("/WebApiDbAccess"))
						{
							connectionString = connectionString.TrimEnd('/') + "/WebApiDbAccess";
						}

                        // The business object cache is cleared and BeginInit is called before the
                        // new manager connects, so cached objects from the previous connection are
                        // not carried over.
                        Selratia.BusinessObject.ColibriBusinessObjectFactory.ClearCache(false);
                        ConnectionString.Instance.BeginInit();
						var dbSelratiaPersistenceManager = new DBColibriPersistenceManager();
						dbSelratiaPersistenceManager.InitWithConnectionString(connectionString);
						if (!suppressEndInit)
						{
							ConnectionString.Instance.EndInit();
						}

						// The manager is published only after InitWithConnectionString returns. If
						// that call throws, the previous manager stays in place, although the
						// cache has already been cleared and BeginInit already called.
						instance = dbSelratiaPersistenceManager;
					}
				}
			}

			// This runs on every call, even when the existing manager was kept.
			if (!Services.Enumerations.ResultStrategy.InitDone ())
			{
				Services.Enumerations.ResultStrategy.InitStrategies (new Selratia.BusinessObject.ResultStrategyAll (),
				                                            new Selratia.BusinessObject.ResultStrategyLast (),
				                                            new Selratia.BusinessObject.ResultStrategyAverage ());
			}
		}

		/// <summary>
		/// Does nothing when no manager is set. Otherwise it disposes the manager and nulls the
		/// field, so IsInitialized becomes false.
		/// </summary>
		public static void Clear()
		{
			if (instance != null)
			{
			    // All SqlClient connection pools are flushed first, so connections opened
			    // afterwards are new rather than reused from the pool.
			    Microsoft.Data.SqlClient.SqlConnection.ClearAllPools();
				instance.Dispose();
				instance = null;
			}
		}

		public static void Reconnect()
		{
			// The string is read before Clear nulls the field. Because it is read through
			// Instance, it comes from a context-dependent manager when one is present, and it
			// throws when nothing is initialized outside manual tinting.
			string connectionString = Instance.ConnectionString;
			Clear();
			// Init applies the command-line override again, so that value wins over the string
			// read above.
			Init(connectionString);
		}


		/// <summary>
		/// Returns true when no static manager is set, or when there is no principal or no user id.
		/// Each of those cases is logged. It returns false only when both checks pass.
		/// </summary>
		public static bool CurrentlyOffline()
		{
			if (!IsInitialized)
			{
				Log.Info ("no init yet or init failed -> sync database");
				return true;
			}

			var appState = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState> ();
			if (appState.Principal == null || String.IsNullOrEmpty(appState.GetUserId()))
			{
                Log.Info ("no principal -> sync database");
                return true;
			}

			return false;
		}

		public static bool IsInitialized
		{
			// Looks only at the static field and ignores any context-dependent manager the
			// Instance getter would return.
			get { return instance != null; }
		}
		#endregion




		/// <summary>
		/// Builds the DataSet on the first call and returns the same object on every later call. A
		/// change a caller makes to it is therefore seen by all later callers. There is no lock, so
		/// two first calls running at once can each build a DataSet.
		/// </summary>
		public static Selratia.Biz.Datasets.SpectrumConditionsDS GetAllSlotsSpectrumConditionsDS()
		{
			if (ALL_SLOTS_SPECTRUM_CONDITIONS != null)
			{
				return ALL_SLOTS_SPECTRUM_CONDITIONS;
			}
			
			
			// Nine condition rows are added with fixed GUIDs and geometries, and empty or zero
			// values in every other column. The order in which they are added matters, because the
			// slots below pick their conditions by row index.
			Selratia.Biz.Datasets.SpectrumConditionsDS ds = new Selratia.Biz.Datasets.SpectrumConditionsDS();

			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{9D124FFE-1F2E-44AA-910D-B77E1E705DCF}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);

			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{14B19A9A-635A-46a8-9337-A7552CF5F8C5}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);

			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{28C0DF3E-1639-4C23-A984-893069B17191}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_45_0.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);


			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{E9BCBA89-75A3-4BD9-8F45-380CA3BD1D5C}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Transmission",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_TRANSMISSION.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);


			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{A1F19CDE-6BCE-4080-9B3A-799025124303}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA3_Circular.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);


			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{76620DF0-06BA-4413-B795-31856349D1CD}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA4_Circular.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);


			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{45F1A8E3-2990-4dcb-ABD4-D178565BBBE1}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA5_Planar.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);


			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{5658CEA9-8512-4468-AA8B-D3ACDD4E228E}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.Wildcard.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);


			ds.SpectrumConditions.AddSpectrumConditionsRow
				(
				new Guid ("{60C3CAB7-64BB-475b-9681-CC6E2DB56BB5}"),//guid!!!!!!! BUG: hard coded for caching purposes
				"Reflectance",//type
				Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_MA6_Planar.Code,//geometry
				"",
				0,
				0,
				0,
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				0,
				0
				);



			// Each slot takes the condition row at the current index, then the index moves on.
			// Slot 1 gets row 0 (the D8 geometry), slot 8 gets row 7 (Wildcard), and slot 9 gets
			// row 8 (MA6 Planar). Adding or reordering conditions shifts every slot after that
			// point.
			int conditionsPointer = 0;

			ds.Slot.AddSlotRow
				(
				new Guid ("{2B9477D0-74ED-4222-A541-779C1B46E7CE}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				1
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{EA9C55DF-9AA1-4566-B995-3EBC885291E9}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				2
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{C578B10C-C7E9-4966-99D5-3AEF9B79CB3C}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				3
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{818D6742-0A83-4843-ACA2-BE5BA47E21AF}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				4
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{5A93C2EA-5CF2-4f46-A8E8-B1092ED5A99C}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				5
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{E3E24BAF-02D4-4f8d-BB1C-2BB831344461}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				6
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{62EEBA77-1D6F-4692-AB42-5DDA7691EB88}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				7
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{DE7AF896-538E-4d08-978A-F188F291793C}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				8
				);
			conditionsPointer++;

			ds.Slot.AddSlotRow
				(
				new Guid ("{73262673-C9B4-4ec0-A7E9-D7CA50B4B5DB}"),//guid!!!!!!! BUG: hard coded for caching purposes
				ds.SpectrumConditions[conditionsPointer],
				ds.SpectrumConditions[conditionsPointer].Geometry,
				true,
				9
				);

			// Cached only after both tables are complete, so a call that throws partway leaves the
			// cache empty and the next call rebuilds it.
			ALL_SLOTS_SPECTRUM_CONDITIONS = ds;
			return ds;
		}

		/// <summary>
		/// Protected, so only subclasses can construct it; every other member here is static.
		/// </summary>
		protected SelratiaPersistenceManager()
		{
		}

		/// <summary>
		/// Set by either Init overload and nulled by Clear. The Instance getter reads it only when
		/// no context-dependent manager is present.
		/// </summary>
		private static Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager instance;
        /// <summary>
        /// Null until GetAllSlotsSpectrumConditionsDS first finishes. Nothing here resets it, so
        /// Clear and Reconnect keep the cached DataSet.
        /// </summary>
        private static Selratia.Biz.Datasets.SpectrumConditionsDS ALL_SLOTS_SPECTRUM_CONDITIONS;
	}
}
