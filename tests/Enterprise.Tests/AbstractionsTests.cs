/*
 * Checks small pieces of the shared abstraction libraries one at a time: change tracking on a
 * model base, domain exceptions, evaluation helpers, geometry descriptions, custom property DTOs,
 * lookups, command-line arguments, a back-calculation tolerance, polymorphic thickness JSON and a
 * JWT key DTO. Each test builds its own objects, so no state is shared between tests.
 */
using System;
using System.Net;
using System.Text.Json;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.ColorHub.Abstractions;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Industry = Selratia.Library.Backend.Abstractions.Enums.Industry;
using Selratia.ScientificEngine.WebAPI.Contracts;
using Selratia.Services.Concerns.Abstractions.DTOs.Recipe;
using Selratia.Services.Concerns.Abstractions.Extensions;
using Selvera.Evaluation.Common.Exceptions;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Common.Helpers;
using Xunit;

namespace Enterprise.Tests
{
    public class AbstractionsTests
    {
        private sealed class Model : ModelBase
        {
            private string? name;
            public string? Name { get => name; set => SetValuePersistent(ref name, value); }
        }

        [Fact]
        public void NewModelIsAddedAndAPersistentChangeMarksAnUnchangedOneModified()
        {
            var model = new Model();
            Assert.Equal(TrackingState.Added, model.TrackingState);
            Assert.NotEqual(Guid.Empty, model.Oid);

            // Reset to Unchanged first, since a new model reports Added; the persistent setter
            // then turns it into Modified.
            model.TrackingState = TrackingState.Unchanged;
            model.Name = "x";
            Assert.Equal(TrackingState.Modified, model.TrackingState);
        }

        [Fact]
        public void DomainExceptionAppendsTheDataToTheDefinitionText()
        {
            var id = Guid.NewGuid();
            var e = new JobArchivedException(id);

            // The message is the definition text followed by " Id: " and the Guid. The error code
            // and the Conflict status come with the definition, which GetAll lists.
            Assert.Equal("Archived jobs cannot be duplicated. Id: " + id, e.Message);
            Assert.Equal("job_archived", e.ErrorCode);
            Assert.Equal(HttpStatusCode.Conflict, e.HttpResultCode);
            Assert.Contains(ExceptionDefinitions.JobArchived, ExceptionDefinitions.GetAll());
        }

        [Fact]
        public void EvaluationHelpersShiftByTheOffsetAndFormatHex()
        {
            var utc = new DateTime(2024, 1, 1, 12, 0, 0);
            // "-60" turns 12:00 UTC into 13:00, so the offset is in minutes with the sign
            // reversed. "900" is not accepted, so the input comes back unchanged with the fallback
            // flag set.
            Assert.Equal(utc.AddHours(1), EvaluationHelpers.UtcToLocalTime(utc, "-60", out var fallback));
            Assert.False(fallback);
            Assert.Equal(utc, EvaluationHelpers.UtcToLocalTime(utc, "900", out fallback));
            Assert.True(fallback);

            // Each channel is written as two upper-case hex digits, so 8 becomes 08; 256 throws
            // instead of widening the string.
            Assert.Equal("#FF0800", EvaluationHelpers.ToHexColorString(255, 8, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => EvaluationHelpers.ToHexColorString(256, 0, 0));
        }

        [Fact]
        public void GeometryDescriptionsRoundTripAndJsonDropsNaN()
        {
            Assert.Equal(GeometryEnum.D8Sce, GeometryEnumExtensions.GetGeometry(GeometryEnum.D8Sce.GetDescription()));
            Assert.Throws<ArgumentOutOfRangeException>(() => GeometryEnumExtensions.GetGeometry("d8 sce"));
            // NaN has no JSON number form, so it becomes null; ordinary values pass through
            // unchanged.
            Assert.Null(double.NaN.GetJsonCompatibleValue());
            Assert.Equal(1.5, 1.5.GetJsonCompatibleValue());
        }

        [Fact]
        public void PropertyTypeDtoBecomesAReadOnlyModelWithDefaults()
        {
            // A null DataType becomes String and Entities starts empty, not null. With no other
            // label set, DisplayLabel gives the DefaultLabel.
            var model = new PropertyTypeDto { PropertyTypeId = "p", DefaultLabel = "Colour", DataType = null }.ToReadOnlyModel();

            Assert.Equal(CustomPropertyDataTypeEnum.String, model.DataType);
            Assert.Empty(model.Entities);
            Assert.Equal("Colour", model.DisplayLabel());
            Assert.True(CustomPropertiesExtensions.IsLookupEnumKind(CustomPropertyDataTypeEnum.LookupEnum));
        }

        [Fact]
        public void IndustryAndErrorCodeLookups()
        {
            // FromGuid returns the shared instance itself. An unknown Guid throws exactly
            // Exception, since Assert.Throws rejects derived types.
            Assert.Same(Industry.Inks, Industry.FromGuid(Industry.Inks.Oid));
            Assert.Throws<Exception>(() => Industry.FromGuid(Guid.NewGuid()));
            // The message lookup is case-sensitive: the lower-case text finds BD21, while the
            // upper-case one falls back to the default BD0.
            Assert.Same(ErrorCode.BD21, ErrorCode.GetFromErrorMessageOrDefault("BD:tag-not-found"));
            Assert.Same(ErrorCode.BD0, ErrorCode.GetFromErrorMessageOrDefault("BD:TAG-NOT-FOUND"));
        }

        [Fact]
        public void ColorHubArgumentsLetAnExplicitPortOverrideRandomPort()
        {
            // The URL flag comes last and has no value, so the URL is empty. The explicit port
            // 5000 is kept alongside random-port mode, and authentication off and log level 3 come
            // without flags of their own.
            var args = new ProgramArguments(new[] { "--automatic-port-selection", "--port", "5000", "--setting-service-url" });

            Assert.True(args.RunningOnRandomPort);
            Assert.True(args.DisableAuthentication);
            Assert.Equal(5000, args.RequestedPort);
            Assert.Equal("", args.SettingsServerUrl);
            Assert.Equal(3, args.LogLevelInt);
        }

        [Fact]
        public void BackCalculationIsNeededOnlyBeyondTheTolerance()
        {
            // The tolerance lies between 4e-6 and 1e-5, and arrays of different lengths throw
            // ApplicationException.
            var result = new Selratia.ScientificEngine.Abstractions.SolidsResultDto(new[] { 1.0, 2.0 });
            Assert.False(result.IsBackCalculationNeeded(new[] { 1.000004, 2.0 }));
            Assert.True(result.IsBackCalculationNeeded(new[] { 1.0, 2.00001 }));
            Assert.Throws<ApplicationException>(() => result.IsBackCalculationNeeded(new[] { 1.0 }));
        }

        [Fact]
        public void ThicknessIsSentAndReadAsPolymorphicJson()
        {
            // Serializing through IThickness writes the discriminator, which lets deserialization
            // rebuild a ThicknessValueDto.
            var json = JsonSerializer.Serialize<IThickness>(new ThicknessValueDto { Value = 12.5 }, SerializationOptions.Json);
            Assert.Contains("\"thicknessType\":\"value\"", json);

            var back = JsonSerializer.Deserialize<IThickness>(json, SerializationOptions.Json);
            Assert.Equal(12.5, Assert.IsType<ThicknessValueDto>(back).Value);
        }

        [Fact]
        public void JwtKeyTextIsStoredAsUtf8Bytes()
        {
            Assert.Equal(3, new JwtKeyDto("abc").Key.Length);
        }
    }
}
