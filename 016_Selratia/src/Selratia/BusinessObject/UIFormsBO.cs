/*
 * Holds the dataset of stored UI layout settings and exposes one typed set per table: forms,
 * grids, splitters, columns, bar docks and plain name/value settings. A process-wide instance is
 * loaded lazily from UIForms.xml under the user configuration path; if that fails, an empty
 * instance is used. SaveToDefaultFile writes back to the same file name. The sets are created in
 * Init over the dataset's tables, so each set property is null until Init has run.
 */
using System;
using System.IO;
using Selratia.Biz.Datasets;
using System.Diagnostics.CodeAnalysis;
using log4net;
using Selratia.Domain.Constants;
using Selratia.Domain.WinForms.Services;

#pragma warning disable

namespace Selratia.BusinessObject
{
    public class UIFormsBO : BaseBO<UIFormsDS>
    {

        /// <summary>
        /// Shared instance built on first access of DefaultInstance.
        /// </summary>
        private static UIFormsBO defaultInst = null;

        protected FormKeeperSet formKeeperSet;
        protected GridKeeperSet gridKeeperSet;
        protected SplitterKeeperSet splitterKeeperSet;
        protected ColumnKeeperSet columnKeeperSet;
        protected UISettingsSet uISettingsSet;
        protected BarDockKeeperSet barDockKeeperSet;

		/// <summary>
		/// Builds a new file descriptor on each access from the user configuration path plus
		/// "UIForms.xml"; it is used as the save target.
		/// </summary>
		private SettingsFileType fileType
        {
			get
            {
                return new SettingsFileType(Path.Combine(ColibriPaths.Instance.UserConfigurationPath, "UIForms.xml"));
            }
        }

		public UIFormsBO()
		{
		}

		#region filename constructors
		public UIFormsBO(UIFormsDS dataSet) : base(dataSet)
		{
		}

        /// <summary>
        /// Each set wraps the matching table of the dataset and keeps this object as its parent.
        /// </summary>
        protected override void Init()
        {
            formKeeperSet = new FormKeeperSet(dataSet.FormKeeper, this);
            gridKeeperSet = new GridKeeperSet(dataSet.GridKeeper, this);
            splitterKeeperSet = new SplitterKeeperSet(dataSet.SplitterKeeper, this);
            columnKeeperSet = new ColumnKeeperSet(dataSet.ColumnKeeper, this);
            uISettingsSet = new UISettingsSet(dataSet.UISettings, this);
            barDockKeeperSet = new BarDockKeeperSet(dataSet.BarDockKeeper, this);
        }

        public static UIFormsBO CreateFromDefaultFile()
        {
            return CreateFromFile(ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.UserConfigurationPath, "UIForms.xml"));
        }

        /// <summary>
        /// Reads the whole XML file into a new dataset before the wrapper is built; read errors
        /// propagate to the caller.
        /// </summary>
        public static UIFormsBO CreateFromFile(string filename)
        {
            UIFormsDS TDDataSet = new UIFormsDS();
            TDDataSet.ReadXml(filename);
            return new UIFormsBO(TDDataSet);
        }
        #endregion

        #region file save methods
        public void SaveToDefaultFile()
		{
			SaveToFile(fileType);
		}
		#endregion

		public static UIFormsBO DefaultInstance
		{
			get
			{
				// Double-checked: the null test is repeated inside the lock, so two threads racing
				// past the first test build only one instance.
				if (defaultInst == null)
				{
                    lock (typeof(UIFormsBO))
                    {
                        if (defaultInst == null)
                        {
                            try
                            {
                                defaultInst = CreateFromDefaultFile();
                            }
                            catch(FileNotFoundException)
                            {
                                // A missing settings file is expected on first run and yields an
                                // empty instance without logging.
                                defaultInst = new UIFormsBO();
                            }
                            catch(Exception ex)
                            {
                                // Any other load failure is logged, and an empty instance is used
                                // so that callers always receive a non-null object.
                                LogManager.GetLogger(typeof (UIFormsBO)).Error(ex.Message, ex);
                                defaultInst = new UIFormsBO();
                            }
                        }
                    }
                }
				return defaultInst;
			}
		}

        public FormKeeperSet FormKeeperSet
        {
            get { return formKeeperSet; }
        }

        public GridKeeperSet GridKeeperSet
        {
            get { return gridKeeperSet; }
        }

        public SplitterKeeperSet SplitterKeeperSet
        {
            get { return splitterKeeperSet; }
        }

        public ColumnKeeperSet ColumnKeeperSet
        {
            get { return columnKeeperSet; }
        }

        public UISettingsSet UISettingsSet
        {
            get { return uISettingsSet; }
        }

        public BarDockKeeperSet BarDockKeeperSet
        {
            get { return barDockKeeperSet; }
        }
    }
}
