/*
 * Runs the MELVATIA Paint writers against an in-memory DbConnection: every command the writers
 * create records its text on the shared connection when executed without a result set, and every
 * reader is served from the connection's one DataTable. The tests then compare the recorded SQL
 * text, so the values a writer computes, such as amounts converted to a can's unit or a reused
 * product id, show up as literals. The writers' lookups of colorant sets, units and spectra go
 * through the service locator, filled per test with a repository over given sets. A last test
 * round-trips the quality report through XmlSerializer to see that each scoring family keeps its
 * own kind of content.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.IcXml;
using Selratia.Services.UnitUtils;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The legacy services' MELVATIA Paint export (its tables written through the connection the
    /// exporter opens) and the ImageControl quality report XML.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ServicesLegacyExportTests
    {
        /// <summary>
        /// The export's database: the rows a SELECT reads, and every command that writes, in order.
        /// </summary>
        private sealed class RecordingConnection : DbConnection
        {
            /// <summary>
            /// Texts of executed non-query commands, in the order they ran.
            /// </summary>
            public readonly List<string> Written = new List<string>();
            /// <summary>
            /// Every reader from any command reads this same table, whatever its SQL; a test adds
            /// columns and rows before the writers load.
            /// </summary>
            public readonly DataTable Rows = new DataTable();
            public override string ConnectionString { get; set; } = "";
            public override string Database => "";
            public override string DataSource => "";
            public override string ServerVersion => "";
            /// <summary>
            /// Always reported open, and Open and Close do nothing, so a writer may open or close
            /// it any number of times.
            /// </summary>
            public override ConnectionState State => ConnectionState.Open;
            public override void ChangeDatabase(string databaseName) { }
            public override void Close() { }
            public override void Open() { }
            /// <summary>
            /// Transactions are not expected; a writer that starts one fails the test.
            /// </summary>
            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
            /// <summary>
            /// Each command shares this connection's Written list and Rows table.
            /// </summary>
            protected override DbCommand CreateDbCommand() => new RecordingCommand(this);
        }

        /// <summary>
        /// The primary constructor captures the connection, which is both the command's connection
        /// and where its effects go.
        /// </summary>
        private sealed class RecordingCommand(RecordingConnection connection) : DbCommand
        {
            public override string CommandText { get; set; } = "";
            public override int CommandTimeout { get; set; }
            public override CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get; set; }
            protected override DbConnection DbConnection { get; set; } = connection;
            /// <summary>
            /// Parameters are not supported, so only commands whose values are written into
            /// CommandText can run here.
            /// </summary>
            protected override DbParameterCollection DbParameterCollection => throw new NotSupportedException();
            protected override DbTransaction DbTransaction { get; set; } = null!;
            public override void Cancel() { }
            public override void Prepare() { }
            protected override DbParameter CreateDbParameter() => throw new NotSupportedException();
            /// <summary>
            /// Scalar queries are not expected and throw.
            /// </summary>
            public override object ExecuteScalar() => throw new NotSupportedException();
            /// <summary>
            /// The base class's ExecuteNonQueryAsync falls back to this method, so async writes are
            /// recorded too; each reports one affected row.
            /// </summary>
            public override int ExecuteNonQuery()
            {
                connection.Written.Add(CommandText);
                return 1;
            }
            /// <summary>
            /// The command text and behavior are ignored; the base class's async reader methods
            /// also end up here.
            /// </summary>
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => connection.Rows.CreateDataReader();
        }

        /// <summary>The colorant sets of the Selratia database, found by their primary key.</summary>
        private sealed class InMemoryColorantSetRepository(params ColorantSet[] sets) : IColorantSetRepository
        {
            /// <summary>
            /// Keeps only sets whose Oid is among the filter's primary keys, in the order given; a
            /// filter with no matching keys yields an empty list.
            /// </summary>
            public IList<ColorantSet> GetByFilter(ColorantSetFilterSet filterSet, CancellationToken cancellationToken) =>
                sets.Where(s => filterSet.PrimaryKeys.Contains(s.Oid)).ToList();
            /// <summary>
            /// Wraps the synchronous lookup in a finished task.
            /// </summary>
            public Task<IList<ColorantSet>> GetByFilterAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken) => Task.FromResult(GetByFilter(filterSet, cancellationToken));
            public Task<int> CountAsync(ColorantSetFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(ColorantSetFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<ColorantSet> GetSingleAsync(Guid id, CancellationToken cancellationToken) => throw new NotSupportedException();
            public ColorantSet GetSingle(Guid id, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<IList<ColorantSet>> GetAllAsync(CancellationToken cancellationToken) => throw new NotSupportedException();
            public IList<ColorantSet> GetAll(CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> SaveAsync(ColorantSet entity, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Save(ColorantSet entity, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> SaveAsync(IList<ColorantSet> entities, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Save(IList<ColorantSet> entities, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(FilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        [Fact]
        public async Task AVolumeRecipeIsWrittenToTheMasterTableInTheUnitOfItsLitreCan()
        {
            var binder = new Ingredient { Name = "Base A", IngredientType = IngredientType.Binder };
            var red = new Ingredient { Name = "Red", IngredientType = IngredientType.Colorant };
            var colorantSet = new ColorantSet();
            colorantSet.AddIngredient(binder);
            colorantSet.AddIngredient(red);

            // The writer finds its unit helper, spectrum helper and colorant sets through the
            // service locator set up here.
            var services = new ServiceCollection();
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true);
            services.AddSingleton<IUnitHelper, UnitHelper>();
            services.AddSingleton<ISpectrumHelper, SpectrumHelper>();
            services.AddSingleton<IColorantSetRepository>(new InMemoryColorantSetRepository(colorantSet));

            // A 1 l can prefilled with 1 l of the base, and a recipe formulated by volume (ml):
            // 1000 ml of base and 10 ml of red, that is 1 l and 0.01 l in the can's unit.
            var can = new CanData { Name = "1 l", FormulationType = FORMULATION_TYPE.Volume, DosageUnit = (int)DOSAGE_UNIT.LITER };
            // Binder prefilled amount 1, in the can's unit of litres.
            can.AddCanDataBinder(new CanData_Binder { BinderOid = binder.Oid, PrefilledAmount = 1 });
            var measurement = new Measurement();
            // Any constant spectrum serves; the test checks amounts, not colour.
            measurement.AddOverWhiteSpectrum(new OverwhiteSpectrum { SpectralData = Enumerable.Repeat(0.5, 31).ToArray() });
            var predicted = new Sample();
            predicted.AddMeasurement(measurement);
            // Concentrations are in the formulation's unit, ml for a volume recipe.
            predicted.AddSolidRecipe(new SolidRecipe { IngredientOid = binder.Oid, IngredientType = IngredientType.Binder, IngredientName = "Base A", FormulationConcentration = 1000 });
            predicted.AddSolidRecipe(new SolidRecipe { IngredientOid = red.Oid, IngredientType = IngredientType.Colorant, IngredientName = "Red", FormulationConcentration = 10 });
            var result = new Result
            {
                Name = "4711", ColorantSetOid = colorantSet.Oid, CreationDate = new DateTime(2024, 3, 5), ColorPreview = "-65536",
                FormulationParameters = new FormulationParameters { FormulationType = FORMULATION_TYPE.Volume },
            };
            // The predicted sample carries both the spectrum and the recipe lines the writer
            // reads.
            result.SetPredictedSample(predicted);

            using var selratiaDataCache = new SelratiaDataCache();
            // The can is keyed by the same system and brand as the recipe below, which is how the
            // writer finds the can's unit for it.
            selratiaDataCache.CanList.Add(new ColorHubCan("System", "Brand", can));
            var recipe = new ColorHubRecipe(colorantSet, result, "System", "Brand", "Collection");
            var connection = new RecordingConnection();

            await MelvatiaMasterReaderWriter.InsertOrUpdateAsync(selratiaDataCache, new MelvatiaDataCache(), connection, WriteMode.InsertOrUpdate, recipe, CancellationToken.None);

            // Exactly one command: a single insert into the master table, with no delete before
            // it.
            var insert = Assert.Single(connection.Written);
            // Each ingredient appears as its name followed by its amount in litres, binder first,
            // as the recipe lists them.
            Assert.Contains("'Base A',1,'Red',0.01,", insert);
        }

        [Fact]
        public async Task ACanOfAnExportedProductRewritesThatProductUnderItsOwnId()
        {
            var connection = new RecordingConnection();
            connection.Rows.Columns.Add("ProductId", typeof(int));
            connection.Rows.Columns.Add("System", typeof(string));
            connection.Rows.Columns.Add("Brand", typeof(string));
            connection.Rows.Columns.Add("ValidSysBrands", typeof(string));
            // An existing product with id 7 for the same system and brand the can below belongs
            // to.
            connection.Rows.Rows.Add(7, "System", "Brand", "");
            // Id 8 is what a new product would get; the expected SQL shows 7 being kept instead.
            var melvatiaDataCache = new MelvatiaDataCache { NextProductId = 8 };
            // Fills the cache's known products from the row above through a reader on the
            // recording connection.
            await MelvatiaProductReaderWriter.LoadAllAsync(connection, melvatiaDataCache.ExistingSelveraProducts, CancellationToken.None);

            await MelvatiaProductReaderWriter.InsertOrUpdateAsync(melvatiaDataCache, connection, WriteMode.InsertOrUpdate,
                new[] { new ColorHubCan("System", "Brand", new CanData { Name = "1 l" }) }, CancellationToken.None);

            // The existing product is removed and written again under its own id 7, in that order,
            // and nothing else is run.
            Assert.Equal(new[]
            {
                "DELETE FROM Product WHERE ProductId = 7",
                "INSERT INTO Product (ProductId, System, Brand, ValidSysBrands) VALUES (7,'System','Brand','')",
            }, connection.Written);
        }

        [Fact]
        public void AScoringFamilyKeepsItsDefectsAndSamplesThroughXml()
        {
            var report = new QualityReport();
            var defects = new QualityReportEvaluationScoringFamilyDefects();
            defects.Defect.Type = "Streak";
            var samples = new QualityReportEvaluationScoringFamilySamples();
            // XmlSerializer writes Score only while ScoreSpecified is true; without it the score
            // would come back as its default.
            samples.Sample.Add(new QualityReportEvaluationScoringFamilySamplesSample { Id = "S1", PatchName = "Cyan 100", Score = 95m, ScoreSpecified = true });
            // Item holds either a defects or a samples element; the families are added F1 then F2,
            // and the checks below read them by that order.
            report.Evaluation.Scoring.Families.Add(new QualityReportEvaluationScoringFamily { Id = "F1", Item = defects });
            report.Evaluation.Scoring.Families.Add(new QualityReportEvaluationScoringFamily { Id = "F2", Item = samples });
            var serializer = new XmlSerializer(typeof(QualityReport));
            var writer = new StringWriter();

            serializer.Serialize(writer, report);
            // Reads back the XML text just written, so the checks see only what survived
            // serialization.
            var back = (QualityReport)serializer.Deserialize(new StringReader(writer.ToString()));

            var families = back.Evaluation.Scoring.Families;
            // IsType shows the element kind was restored, not only its values.
            Assert.Equal("Streak", Assert.IsType<QualityReportEvaluationScoringFamilyDefects>(families[0].Item).Defect.Type);
            var sample = Assert.Single(Assert.IsType<QualityReportEvaluationScoringFamilySamples>(families[1].Item).Sample);
            Assert.Equal("Cyan 100", sample.PatchName);
            Assert.Equal(95m, sample.Score);
        }
    }
}
