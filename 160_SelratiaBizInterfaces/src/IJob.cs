/*
 * Describes a quality-control job as a folder that also carries custom properties: owner and
 * partners, life-cycle status, substrate, white base, slot, dependent standards with their
 * results, physical samples, job limits, template flags and notification data. Many mutators come
 * in overload sets that differ by a doSave flag or by include flags. Some of them return an
 * IResultSequence, such as setting the substrate or adding a dependent standard or physical
 * sample. Pass state is exposed three ways: an override set through SetOverridePassed, a
 * calculated value and a display value, with CalculatePassedInfo as a separate method.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

namespace Selratia.Biz.Interfaces
{
	public interface IJob : IFolder, ICustomPropertyContainer
	{
		IJobReportInfo JobReportInfo { get; set; }
		
		/// <summary>
		/// JobOwner is a single partner set directly. The wider partner set can only be read
		/// through PartnerEnum and is changed through AddPartner and RemovePartner.
		/// </summary>
		IPartner JobOwner { get; set; }
		IEnumerator<IPartner> PartnerEnum { get; }
		void AddPartner(IPartner partner);
		void RemovePartner(IPartner partner);
		
		Selratia.Domain.Interfaces.Biz.ILifeCycleStatus Status { get; set; }
	
		/// <summary>
		/// Substrate has only a getter and is changed through SetSubstrate, whose two overloads
		/// differ by a doSave flag and both return an IResultSequence.
		/// </summary>
		ISubstrate Substrate { get; }
		IStandard WhiteBase { get; set; }
		string QCMethodName { get; set; }
		IResultSequence SetSubstrate(ISubstrate substrate);
		IResultSequence SetSubstrate(ISubstrate substrate, bool doSave);

		ISlot Slot { get; set; }
		
		/// <summary>
		/// Dependent standards are readable both as an enumerator and as an IList. Adding one
		/// returns an IResultSequence, removing one returns nothing, and each has a doSave
		/// overload. MoveDependentStandard and ReorderStandards further down change their order.
		/// </summary>
		IEnumerator<IDependentStandard> DependentStandardEnum { get; }
        IList<IDependentStandard> DependentStandardList { get; }
        IResultSequence AddDependentStandard(IDependentStandard dependentStandard);
        IResultSequence AddDependentStandard(IDependentStandard dependentStandard, bool doSave);
        void RemoveDependentStandard(IDependentStandard dependentStandard);
        void RemoveDependentStandard(IDependentStandard dependentStandard, bool doSave);

        Selratia.Domain.Interfaces.Biz.IPassed PassedAttribute { get; set; }
        /// <summary>
        /// GetIlluminantObserverEnum is scoped to one dependent standard, while
        /// AllIlluminantObserverEnum and AllICoordCalcCondition take no argument.
        /// </summary>
        IEnumerator<IIlluminantObserver> GetIlluminantObserverEnum(IDependentStandard dependentStandard);
        IEnumerator<IIlluminantObserver> AllIlluminantObserverEnum { get; }
        IList<ICoordCalcCondition> AllICoordCalcCondition { get; }

		/// <summary>
		/// A result is looked up here by IStandard, or through the overload further down by the
		/// standard's Guid.
		/// </summary>
		IResult GetResult(IStandard standard);
	
		bool MayEditStandards();

        /// <summary>
        /// Clone has four overloads; the one that also takes includeSamples is declared further
        /// down, next to CalculatePassedInfo.
        /// </summary>
        IJob Clone();
        IJob Clone(bool doSave);
        IJob Clone(bool doSave, bool includeStandards);
        /// <summary>
        /// OverridePassed has no setter, so this method is the only way to set the override pass
        /// state.
        /// </summary>
        void SetOverridePassed(Selratia.Domain.Interfaces.Biz.IPassed overridePassed);
        Selratia.Domain.Interfaces.Biz.IPassed OverridePassed { get; }

        Selratia.Domain.Interfaces.Biz.IPassed CalculatedPassedInfo { get; }
        Selratia.Domain.Interfaces.Biz.IPassed DisplayPassedInfo { get; }
        
        IResultStrategy ResultStrategyAttribute { get; set; }

        /// <summary>
        /// The parameterless InitSlot returns the slot, while the overload further down that takes
        /// a dependent standard returns nothing.
        /// </summary>
        ISlot InitSlot();

        bool MeasureStandard { get; set; }
        bool MeasureBlackWhite { get; set; }
        bool AllowEditSamples { get; set; }
        bool AllowSwapStandard { get; set; }
        bool OmitPostMeasureWindow { get; set; }
        bool SequentialMode { get; set; }
        bool DisplaySequentialMode { get; }
        bool JobBeforeStandardLimits { get; set; }
        bool MultiStandardSamples { get; set; }
        
        // --------------- templates
        bool IsTemplate { get; }
        IJob CreateJobFromTemplate();
        IJob CreateJobFromTemplate(bool includeDesign);

        // --------------- persistent storage: config without assignments ---------------
        BlobQCJobDS BlobQCJobDS { get; }
        bool HasBlobQCJobDS();

		// build KeyValuePairs for colibri formula
		Selratia.Framework.Collections.KeyValuePairs GetJobAttributes(bool useDisplayValue, Func<DateTime?, string> dateTimeToString = null);
	    IList<string> AllTheWarnings { get; }
        IList<string> GetWarnings(bool checkStandards, bool checkLimits, bool checkSlot);
        /// <summary>
        /// The AddPhysicalSamples overloads return a list of dependent standards and hand back an
        /// error message through an out parameter. The exportString overload also hands back the
        /// samples as a list. The AddPhysicalSample overloads return a bool, an ISample or an
        /// IResultSequence, depending on the parameters they take.
        /// </summary>
        List<IDependentStandard> AddPhysicalSamples(string name, bool active, IList<ISample> samples, double maxDeltaE, out string errorMsg);
        List<IDependentStandard> AddPhysicalSamples(string name, bool active, IList<ISample> samples, double maxDeltaE, out string errorMsg, bool doSave);
        List<IDependentStandard> AddPhysicalSamples(string name, bool active, string exportString, double maxDeltaE, out string errorMsg, out IList<ISample> samples);
        bool AddPhysicalSample(string name, bool active, bool overrideLast, string exportString, IDependentStandard dependentStandard, out string errorMsg);
        ISample AddPhysicalSample(bool active, ISample sample, IDependentStandard dependentStandard, bool doSave, bool keepSampleSubstrate);
        IResultSequence AddPhysicalSample(bool active, ISample sample, IDependentStandard dependentStandard, bool doSave, bool keepSampleSubstrate, int sequence, bool keepSample);
        IResultSequence AddPhysicalSample(bool active, ISample sample, IDependentStandard dependentStandard, bool doSave, bool keepSampleSubstrate, int sequence);
        /// <summary>
        /// The parameterless overload takes no filter; the other takes inactiveSamples,
        /// onlyLastSamples and numberOfLastSamplesToShow. GetMultiColorSample picks a single entry
        /// by index.
        /// </summary>
        List<IMultiColorSample> GetMultiColorSampleList();
        List<IMultiColorSample> GetMultiColorSampleList(bool inactiveSamples, bool onlyLastSamples, int numberOfLastSamplesToShow);
        IMultiColorSample GetMultiColorSample(int multiColorSampleIndex);
        bool MoveDependentStandard(IDependentStandard standard, bool up);
        /// <summary>
        /// HasJobLimits reports whether job limits exist and CreateJobLimits creates them.
        /// AddJobLimit takes a coordinate calculation condition and returns an ILimit.
        /// RemoveJobLimit removes a limit by its Guid.
        /// </summary>
        bool HasJobLimits { get; }
        void CreateJobLimits();
        IEnumerator<ILimit> JobLimitEnum { get; }
        IList<ILimit> JobLimits { get; }
        ILimit AddJobLimit(ICoordCalcCondition coordCalcCondition);
        void RemoveJobLimit(Guid limitOid);

        bool IsDefaultQCTemplate { get; }
        void InitSlot(IDependentStandard dependentStandard);

        // ---------- get limit containing standard (standard, limit group or job limit standard)
        IStandard GetLimitHolderStandard(bool adhocCreate);

	    Selratia.Domain.Constants.ColorimetrySampleType ColorimetrySampleType { get; set; }
        
        Selratia.Domain.Constants.ColorDepthLevel GetTargetColorDepth();
        void SaveJobToAutomaticDirectory();
        void SaveJobToAutomaticDirectory(string format);
        string SavePathTemplate { get; set; }
        Selratia.Domain.Constants.GUI_ELEMENT_STATE GetSubstrateVisibility();

        int GetSubstrateNumber(ISubstrate substrate);
        string GetSubstrateNumberPostfix(ISubstrate substrate);

        string GetNotifyURL(string toAddress, string baseUrl, string addressDelimiter);
        // used for all other users assigned to that job with an eMail address (excluding the user that has the current session)
        // exludeUsersWithoutEMail: don't include users in the dataset that don't have an eMail (can be used to silent-skip those users)
        // notificationSubscribersOnly: do include ONLY users in the dataset that explicitly subscribed 
        Selratia.Biz.Datasets.ColibriUserDS GetAssignedUsers(bool exludeUsersWithoutEMail, bool notificationSubscribersOnly);
        string GetNotificationSubject();
        string GetNotificationBody(string baseUrl);
        bool IsPartnerNotificationSubscriber(IPartner partner);
        void SubscribeNotification(IPartner partner, bool notify);
        bool IsNameUniqueInParentFolders();
        /// <summary>
        /// Returns the allowed states as an array, with substrateRequired as the only input.
        /// </summary>
        Selratia.Domain.Interfaces.Biz.ILifeCycleStatus[] GetAllowedTargetStates(bool substrateRequired);

        IDesign Design { get; }

        List<ISample> PhysicalSamples { get; }

        string SortOrder { get; set; }

        bool HasHistorizedStandards { get; }

        void SetFolderType(Selratia.Domain.Constants.FolderType folderType);
        IResult AddClosestStandard(Selratia.Biz.Datasets.SpectrumDS spectrumDs);
        Selratia.Domain.Interfaces.Biz.IPassed CalculatePassedInfo();
        IJob Clone(bool doSave, bool includeStandards, bool includeSamples);
        List<string> AssignedUsersEmailAddresses();
        string AutoSavePath { get; }
        bool MergeLimits { get; }
        bool GroupByLimit { get; }
        IResult GetResult(Guid standardOid);
        void ReorderStandards(List<ISample> standards);
        void InitBlob();
        void ReloadId();
        IFolder GetAutoFolder();

        IChangeLog ChangeLog { get; set; }
        string ApprovedBy { get; }
        DateTime? ApprovedDate { get; }
	}
}
