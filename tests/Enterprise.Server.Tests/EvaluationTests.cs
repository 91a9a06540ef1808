/*
 * Tests how the evaluation services judge imported colours against a job's standard as pass,
 * borderline or fail, and how they refuse colours without spectra. They also check that the
 * imported-colour store recovers after a failed save, and which ΔE-family tolerance limit is
 * selected. EvaluationStore adds the application's service registrations and replaces only the
 * context provider, with one on a per-store in-memory database. Everything is resolved from a
 * single scope whose user group is set first. Jobs and colours are written through that scope's
 * one context and its tracker is then cleared, so the services read them back from the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Infrastructure.DependencyInjection;
using Selratia.Compute.Infrastructure;
using Selvera.Evaluation.Application;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Common.Exceptions.MeasuredColor;
using Selvera.Evaluation.Domain.Interfaces.Providers;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate;
using Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Infrastructure;
using Selvera.Evaluation.Infrastructure.DbContext;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Xunit;

namespace Enterprise.Server.Tests;

/// <summary>
/// The evaluation application's rules through its own services, wired as the evaluation API's
/// Startup wires them, on EvaluationDbContext in memory.
/// </summary>
public class EvaluationTests
{
    // The standard: L*a*b* (50, 10, 10) under D65/10°, ΔE*ab limits inner 1.0, outer 2.0.
    private const double InnerLimit = 1.0;
    /// <summary>
    /// Both limits feed Limits() and the selector test; changing them moves the InlineData rows
    /// between passed, borderline and failed.
    /// </summary>
    private const double OuterLimit = 2.0;

    /// <summary>
    /// Hand-worked ΔE*ab = √(ΔL² + Δa² + Δb²):
    /// (50.3, 10.4, 10) → √(0.09 + 0.16) = 0.5 ≤ 1.0 passes;
    /// (51.2, 10.9, 10) → √(1.44 + 0.81) = 1.5, between the limits, is borderline;
    /// (52.4, 8.2, 10) → √(5.76 + 3.24) = 3.0 > 2.0 fails.
    /// </summary>
    [Theory]
    [InlineData(50.3, 10.4, 10.0, 0.5, PassFailStatusEnum.Passed)]
    [InlineData(51.2, 10.9, 10.0, 1.5, PassFailStatusEnum.BorderLine)]
    [InlineData(52.4, 8.2, 10.0, 3.0, PassFailStatusEnum.Failed)]
    public async Task ImportedBatchIsJudgedByItsColourDifferenceToTheStandard(
        double l, double a, double b, double deltaE, PassFailStatusEnum expected)
    {
        // Each store has its own database, so the test sees only the job and colour it adds.
        using var store = new EvaluationStore();
        var (job, target) = await store.AddJobAsync();
        // A spectrum of 31 equal readings is non-empty, as the save requires; the expected ΔE is
        // worked from the L*a*b* values passed here.
        var color = await store.AddImportedColorAsync(job.Id, [new ImportedSpectralReading(Enumerable.Repeat(0.5, 31).ToArray())], l, a, b);

        // Saves the colour as a batch of the job against its one standard.
        var response = await store.Batches.SaveBatchImportsAsync(
            new SaveBatchImportsRequestDto([color.Id], job.Id, target.Id), "+00:00", CancellationToken.None);

        // Exactly one counter is 1, the one matching the expected status; the other two stay 0.
        var counters = response.BatchCounters;
        Assert.Equal(1, counters.TotalBatches);
        Assert.Equal(expected == PassFailStatusEnum.Passed ? 1 : 0, counters.BatchesPassed);
        Assert.Equal(expected == PassFailStatusEnum.BorderLine ? 1 : 0, counters.BatchesBorderline);
        Assert.Equal(expected == PassFailStatusEnum.Failed ? 1 : 0, counters.BatchesFailed);

        // Reads the stored batch untracked, by the single Id in the response, so what is checked
        // is what was persisted.
        var batch = await store.Context.Batches.AsNoTracking().SingleAsync(s => s.Id == Assert.Single(response.BatchIds));
        // One measurement with one attribute result, because the only configured limit is ΔE*ab
        // under D65/10°.
        var result = Assert.Single(Assert.Single(batch.Measurements).AttributeResults);
        Assert.Equal(AttributeTypeCore.DeltaE.AttributeOid, result.AttributeTypeOid);
        Assert.Equal(IlluminantObserverEnum.D65Ten, result.IlluminantObserver);
        // Compared to six decimal places; for example, the first row gives √0.25 = 0.5.
        Assert.Equal(deltaE, result.Value!.Value, 6);
    }

    [Fact]
    public async Task ImportedColourWithoutSpectraIsRefusedAndNoBatchIsStored()
    {
        using var store = new EvaluationStore();
        var (job, target) = await store.AddJobAsync();
        // Same coordinates as the passing row, but with an empty spectra list.
        var color = await store.AddImportedColorAsync(job.Id, [], 50.3, 10.4, 10.0);

        await Assert.ThrowsAsync<EmptyMeasurementSpectrumException>(() => store.Batches.SaveBatchImportsAsync(
            new SaveBatchImportsRequestDto([color.Id], job.Id, target.Id), "+00:00", CancellationToken.None));

        // No batch exists afterwards, so the refusal left nothing persisted.
        Assert.Equal(0, await store.Context.Batches.CountAsync());
    }

    [Fact]
    public async Task ColoursWhoseSaveFailedAreNotInsertedAgainByTheNextSave()
    {
        using var store = new EvaluationStore();
        var (job, _) = await store.AddJobAsync();
        // The first colour is stored and then dropped from the tracker.
        var stored = await store.AddImportedColorAsync(job.Id, [], 50.0, 10.0, 10.0);

        // A second colour under the stored colour's Id: the save is refused.
        var clash = EvaluationStore.NewImportedColor(stored.Id, job.Id, [], "BATCH-2", "Batch 2");
        // Any exception type is accepted; the test only needs the save under a duplicate Id to
        // fail.
        await Assert.ThrowsAnyAsync<Exception>(() => store.ImportedColors.BulkSaveAsync([clash], CancellationToken.None));

        // The next import on the same context is saved, and only it.
        await store.AddImportedColorAsync(job.Id, [], 51.0, 10.0, 10.0);
        // Two colours: the first one and the one just added. Had the clashing colour stayed
        // tracked in the shared context, the later SaveChanges would have tried to insert it
        // again.
        Assert.Equal(2, await store.Context.Set<ImportedColor>().CountAsync());
    }

    /// <summary>
    /// The ΔE-family limit gates the result whether or not it is flagged as key, and a key-flagged
    /// limit of another attribute (ΔL*) beside it does not take its place.
    /// </summary>
    [Fact]
    public void TheDeltaEFamilyLimitIsSelectedEvenWhenItIsNotFlaggedAsKey()
    {
        // A ΔE*ab limit whose key flag is false, where Limits() passes true.
        var deltaE = new ToleranceIlluminantLimitConfiguration(AttributeTypeCore.DeltaE.AttributeOid, Guid.Empty,
            false, false, null, OuterLimit, null, null, InnerLimit, OuterLimit, null);
        // A ΔL* limit with the key flag set and the same limit values.
        var deltaL = new ToleranceIlluminantLimitConfiguration(AttributeTypeCore.DeltaL.AttributeOid, Guid.Empty,
            true, false, null, OuterLimit, null, null, InnerLimit, OuterLimit, null);

        // On its own, the unflagged ΔE limit is chosen; Assert.Same checks that the very instance
        // is returned.
        Assert.Same(deltaE, Selvera.Evaluation.Application.Mappers.DeltaEFamilyToleranceSelector.SelectKeyConfiguration(
            [new ToleranceIlluminantLimit(IlluminantObserverEnum.D65Ten, [deltaE])], IlluminantObserverEnum.D65Ten));
        // Listed after the key-flagged ΔL*, the ΔE limit is still chosen, so neither the key flag
        // nor the list order decides.
        Assert.Same(deltaE, Selvera.Evaluation.Application.Mappers.DeltaEFamilyToleranceSelector.SelectKeyConfiguration(
            [new ToleranceIlluminantLimit(IlluminantObserverEnum.D65Ten, [deltaL, deltaE])], IlluminantObserverEnum.D65Ten));
    }

    /// <summary>
    /// The evaluation application's and infrastructure's registrations as Startup.ConfigureServices makes them, with the store's
    /// context provider swapped for one on an in-memory database, as SQL Server is not at hand.
    /// </summary>
    private sealed class EvaluationStore : IDisposable
    {
        /// <summary>
        /// Kept only so it can be disposed after the scope.
        /// </summary>
        private readonly ServiceProvider _root;
        /// <summary>
        /// The one scope from which the services, the context provider and the user group scope are
        /// all resolved.
        /// </summary>
        private readonly IServiceScope _scope;
        /// <summary>
        /// The group every job is stamped with and the scope's UserGroupScope is set to; the
        /// context is given that scope.
        /// </summary>
        private readonly Guid _group = Guid.NewGuid();

        public EvaluationStore()
        {
            // A fresh name per store keeps the tests' data apart.
            var database = Guid.NewGuid().ToString();
            var services = new ServiceCollection().AddLogging();
            services.AddApplicationServices();
            services.AddInfrastructureServices();
            services.AddColorimetry();
            services.AddAttributes();
            // Registered after the infrastructure services, this replaces their context provider,
            // because the last registration of a service type wins when one instance is resolved.
            services.AddScoped<IDbContextProvider<EvaluationDbContext>>(
                sp => new InMemoryEvaluationDatabase(database, sp.GetRequiredService<IUserGroupScope>()));
            // With ValidateScopes, resolving a scoped service from the root throws, so every
            // scoped service must come through _scope.
            _root = services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
            // The group is set on this scope's UserGroupScope right after the scope is made,
            // before any context is created from it.
            _scope = _root.CreateScope();
            ((Selvera.Evaluation.Infrastructure.Providers.UserGroupScope)_scope.ServiceProvider.GetRequiredService<IUserGroupScope>()).GroupOid = _group;
        }

        public IBatchService Batches => _scope.ServiceProvider.GetRequiredService<IBatchService>();

        public Selvera.Evaluation.Domain.Interfaces.Repositories.IImportedColorRepository ImportedColors =>
            _scope.ServiceProvider.GetRequiredService<Selvera.Evaluation.Domain.Interfaces.Repositories.IImportedColorRepository>();

        /// <summary>
        /// The provider caches its context, so every read of this property within one store returns
        /// the same context.
        /// </summary>
        public EvaluationDbContext Context =>
            _scope.ServiceProvider.GetRequiredService<IDbContextProvider<EvaluationDbContext>>().GetDbContext();

        /// <summary>A job of the user's group with one standard, measured as L*a*b* only, and ΔE*ab limits.</summary>
        public async Task<(Job Job, TargetColor Target)> AddJobAsync()
        {
            // The object initializer sets UserGroupOid, which ties the job to the scope's group.
            var job = new Job("Job 1", JobTypeEnum.PaintsSingleStandard, JobStatusEnum.Production, "tester", "tester",
                PassFailStrategyEnum.ConsiderAllBatches, false, Guid.Empty, false,
                new JobMeasurementControl(GeometryTypeEnum.Wildcard, MeasuringModeEnum.Wildcard, false, "", null, null),
                new Dictionary<string, string>(), new JobMeasurementSettings(false, false, null),
                new JobSavingSettings("", "", "", ""))
            { UserGroupOid = _group };
            // The job and its standard each carry the ΔE*ab limits.
            job.SetTolerances([Limits()]);
            // The standard's D65/10° coordinates (50, 10, 10), with chroma √200 ≈ 14.14 and hue
            // 45°, which every test's ΔE is measured against.
            var standard = new TargetMeasurement([], [],
                [new ColorCoordinates(50, 10, 10, Math.Sqrt(200), 45, 0, 0, 0, IlluminantObserverEnum.D65Ten, 0, 0, 0)], []);
            var target = new TargetColor(job.Id, "Standard", "", standard, [Limits()], new Dictionary<string, string>(), "STD-1");
            job.Targets.Add(target);
            // Adding the job also adds its target, which is reachable through Targets.
            Context.Jobs.Add(job);
            await Context.SaveChangesAsync();
            // Clearing the tracker makes the services load the job and standard from the store
            // rather than reuse these instances.
            Context.ChangeTracker.Clear();
            return (job, target);
        }

        public async Task<ImportedColor> AddImportedColorAsync(Guid jobId, List<ImportedSpectralReading> spectra, double l, double a, double b)
        {
            // A new Id on each call, so repeated calls add distinct colours.
            var color = NewImportedColor(Guid.NewGuid(), jobId, spectra, "BATCH-1", "Batch 1");
            // Chroma and hue are derived from a and b as for L*C*h; for example, a 10.4 and b 10
            // give C ≈ 14.43 and h ≈ 43.9°.
            color.ColorCoordinates.Add(new ImportedColorCoordinates(l, a, b, Math.Sqrt(a * a + b * b),
                Math.Atan2(b, a) * 180 / Math.PI, 0, 0, 0, IlluminantObserverEnum.D65Ten, 0, 0, 0));
            Context.Set<ImportedColor>().Add(color);
            await Context.SaveChangesAsync();
            // Cleared so that a later add or save on the shared context meets no tracked copy of
            // this colour.
            Context.ChangeTracker.Clear();
            return color;
        }

        /// <summary>An imported colour of the job, not yet stored, without colour coordinates.</summary>
        public static ImportedColor NewImportedColor(Guid id, Guid jobId, List<ImportedSpectralReading> spectra, string externalColorId, string name) =>
            new(id, jobId, Guid.NewGuid(), externalColorId, name, SourceFormatEnum.Qtx, null,
                400, 10, spectra, "MA-56", "12345", null, null, null, null, null, null, null, null, null, null, null, null,
                null, null, null, DateTime.UtcNow, DateTime.UtcNow);

        /// <summary>
        /// The only tolerance used: ΔE*ab under D65/10°, flagged as key, inner 1.0 and outer 2.0. A
        /// new instance is built per call, so the job and its target hold separate objects.
        /// </summary>
        private static ToleranceIlluminantLimit Limits() => new(IlluminantObserverEnum.D65Ten,
        [
            new ToleranceIlluminantLimitConfiguration(AttributeTypeCore.DeltaE.AttributeOid, Guid.Empty, true, false, null,
                OuterLimit, null, null, InnerLimit, OuterLimit, null)
        ]);

        public void Dispose()
        {
            // The scope goes first, disposing the scoped context provider and its context, then
            // the root.
            _scope.Dispose();
            _root.Dispose();
        }
    }

    /// <summary>The evaluation infrastructure's context on an in-memory database, one context per scope as DbContextProvider gives.</summary>
    private sealed class InMemoryEvaluationDatabase(string database, IUserGroupScope userGroupScope)
        : IDbContextProvider<EvaluationDbContext>, IDisposable
    {
        /// <summary>
        /// Created on first use and kept for the life of the scope.
        /// </summary>
        private EvaluationDbContext? _context;

        /// <summary>
        /// ??= gives out one context per provider instance; the user group scope is passed on, so
        /// the context gets the group the store set.
        /// </summary>
        public EvaluationDbContext GetDbContext() => _context ??= new EvaluationDbContext(
            new DbContextOptionsBuilder<EvaluationDbContext>().UseInMemoryDatabase(database).Options, userGroupScope);

        /// <summary>
        /// Runs when the scope is disposed, because the provider is registered as scoped and
        /// implements IDisposable.
        /// </summary>
        public void Dispose() => _context?.Dispose();
    }
}
