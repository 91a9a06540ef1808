/*
 * Record naming a leftover template, with a flag for current settings.
 */
namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQLeftoverTemplate(Guid TemplateOid,
                                 string TemplateName,
                                 bool UseCurrentSettings);
