/*
 * Declares creating a report in a MemoryStream from recipe data linked by a foreign-key Guid.
 */
using Selratia.Domain.Interfaces.Biz.Reporting;
using System;
using System.IO;

namespace Selratia.Domain.Interfaces.Services;

public interface IReportService
{
    MemoryStream CreateReport(IRecipeData recipeData, Guid foreignKey);
}
