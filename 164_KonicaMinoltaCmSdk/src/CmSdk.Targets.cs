using System.Collections.Generic;
using Konicaminolta;

namespace KonicaMinoltaCmSdk
{
    /// <summary>
    /// The instrument's stored groups, targets (standards), samples and target tolerances. No
    /// instrument is ever connected here (see CmSdk.cs), so every call fails, reports that none is
    /// connected and leaves empty results.
    /// </summary>
    public partial class CmSdk
    {
        /// <summary>
        /// The instrument's tolerance ids, as the drivers pass them in <see cref="ToleranceData.Tolerance"/>
        /// keys and in the id lists of <see cref="GetToleranceForTarget"/>. The SDK numbers them
        /// negatively; the values are those the drivers' own attribute mappings use.
        /// </summary>
        public enum CmToleranceId
        {
            // Ids the drivers name but whose SDK numbers they never show; kept clear of the
            // negative SDK ids.
            UOpacity = 1,

            UL = -1,
            Ua = -2,
            Ub = -3,
            UC = -4,
            Uh = -5,
            UX = -9,
            UY = -10,
            UZ = -11,
            UGloss = -20,
            CIELab_dE = -22,
            DCMC = -23,
            DE94 = -24,
            DE2000 = -25,
            DEhunter = -26,

            // Ids of other SDK versions with no equal above; their SDK numbers are shown by no code,
            // so they are kept clear of the negative ids and of each other.
            CMFU_LIMIT_TOL_ID_Lh = 101,
            CMFU_LIMIT_TOL_ID_ah = 102,
            CMFU_LIMIT_TOL_ID_bh = 103,
            CMFU_LIMIT_TOL_ID_x = 104,
            CMFU_LIMIT_TOL_ID_y = 105,
            CMFU_LIMIT_TOL_ID_Ch = 106,
            CMFU_LIMIT_TOL_ID_T = 107,
            CMFU_LIMIT_TOL_ID_WI = 108,
            CMFU_LIMIT_TOL_ID_YI = 109,
            CMFU_LIMIT_TOL_ID_NO = 110,
            CMFU_LIMIT_TOL_ID_BB = 111,
            CMFU_LIMIT_TOL_ID_CIEWD = 112,
            CMFU_LIMIT_TOL_ID_DE_ISO2470 = 113,
            CMFU_LIMIT_TOL_ID_BI = 114,
            CMFU_LIMIT_TOL_ID_Seme = 115,
            CMFU_LIMIT_TOL_ID_MI = 116,
            CMFU_LIMIT_TOL_ID_SD = 117,
            CMFU_LIMIT_TOL_ID_BrightnessY = 118,
            Plaque = 119,
            YIF0313 = 120,
            TaylorKuehniDE = 121,
            ISO5017_10 = 122,
            AverageLStaraStardEbStar2000 = 123,
            AverageLStaraStardEbStar94 = 124,
            AverageLStaraStarbStarCMC = 125,
            AverageLStarbStarHue = 126,
            AverageLStaraStarbStarH = 127,
            AverageLStaraStarbStarCE1976 = 128,
            AverageLStaraStarbStarC = 129,
            AverageLStaraStarbStar = 130,
            LStarA = 131,
            LabToXYZMode0TaylorKuehniDE = 132,
            ColorCodeNumber = 133,
            ColorCodeCharacter = 134,
            ColorName = 135,
            DeltaE = 136,
            Din99 = 137,
            Audi2000 = 138,
            Din6175 = 139,
            L_SP = 140,
            A_SP = 141,
            B_SP = 142,
            C_SP = 143,
            H_SP = 144,
            X_SP = 145,
            Y_SP = 146
        }

        public bool GetMeasurementArea(ref string errorMessage, ref MeasArea measArea, int comPort)
        {
            NotConnected(comPort, out errorMessage);
            return false;
        }

        #region Groups

        /// <summary>The names of all of the instrument's groups.</summary>
        public bool GetAllGroups(out List<string> groupNames, int comPort)
        {
            groupNames = new List<string>();
            return !NotConnected(comPort);
        }

        /// <summary>The numbers of the groups in use.</summary>
        public bool GetActiveGroup(out List<int> groupNumbers, int comPort)
        {
            groupNumbers = new List<int>();
            return !NotConnected(comPort);
        }

        public bool GetGroupName(ref string groupName, int groupNumber, int comPort) => !NotConnected(comPort);

        public bool SetGroupName(int groupNumber, string groupName, int comPort) => !NotConnected(comPort);

        #endregion

        #region Targets

        public bool GetTargetFilter(ref FilterIndex filterIndex, ref List<int> filterList, int comPort) =>
            !NotConnected(comPort);

        public bool SetTargetFilter(FilterIndex filterIndex, List<int> filterList, int comPort) =>
            !NotConnected(comPort);

        /// <summary>The numbers of the stored targets the current filter lets through.</summary>
        public bool GetTargetNumberList(out List<int> targetNumbers, int comPort)
        {
            targetNumbers = new List<int>();
            return !NotConnected(comPort);
        }

        /// <summary>The newer form of <see cref="GetTargetNumberList"/>.</summary>
        public bool GetTargetNumberList2(out List<int> targetNumbers, int comPort)
        {
            targetNumbers = new List<int>();
            return !NotConnected(comPort);
        }

        /// <summary>Fills the given pack with the stored target of that number.</summary>
        public bool GetTargetDataPack(int targetNumber, TargetDataPack targetDataPack, int comPort) =>
            !NotConnected(comPort);

        /// <summary>Stores the pack as the target of that number.</summary>
        public bool SetTargetData(TargetDataPack targetDataPack, int targetNumber, int comPort) =>
            !NotConnected(comPort);

        /// <summary>Deletes the target of that number; -1 deletes all stored targets.</summary>
        public bool DeleteTargetData(int targetNumber, int comPort) => !NotConnected(comPort);

        /// <summary>The observer and illuminant of the instrument's illuminant/observer slot (0 or 1).</summary>
        public bool GetObserverAndIlluminant(int numObsIll, ref Observer observer, ref Illuminant illuminant,
            int comPort) => !NotConnected(comPort);

        #endregion

        #region Tolerances

        /// <summary>Stores the tolerances of a target for one illuminant/observer slot and data form.</summary>
        public bool SetToleranceForTarget(int targetNumber, int numObsIll, DataForm dataForm,
            ToleranceData toleranceData, int comPort) => !NotConnected(comPort);

        /// <summary>Fills the given tolerances of a target with those of the ids asked for.</summary>
        public bool GetToleranceForTarget(int targetNumber, int numObsIll, DataForm dataForm,
            ToleranceData toleranceData, List<CmToleranceId> toleranceIds, int comPort) => !NotConnected(comPort);

        #endregion

        #region Samples

        public bool GetSampleCount(out int sampleCount, int comPort)
        {
            sampleCount = 0;
            return !NotConnected(comPort);
        }

        /// <summary>Fills the given pack with the stored sample of that number.</summary>
        public bool GetSampleDataPack(int sampleNumber, SampleDataPack sampleDataPack, int comPort) =>
            !NotConnected(comPort);

        /// <summary>Deletes the sample of that number; -1 deletes all stored samples.</summary>
        public bool DeleteSampleData(int sampleNumber, int comPort) => !NotConnected(comPort);

        #endregion
    }
}
