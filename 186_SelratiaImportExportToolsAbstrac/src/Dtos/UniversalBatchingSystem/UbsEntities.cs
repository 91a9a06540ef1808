/*
 * Defines immutable classes that describe a recipe export, filled only through their constructors.
 * A recipe holds result sequences, and each sequence pairs a physical sample with a predicted one.
 * A sample holds measurements and ordered ingredients, a measurement holds spectra, and each
 * spectrum carries one list of over-white values. The collections passed to the constructors are
 * stored by reference as given, and no constructor checks its arguments for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem
{
    public class ExportIngredient
    {
        /// <summary>
        /// Amount is stored exactly as passed, with no check on its sign or range.
        /// </summary>
        public ExportIngredient(Guid ingredientOid, string ingredientName, string productCode, string comment, double amount)
        {
            IngredientOid = ingredientOid;
            IngredientName = ingredientName;
            ProductCode = productCode;
            Comment = comment;
            Amount = amount;
        }

        public Guid IngredientOid { get; }
        public string IngredientName { get; }
        public string ProductCode { get; }
        public string Comment { get; }
        public double Amount { get; }
    }

    public class ExportMeasurement
    {
        public ExportMeasurement(Guid oid, DateTime? creationDate, IReadOnlyCollection<ExportSpectrum> spectra)
        {
            Oid = oid;
            CreationDate = creationDate;
            Spectra = spectra;
        }

        public Guid Oid { get; }
        public DateTime? CreationDate { get; }
        public IReadOnlyCollection<ExportSpectrum> Spectra { get; }
    }

    public class ExportRecipe
    {
        public ExportRecipe(string colorantSetName, string colorantSetMemo, bool forCorrection, IReadOnlyCollection<ExportResultSequence> sequences)
        {
            ColorantSetName = colorantSetName;
            ColorantSetMemo = colorantSetMemo;
            ForCorrection = forCorrection;
            Sequences = sequences;
        }

        public string ColorantSetName { get; }
        public string ColorantSetMemo { get; }
        public bool ForCorrection { get; }
        public IReadOnlyCollection<ExportResultSequence> Sequences { get; }
    }

    /// <summary>
    /// One result sequence of a recipe, holding both the physical and the predicted sample together
    /// with a relative thickness and naming metadata.
    /// </summary>
    public class ExportResultSequence
    {
        public ExportResultSequence(string name, string memo, string id, DateTime? creationDate, double relativeThickness, ExportSample physical, ExportSample predicted)
        {
            Name = name;
            Memo = memo;
            Id = id;
            CreationDate = creationDate;
            RelativeThickness = relativeThickness;
            Physical = physical;
            Predicted = predicted;
        }

        public string Name { get; }
        public string Memo { get; }
        public string Id { get; }
        public DateTime? CreationDate { get; }
        public double RelativeThickness { get; }
        public ExportSample Physical { get; }
        public ExportSample Predicted { get; }
    }

    public class ExportSample
    {
        public ExportSample(IReadOnlyCollection<ExportMeasurement> measurements, IReadOnlyCollection<ExportIngredient> orderedIngredients, bool hasLeftover)
        {
            Measurements = measurements;
            OrderedIngredients = orderedIngredients;
            HasLeftover = hasLeftover;
        }

        public IReadOnlyCollection<ExportMeasurement> Measurements { get; }
        public IReadOnlyCollection<ExportIngredient> OrderedIngredients { get; }
        public bool HasLeftover { get; }

        /// <summary>
        /// Picks the first measurement in enumeration order. First() throws
        /// InvalidOperationException when Measurements is empty and ArgumentNullException when it
        /// is null.
        /// </summary>
        public IReadOnlyCollection<double> GetDefaultSpectrum()
        {
            return GetDefaultSpectrum(Measurements.First());
        }

        /// <summary>
        /// The default is the over-white list of the measurement's first spectrum, so the order of
        /// Spectra decides which one is returned. An empty Spectra makes First() throw
        /// InvalidOperationException.
        /// </summary>
        public IReadOnlyCollection<double> GetDefaultSpectrum(ExportMeasurement measurement)
        {
            return measurement.Spectra.First().OverWhite;
        }
    }

    /// <summary>
    /// Wraps one list of over-white values. The list is stored as given and is never copied.
    /// </summary>
    public class ExportSpectrum
    {
        public ExportSpectrum(IReadOnlyCollection<double> overWhite)
        {
            OverWhite = overWhite;
        }

        public IReadOnlyCollection<double> OverWhite { get; }
    }
}
