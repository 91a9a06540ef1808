/*
 * Export view of an ingredient with its amount; every value is read-only except the product code,
 * which changes only through SetProductCode.
 */
using System;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportIngredientData
{
    Guid IngredientOid { get; }
    string IngredientName { get; }
    string ProductCode { get; }
    string Comment { get; }
    IngredientType IngredientType { get; }
    double IngredientDensity { get; }

    void SetProductCode(string newProductCode);

    double Amount { get; }
}
