using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.ColorDifferencePlot;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.CustomProperties;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.Measurement;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Mapper;
using Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Services;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using static Microsoft.AspNetCore.Http.StatusCodes;
using Microsoft.AspNetCore.Mvc;
using Swashbuckle.AspNetCore.Annotations;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Controllers
{
    /// <summary>
    /// Routes resolve as api/ProductionAssessment/Bff/{action}, so an ActionName attribute replaces
    /// the method-derived segment; AssociateMeasurement/Library and CustomProperties/Validate
    /// therefore add a slash to the path. Renaming a method without an ActionName changes its URL
    /// for every client.
    /// </summary>
    [EnableCors("Bff")]
    [Route("api/[controller]/Bff/[action]")]
    [Produces("application/json")]
    [ApiController]
    [Authorize]
    public class ProductionAssessmentController : ControllerBase
    {
        /// <summary>
        /// Both services arrive through the constructor and are only read afterwards; the
        /// controller keeps no other state, so each request depends solely on these two
        /// collaborators.
        /// </summary>
        private IProductionAssessmentBffService _productionAssessmentBffService;
        private IColorDifferencePlotService _colorDifferencePlotService;

        public ProductionAssessmentController(IProductionAssessmentBffService productionAssessmentBffService, IColorDifferencePlotService colorDifferencePlotService)
        {
            _productionAssessmentBffService = productionAssessmentBffService;
            _colorDifferencePlotService = colorDifferencePlotService;
        }

        /// <summary>
        /// Returns the assessment samples 
        /// </summary>
        /// <param name="searchQuery" example="ABC">Parameter provided for filtering data in front-end based in received result by the server</param>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Sample Assessments", typeof(SampleAssessmentSearchResultDto))]
        [SwaggerResponse(Status500InternalServerError, "Error in search")]
        [SwaggerOperation(Summary = "Returns the assessment samples")]
        public async Task<ActionResult<SampleAssessmentSearchResultDto>> SearchAsync([FromQuery] string searchQuery, CancellationToken ct = default)
        {
            // A missing searchQuery binds as null; it is replaced by an empty string so the
            // service always receives a non-null filter, and an absent query is treated the same
            // as an empty one.
            SampleAssessmentSearchResult sampleAssessmentSearchResult = await _productionAssessmentBffService.SearchAsync(searchQuery ?? string.Empty, ct);

            return Ok(ProductionAssessmentBffDtoMapper.ConvertSampleAssessmentSearchResultToDto(sampleAssessmentSearchResult));
        }

        /// <summary>
        /// Return details of a assessment sample
        /// </summary>
        /// <param name="id" example="ID_1">Assessment sample id</param>
        /// <returns>Details of a assessment sample</returns>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Details of an assessment sample\"", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status404NotFound, "Not Found")]
        [SwaggerResponse(Status409Conflict, "The request conflicts with the current state, e.g. the previous sample of the recipe is not measured yet")]
        [SwaggerResponse(Status500InternalServerError, "Error in retrieve the details")]
        [SwaggerOperation(Summary = "Returns details of an assessment sample")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> DetailsAsync([FromQuery] string id, CancellationToken ct = default)
        {
            // The service signals an unknown id by returning null rather than throwing, which is
            // why this action checks for null while JobDetailsAsync catches an exception instead.
            AssessmentJobDetail assessmentJobDetail = await _productionAssessmentBffService.DetailsAsync(id, ct);

            // Only a non-null detail is mapped, so the mapper never receives null here.
            if (assessmentJobDetail != null)
                return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(assessmentJobDetail));

            // A null detail becomes 404. Any other failure from the service, including the 409
            // case listed above, is not produced in this method and must come from elsewhere in
            // the pipeline.
            return NotFound();
        }

        /// <summary>
        /// Returns details of a job
        /// </summary>
        /// <returns>Details of a job</returns>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Details of a job", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status404NotFound, "Not found")]
        [SwaggerResponse(Status500InternalServerError, "Error in retrieve the details")]
        [SwaggerOperation(Summary = "Returns details of a job")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> JobDetailsAsync([FromQuery] JobDetailRequestDTO request, CancellationToken ct = default)
        {

            // Only AssessmentJobNotFoundException is turned into 404; every other exception
            // propagates unchanged, so the documented 400 and 500 responses are not produced
            // inside this method.
            try
            {
                // Unlike DetailsAsync, this path expects the service to throw for an unknown job,
                // so the result is mapped without a null check. A null result here would reach the
                // mapper unguarded.
                AssessmentJobDetail assessmentJobDetail = await _productionAssessmentBffService.JobDetailsAsync(
                    ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier)
                , ct);
                return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(assessmentJobDetail));
            }
            catch (AssessmentJobNotFoundException)
            {

                // The exception is swallowed deliberately and its details are not returned; the
                // client only sees an empty 404.
                return NotFound();
            }
        }

        /// <summary>
        /// Returns the production assessment settings
        /// </summary>
        /// <returns>Production assessment settings</returns>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Production assessment settings", typeof(ProductionAssessmentSettingsDto))]
        [SwaggerResponse(Status500InternalServerError, "Error in reading the settings")]
        [SwaggerOperation(Summary = "Returns the production assessment settings")]
        public async Task<ActionResult<ProductionAssessmentSettingsDto>> SettingsAsync(CancellationToken ct = default)
        {
            // Settings are read for the current user, which relies on the Authorize attribute on
            // the class supplying an authenticated caller.
            UserSettings userSettings = await _productionAssessmentBffService.RetrieveUserSettingsAsync(ct);

            // The domain UserSettings is mapped to a DTO before returning, unlike the cell
            // settings endpoints, which return the domain objects directly.
            return Ok(ProductionAssessmentBffDtoMapper.ConvertIAssessmentSettingsToDto(userSettings));
        }

        /// <summary>
        /// Return the cell settings of the Production assessment grid
        /// </summary>
        /// <returns>Cell settings of the Production assessment grid</returns>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Cell Settings", typeof(IEnumerable<SampleAssessmentCellSettings>))]
        [SwaggerResponse(Status500InternalServerError, "Error in retrieve cell settings")]
        [SwaggerOperation(Summary = "Return the cell settings of the Production assessment grid")]
        public async Task<ActionResult<IEnumerable<SampleAssessmentCellSettings>>> CellSettingsAsync(CancellationToken ct = default)
        {
            // The result is returned as-is with no mapping, so the shape of
            // SampleAssessmentCellSettings is the public contract; changing that type changes this
            // response.
            var sampleAssessmentCellSettings = await _productionAssessmentBffService.RetrieveCellSettings(ct);
            return Ok(sampleAssessmentCellSettings);
        }

        /// <summary>
        /// Update the cell settings of the Production assessment grid
        /// </summary>
        /// <param name="request">Data transport class containing the cell settings of the Production assessment grid</param>
        [HttpPut]
        [SwaggerResponse(Status204NoContent, "Cell Settings updated successfully")]
        [SwaggerResponse(Status500InternalServerError, "Error in update cell settings")]
        [SwaggerOperation(Summary = "Update the cell settings of the Production assessment grid")]
        public async Task<ActionResult> UpdateCellSettingsAsync([FromBody] UpdateAssessmentCellSettingsRequestDTO request, CancellationToken ct = default)
        {
            // The request body is trusted for shape only by model binding; the settings collection
            // is passed straight through, and no 200 body is returned, so the client must re-read
            // settings to see the stored state.
            await _productionAssessmentBffService.UpdateCellSettingsAsync(request.SampleAssessmentCellSettings, ct);

            return NoContent();
        }

        /// <summary>
        /// Return the cell settings of the Production assessment recipe result grid
        /// </summary>
        /// <returns>Cell settings of the Production assessment recipe result grid</returns>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Cell Settings", typeof(IEnumerable<SampleAssessmentCellSettings>))]
        [SwaggerResponse(Status500InternalServerError, "Error in retrieve cell settings")]
        [SwaggerOperation(Summary = "Return the cell settings of the Production assessment recipe result grid")]
        public async Task<ActionResult<IEnumerable<SampleAssessmentCellSettings>>> RecipeCellSettingsAsync(CancellationToken ct = default)
        {
            // Same contract as CellSettingsAsync but for the recipe result grid; the two grids are
            // stored separately, so updating one never touches the other.
            var sampleAssessmentCellSettings = await _productionAssessmentBffService.RetrieveRecipeCellSettings(ct);

            return Ok(sampleAssessmentCellSettings);
        }

        /// <summary>
        /// Update the cell settings of the Production assessment recipe result grid
        /// </summary>
        /// <param name="request">Data transport class containing the cell settings of the Production assessment recipe result grid</param>
        [HttpPut]
        [SwaggerResponse(Status204NoContent, "Cell Settings updated successfully")]
        [SwaggerResponse(Status500InternalServerError, "Error in update cell settings")]
        [SwaggerOperation(Summary = "Update the cell settings of the Production assessment recipe result grid")]
        public async Task<ActionResult> UpdateRecipeCellSettingsAsync([FromBody] UpdateAssessmentCellSettingsRequestDTO request, CancellationToken ct = default)
        {
            // Reuses the same request DTO as UpdateCellSettingsAsync; only the service call
            // decides which grid is written.
            await _productionAssessmentBffService.UpdateRecipeCellSettingsAsync(request.SampleAssessmentCellSettings, ct);

            return NoContent();
        }

        /// <summary>
        /// Associate a physical sample measurement to a assessment job
        /// </summary>
        /// <param name="request">Data transport class containing the data of the measurement</param>
        [HttpPut]
        [SwaggerResponse(Status200OK, "Association made successfully", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in associate the measurement")]
        [SwaggerOperation(Summary = "Associate a physical sample measurement to an assessment job")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> AssociateMeasurementAsync(AssociateMeasurementRequestDTO request, CancellationToken ct = default)
        {
            // The identifier and the measurement are converted to domain types before the call,
            // and the assessment kind is passed unchanged, so the service decides how the kind
            // affects association.
            AssessmentJobDetail assessmentJobDetail = await _productionAssessmentBffService.AssociateMeasurementAsync(
                ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier),
                ProductionAssessmentBffDtoMapper.ConvertDtoToAveragedMeasurement(request.Measurement),
                request.AssessmentKind,
                ct);

            // The updated job detail is returned so the client can refresh without a second
            // DetailsAsync call.
            return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(assessmentJobDetail));
        }

        /// <summary>
        /// Associate a target measurement to a assessment job
        /// </summary>
        /// <param name="request">Data transport class containing the data of the target measurement</param>
        [HttpPut]
        [SwaggerResponse(Status200OK, "Association made successfully", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status404NotFound, "Assessment job not found")]
        [SwaggerResponse(Status500InternalServerError, "Error in associate target measurement")]
        [SwaggerOperation(Summary = "Associate a target measurement to an assessment job")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> AssociateTargetMeasurementAsync(AssociateMeasurementRequestDTO request, CancellationToken ct = default)
        {
            // Same inputs as AssociateMeasurementAsync but routed to the target path; the two
            // actions share the request DTO and differ only in which service method is called.
            AssessmentJobDetail assessmentJobDetail = await _productionAssessmentBffService.AssociateTargetMeasurementAsync(
                ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier)
                , ProductionAssessmentBffDtoMapper.ConvertDtoToAveragedMeasurement(request.Measurement)
                , request.AssessmentKind, ct);

            // The response is mapped without a null check, so this path assumes the service either
            // returns a detail or throws.
            return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(assessmentJobDetail));
        }

        /// <summary>
        /// Associate an element from library as measurement to a assessment job
        /// </summary>
        /// <param name="request">Data transport class containing the data of the measurement</param>
        [HttpPut]
        [ActionName("AssociateMeasurement/Library")]
        [SwaggerResponse(Status200OK, "Association made successfully", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in associate the measurement")]
        [SwaggerOperation(Summary = "Associate an element from library as measurement to an assessment job")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> AssociateLibraryElementAsMeasurementAsync(AssociateLibraryElementAsMeasurementRequestDTO request, CancellationToken ct = default)
        {
            // The library element is passed by oid and type rather than by measurement data;
            // resolving it into a measurement is left to the service.
            AssessmentJobDetail assessmentJobDetail = await _productionAssessmentBffService.AssociateLibraryElementAsMeasurementAsync(
                    ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier)
                   , request.LibraryElementOid
                   , request.LibraryElementType
                   , request.AssessmentKind
                   , ct);

            // A null result is not treated as not found: it yields 204 with no body, so clients
            // must handle both 200 with a job and an empty 204.
            if (assessmentJobDetail != null)
                return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(assessmentJobDetail));

            // This 204 is the only non-200 success in the association actions and is not listed
            // among the Swagger responses above.
            return NoContent();
        }

        /// <summary>
        /// Update the visibility flags of a job detail based to assessment type (standard,visual,cq)
        /// </summary>
        /// <param name="request">Data transport class containing the identifier and the assessment type</param>
        /// <returns>Job</returns>
        [HttpPut]
        [SwaggerResponse(Status200OK, "Updated job detail", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in update flags info")]
        [SwaggerOperation(Summary = "Update the visibility flags of a job detail based to assessment type")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> JobFlagsInfoAsync(JobFlagsInfoRequestDTO request, CancellationToken ct = default)
        {

            // Only the identifier and assessment kind are sent; the service derives the visibility
            // flags from the kind, so the client never sets flags directly.
            AssessmentJobDetail jobInfo = await _productionAssessmentBffService.UpdateJobFlagsInfoAsync(
                                                            ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier),
                                                            request.AssessmentKind,
                                                            ct);


            // The recalculated job detail is returned so the UI can apply the new flags
            // immediately.
            return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(jobInfo));
        }

        /// <summary>
        /// Send the Job in in the case "Standard" or "ColorQuality without Correction" after doing the measurement
        /// </summary>
        /// <param name="request">Data transport class containing the identifier</param>
        [HttpPost]
        [SwaggerResponse(Status204NoContent, "Send successfully")]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in send result")]
        [SwaggerOperation(Summary = "Send the Job in in the case 'Standard' or 'ColorQuality without Correction' after doing the measurement")]
        public async Task<ActionResult> SendResultAsync(SendResultRequestDTO request, CancellationToken ct = default)
        {

            // Only the identifier is forwarded; which result is sent depends on job state held by
            // the service, not on anything in the request body.
            await _productionAssessmentBffService.SendResultAsync(
                                                            ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier),
                                                            ct);


            // Success returns no body, so the client must reload the job to see its new state.
            return NoContent();
        }

        /// <summary>
        /// Send the Job in in the case "Visual with recipe" or "ColorQuality with recipe" after doing the measurement
        /// </summary>
        /// <param name="request">Data transport class containing the identifier</param>
        [HttpPost]
        [SwaggerResponse(Status204NoContent, "Send Correction successfully")]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in send correction")]
        [SwaggerOperation(Summary = "Send the Job in in the case 'Visual with recipe' or 'ColorQuality with recipe' after doing the measurement")]
        public async Task<ActionResult> SendCorrectionAsync(SendCorrectionRequestDTO request, CancellationToken ct = default)
        {

            // Mirrors SendResultAsync but routes to the correction path; choosing between the two
            // endpoints is left to the client according to the assessment case.
            await _productionAssessmentBffService.SendCorrectionAsync(
                                                            ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier),
                                                            ct);


            // Like SendResultAsync, success is signalled only by 204 with no body.
            return NoContent();
        }

        /// <summary>
        /// Accept existing Job in the case "Recipe" or "ColorQuality with Correction", after doing the measurement
        /// </summary>
        /// <param name="request">Data transport class containing the identifier</param>
        [HttpPost]
        [SwaggerResponse(Status204NoContent, "Send successfully")]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in accept existing")]
        [SwaggerOperation(Summary = "Accept existing Job in the case 'Recipe' or 'ColorQuality with Correction', after doing the measurement")]
        public async Task<ActionResult> AcceptExistingAsync(AcceptExistingRequestDTO request, CancellationToken ct = default)
        {

            // Accepts the job as it stands; only the identifier is forwarded.
            await _productionAssessmentBffService.AcceptExistingAsync(
                                                            ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier),
                                                            ct);


            // No updated detail is returned, unlike the association and update actions.
            return NoContent();
        }

        /// <summary>
        /// Update the custom properties of a assessment job
        /// </summary>
        /// <param name="request">Data transport class containing the identifier</param>
        /// <returns>Details of a job</returns>
        [HttpPut]
        [SwaggerResponse(Status200OK, "Details of a job", typeof(AssessmentJobDetailDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error in associate the measurement")]
        [SwaggerOperation(Summary = "Update the custom properties of an assessment job")]
        public async Task<ActionResult<AssessmentJobDetailDTO>> UpdateCustomPropertiesAsync(UpdateCustomPropertiesRequestDTO request, CancellationToken ct = default)
        {

            // The custom property list is converted as a whole before the call, so the service
            // receives the complete set of updates in one request.
            AssessmentJobDetail jobInfo = await _productionAssessmentBffService.UpdateCustomPropertiesAsync(
                                                            ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentIdentifier(request.Identifier),
                                                            ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentCustomPropertyUpdList(request.CustomProperties),
                                                            ct);


            // The job detail returned reflects the properties after the update, letting the UI
            // replace its copy directly.
            return Ok(ProductionAssessmentBffDtoMapper.ConvertAssessmentJobDetailToDto(jobInfo));
        }


        /// <summary>
        /// Get the values of a custom property
        /// </summary>
        /// <param name="request">Data transport class containing request params</param>
        /// <returns>Paged response of the values of custom property</returns>
        [HttpGet]
        [SwaggerResponse(Status200OK, "Get the values of a custom property", typeof(PagedResponseAssessmentCustomPropertyDTO))]
        [SwaggerResponse(Status500InternalServerError, "Error in retrieve the values of a custom property")]
        [SwaggerOperation(Summary = "Get the values of a custom property")]
        public async Task<ActionResult<PagedResponseAssessmentCustomPropertyDTO>> CustomPropertyValuesAsync([FromQuery] CustomPropertyValuesRequestDTO request, CancellationToken ct = default)
        {
            // Pagination is read from request.Pagination without a null check, so a request that
            // binds no pagination values would fail here before reaching the service.
            ProductionAssessmentPageResponse<IEnumerable<AssessmentCustomPropertyEnumItem>> result = await _productionAssessmentBffService.RetrieveCustomPropertyEnumValuesPagedAsync(request.PropertyTypeId, request.SearchTerm, request.Pagination.Size, request.Pagination.Page, ct);

            // The page data and counts are copied from the service response into the DTO
            // unchanged; TotalRecords counts all matches, not just this page.
            return Ok(new PagedResponseAssessmentCustomPropertyDTO(result.Data, result.TotalRecords, result.PageSize, result.CurrentPage));
        }

        /// <summary>
        /// Check the validity of a CQ custom property
        /// </summary>
        /// <param name="request">Data transport class containing request params</param>
        /// <returns>Boolean is valid</returns>
        [HttpGet]
        [ActionName("CustomProperties/Validate")]
        [SwaggerResponse(Status200OK, "Check the validity of a CQ custom property", typeof(bool))]
        [SwaggerResponse(Status500InternalServerError, "Error in checking the validity of a CQ")]
        [SwaggerOperation(Summary = "Check the validity of a CQ custom property")]
        public async Task<ActionResult<bool>> ValidateCustomProperty([FromQuery] CustomPropertyUpdDTO request, CancellationToken ct = default)
        {
            // The single property DTO is converted to the domain update type, so validation uses
            // the same shape as UpdateCustomPropertiesAsync.
            bool isValid = await _productionAssessmentBffService.ValidateCustomPropertyAsync(ProductionAssessmentBffDtoMapper.ConvertDtoToAssessmentCustomPropertyUpd(request), ct);

            // A property that fails validation still returns 200 with false; only errors produce a
            // non-200 response.
            return Ok(isValid);
        }

        /// <summary>
        /// Return plot coordinates for the CIELab color difference limit hull
        /// </summary>
        /// <param name="request">Data transport class with spectroscopy blob ids for both measurements</param>
        /// <returns>Sample and standard point positions for plotting in UI Cartesian coordinates</returns>
        [HttpPost]
        [SwaggerResponse(Status200OK, "Color difference plot data", typeof(ColorDifferencePlotResponseDTO))]
        [SwaggerResponse(Status400BadRequest, "Invalid parameters")]
        [SwaggerResponse(Status500InternalServerError, "Error computing color difference plot")]
        [SwaggerOperation(Summary = "Return plot coordinates for the CIELab color difference limit hull")]
        public async Task<ActionResult<ColorDifferencePlotResponseDTO>> ColorDifferencePlotAsync([FromBody] ColorDifferencePlotRequestDTO request, CancellationToken ct = default)
        {
            // The request DTO goes to the plot service without conversion, and the service returns
            // the response DTO itself, so this action adds no mapping of its own.
            ColorDifferencePlotResponseDTO response = await _colorDifferencePlotService.GetColorDifferencePlotAsync(request, ct);

            // Coordinates are returned exactly as computed; any axis scaling or conversion for the
            // UI happens inside the plot service.
            return Ok(response);
        }
    }
}
