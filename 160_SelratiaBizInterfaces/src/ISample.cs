/*
 * Declares the sample contract, a business object with custom properties that combines the
 * SampleDS rows with spectrum measurements, a recipe, a substrate, a white base, folders, limits,
 * breakdown levels and a life-cycle status. Members expose the raw dataset rows and typed views
 * over them. Several operations come as overload families whose extra flags choose whether to save
 * or what to copy. The delegate that handles illuminant and observer changes is declared here as
 * well.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

namespace Selratia.Biz.Interfaces
{
    public interface ISample : ICustomPropertyContainer, IBO
    {
        string ExportToClipboard();
        /// <summary>
        /// The Clone overloads add flags step by step: save the copy, copy the recipe and the
        /// dependent standard, add the copy to folders, and copy the solid recipe. The shorter
        /// overloads leave these values to the implementation.
        /// </summary>
        ISample Clone();
        ISample Clone(bool doSave);
        ISample Clone(bool doSave, bool withRecipe, bool withDepStandard,bool addToFolder);
        ISample Clone(bool doSave, bool withRecipe, bool withDepStandard, bool addToFolder, bool withSolidRecipe);

        SampleDS.SampleRow SampleRow { get; }
        string ID { set; get; }
        string Name { set; get; }
        string Caption { get; }
        string ColorPreview { get; }
        string ColorPreviewWithBreakdownLevels { get; }
        void CalculateLabAndColorPreview();
        void CalculateLabAndColorPreview(bool force);
        /// <summary>
        /// Only the forced form of CalculateContrast is declared here; IStandard adds a
        /// parameterless CalculateContrast.
        /// </summary>
        void CalculateContrast(bool force);
        string ModificationDateAsString { get; }
        DateTime CreationDate { set; get; }
        DateTime ModificationDate { set; get; }
        /// <summary>
        /// The Obsolete attribute has no error flag, so any use still builds but is flagged with a
        /// warning.
        /// </summary>
        [Obsolete("The values of SampleRow.FormulationType are often non-equal to ResultRow.FormulationParameters.FormulationType! MaxMu: It is intended for use in the FUTURE.")]
        FORMULATION_TYPE FormulationType { get; }
        ISpectrumMeasCollection SpectrumMeasCollection { get; }
        IRecipe Recipe { get; }
        ISubstrate Substrate { get; set; }
        IStandard WhiteBase { get; set; }
        IDependentStandard Fulltone { get; set; }
        /// <summary>
        /// Folder membership is exposed both as folder GUIDs and as IFolder objects. AddToFolder
        /// accepts either form, while RemoveFromFolder takes only an IFolder.
        /// </summary>
        System.Collections.Generic.IList<Guid> FolderIDs { get; }
        void AddToFolder(IFolder folder);
        void AddToFolder(Guid folderOid);
        void RemoveFromFolder(IFolder folder);
        void RemoveFromAllFolders();
        System.Collections.Generic.IList<IFolder> Folders { get; }
        System.Collections.Generic.IEnumerator<IFolder> GetFolderEnum(FolderType folderType);
        /// <summary>
        /// doSave decides whether the deletion is saved. SoftDelete is a separate path whose result
        /// is read back through IsSoftDeleted.
        /// </summary>
        void Delete(bool doSave);
        void Delete();
        bool IsHistorized { get; }
        SampleTechnologyType SampleTechnologyAttribute { set; get; }
        string Memo { get; set; }
        string CreationDateAsString { get; }
        bool HasSpectrumMeasCollection { get; }
        /// <summary>
        /// HasSpectrumMeasCollection takes no slot, while this method checks against one slot;
        /// HasCompatibleSpectrumMeasCollection is the variant based on compatibility.
        /// </summary>
        bool GetHasSpectrumMeasCollection(ISlot slot);
        void SoftDelete();
        bool IsSoftDeleted { get; }
        bool ExistsInDataSet { get; }
        /// <summary>
        /// The bool result reports the outcome of the copy. The flags choose whether existing
        /// spectra are overridden and, in the longer overload, whether the sample date is kept.
        /// </summary>
        bool CopySpectrumFrom(ISample sample, bool overrideExisting);
        bool CopySpectrumFrom(ISample sample, bool overrideExisting, bool keepSampleDate);
        bool Metallic { set; get; }
        bool OpticalContact { set; get; }
        /// <summary>
        /// Read-only classification flags with no setters on this interface; SampleType further
        /// down is the settable type value.
        /// </summary>
        bool IsSubstrate { get; }
        bool IsCatalog { get; }
        bool IsStandardTemplate { get; }
        bool IsSample { get; }
        bool IsCalibrationSubstrate { get; }
        bool IsCalibrationSample { get; }
        bool IsDependentStandardOrDependentStandardBreakdown { get; }
        bool HasDependentStandards { get; }
        CustomPropertiesType CustomPropertyTableType { get; set; }
        double Thickness { get; set; }
        SAMPLE_TYPE SampleType { set; get; }
        double Concentration { set; get; }
        double CalculatedContrast { get; }
        string AllWarningsAsString { get; }

        System.Collections.Generic.List<string> AllWarnings { get; }
        /// <summary>
        /// GetWarnings lets the caller choose whether the white base and the substrate are checked,
        /// while AllWarnings and AllWarningsAsString offer no such choice.
        /// </summary>
        System.Collections.Generic.List<string> GetWarnings(bool checkWhitebase, bool checkSubstrate);
        /// <summary>
        /// Returns a bool result for the move, and doSave decides whether the move is saved at
        /// once.
        /// </summary>
        bool MoveToFolder(IFolder folder, bool doSave);
        ColorimetrySampleType ColorimetrySampleTypeAttribute { set; get; }
        bool IsJobLimitHolder { get; }
        bool IsDefaultStandard { get; }
        IBOPool BOPool { get; set; }
        bool HasBlobSampleDS { get; }
        BlobSampleDS BlobSampleDS { get; }

        /// <summary>
        /// Takes the samples and the breakdown levels as two lists and returns a list of dependent
        /// standards. Failures are described through the out parameter errorMsg, and
        /// listAlreadyOrdered tells the callee about the order of the lists.
        /// </summary>
        System.Collections.Generic.List<IDependentStandard> AddBreakdownMeasurements(
            System.Collections.Generic.IList<ISample> samples, System.Collections.Generic.IList<double> breakdownLevels,
            bool listAlreadyOrdered, out string errorMsg);
        void DeleteAllBreakdownSamples();
        ICustomPropertyContainer Properties { get; set; }
        System.Collections.Generic.IEnumerator<ISpectrumMeas> GetCompatibleSpectrumMeasEnum(ISlot slot);
        bool HasCompatibleSpectrumMeasCollection(ISlot slot);
        void SetChanged();
        bool HasCurrentUserGroupAccess { get; }
        bool IsNameUniqueInParentFolders { get; }
        bool IsIdUnique { get; }
        /// <summary>
        /// The allowed target life-cycle states come as an array here and as a list in the next
        /// member; Status holds the current state.
        /// </summary>
        Selratia.Domain.Constants.SampleLifeCycleStatus[] GetAllowedTargetStates();
        System.Collections.Generic.IList<SampleLifeCycleStatus> GetAllowedTargetStatesList();
        /// <summary>
        /// Aggregates the underlying SampleDS
        /// </summary>
        SampleDS SampleDS { get; }
        DateTime MeasurementDate { get; }
        double BreakdownLevel { get; set; }
        Guid? GroupingSampleOid { get; set; }
        bool IsInFolder();
        /// <summary>
        /// One overload decides whether the recipe result is saved as well; the other takes a
        /// SampleDS to save with.
        /// </summary>
        void Save(bool saveRecipeResult);
        void Save(SampleDS sampleDs);
        /// <summary>
        /// The permission checks come in pairs: the out overload also hands back a message string.
        /// </summary>
        bool HasCurrentUserEditPermission();
        bool HasCurrentUserEditPermission(out string message);
        bool HasCurrentUserReadPermission();
        bool HasCurrentUserReadPermission(out string message);
        void MakeNameUniqueInParentFolder();
        SampleLifeCycleStatus Status { get; set; }
        /// <summary>
        /// Breakdown levels are exposed as an enumerator and as a list of dependent standards,
        /// while DefinedBreakdownLevels holds only the numeric level values.
        /// </summary>
        System.Collections.Generic.IEnumerator<IDependentStandard> BreakdownLevelEnum { get; }
        System.Collections.Generic.IList<IDependentStandard> BreakdownLevels { get; }
        System.Collections.Generic.List<double> DefinedBreakdownLevels { get; }
        double L { get; }
        double a { get; }
        double b { get; }
        bool HasOwnLimits { get; }
        System.Collections.Generic.IList<ILimit> Limits { get; }
        bool HasBreakdownLevelsDefined { get; }
        string SampleCode { get; }
        ISpectrumMeas Measurement { get; }
        IChangeLog ChangeLog { get; set; }
        /// <summary>
        /// The weights are nullable, so a missing weight is null rather than a sentinel number.
        /// </summary>
        double? PigmentWeight { get; set; }
        double? BinderWeight { get; set; }
        string Lab { get; }
        /// <summary>
        /// Temporarily stores a value to split tone point range into smaller segments in Measure Color formulation
        /// one increment (step) in the mid part of tone range
        /// </summary>
        double TempMidToneSpread { get; set; }
        /// <summary>
        /// Temporarily stores a value to split tone point range into smaller segments in Measure Color formulation
        /// one increment (step) in all range of tone values
        /// </summary>
        double TempToneSpread { get; set; }
        /// <summary>
        /// Temporarily stores a value to multiply the tone point range in Average calculation
        /// one increment (step)
        /// </summary>
        double TempToneSpreadOverrideHackForAverage { get; set; }

        ClassicPrintType GetPrintType();
    }

    public delegate void IlluminantObserverChangedEventHandler(object sender, IlluminantObserverEventArgs e);
}
