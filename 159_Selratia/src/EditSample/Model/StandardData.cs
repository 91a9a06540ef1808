using Selratia.Biz.Interfaces;
using Selratia.Utils;

namespace Selratia.EditSample.Model
{
    /// <summary>
    /// Model (data) class for the Standard
    /// </summary>
    public class StandardData : DataModel
    {
        private Biz.Interfaces.IStandard _standard;
        private bool hasChanged = false;
        private bool ignoreVisibility;

        public StandardData(Biz.Interfaces.IStandard standard)
        {
            // Editing acts on the standard's Fulltone when it has one, otherwise on the standard
            // itself. A null standard throws NullReferenceException.
            _standard = standard.Fulltone ?? standard;
        }

        /// <summary>
        /// Sets all the settings for the standard on which the control acts
        /// This function is used for NewStandard and EditStandard Tasks
        /// </summary>
        public Biz.Interfaces.IStandard Standard
        {
            get { return _standard; }
            set
            {
                _standard = value;
                hasChanged = true;
                FireValueChanged(_standard);
            }
        }

        public bool IgnoreVisibility
        {
            get { return ignoreVisibility; }
            set { ignoreVisibility = value; }
        }

        /// <summary>
        /// Save the standard in db
        /// </summary>
        public void Save()
        {
            if (_standard != null)
            {
                // Contrast is recalculated before saving, so the stored value matches the current
                // data.
                Standard.CalculateContrast();
                _standard.Save();
                // HasChanged stays true after a save. Only Reload clears it.
                hasChanged = true;
            }
        }

        public void Reload()
        {
            // The cached business object is dropped, so the next load of this OID reads it again.
            if (_standard != null)
                Selratia.BusinessObject.ColibriBusinessObjectFactory.RemoveFromCache(_standard.OID);

            hasChanged = false;
        }

        public bool HasChanged
        {
            get { return hasChanged; }
        }
    }
}
