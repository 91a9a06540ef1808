namespace Selvera.Evaluation.Infrastructure.Migrations;

using Microsoft.EntityFrameworkCore.Migrations;
using Selvera.Evaluation.Infrastructure.DbContext;
using Microsoft.EntityFrameworkCore.Infrastructure;

/// <inheritdoc />
[DbContext(typeof(EvaluationDbContext))]
[Migration("20260821104630_ReplaceToleranceLimitsWithIlluminantHierarchy")]
public partial class ReplaceToleranceLimitsWithIlluminantHierarchy : Migration
{
}
