/*
 * Holds a product template's calculation settings: scan type, output paths, Lab and LCh scan
 * ranges and optional group references. The product of three range step counts gives the standard
 * count for each scan mode. The object is stored on the template through the blob/deblob pair and
 * is re-keyed by ProductTemplate.CreateNewGuids.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

public class ProductTemplateData : ModelBase
{
    /// <summary>
    /// New settings default to standards-based scanning, which makes ProductTemplate count
    /// collection items rather than scan ranges.
    /// </summary>
    private BatchRecipeScanType batchRecipeScanType = BatchRecipeScanType.Standards;
    private bool isBatchCalculation;
    private string destinationFolderPath;
    private string recipeSavePathSchema;
    private LabRange labScanRangeL;
    private LabRange labScanRangeA;
    private LabRange labScanRangeB;
    private LabRange lchScanRangeL;
    private LabRange lchScanRangeC;
    private LabRange lchScanRangeH;
    private Guid? concFactorGroupOid;
    private Guid? ingredientPriceGroupOid;
    private Guid? ingredientVisibilityGroupOid;

    [ModelProperty(PropertyAlias = "IsBaCa")]
    public bool IsBatchCalculation
    {
        get => isBatchCalculation;
        set => SetValuePersistent(ref isBatchCalculation, value, nameof(IsBatchCalculation));
    }

    [ModelProperty(PropertyAlias = "BaReScTy")]
    public BatchRecipeScanType BatchRecipeScanType
    {
        get => batchRecipeScanType;
        set => SetValuePersistent(ref batchRecipeScanType, value, nameof(BatchRecipeScanType));
    }

    [ModelProperty(PropertyAlias = "DeFoPa")]
    public string DestinationFolderPath
    {
        get => destinationFolderPath;
        set => SetValuePersistent(ref destinationFolderPath, value, nameof(DestinationFolderPath));
    }

    [ModelProperty(PropertyAlias = "ReSaPaSc")]
    public string RecipeSavePathSchema
    {
        get => recipeSavePathSchema;
        set => SetValuePersistent(ref recipeSavePathSchema, value, nameof(RecipeSavePathSchema));
    }

    /// <summary>
    /// True when the text after the last '/' is non-empty, for example "out/{name}" or "name". It
    /// is false for "out/" and for a null or empty schema, and any exception also yields false.
    /// </summary>
    public bool RecipeSavePathSchemaContainsRecipeNameSchema()
    {
        try
        {
            if (string.IsNullOrEmpty(recipeSavePathSchema))
            {
                return false;
            }

            string[] splitPath = recipeSavePathSchema.Split('/');

            return splitPath.Any() && !string.IsNullOrEmpty(splitPath.Last());
        }
        catch (Exception)
        {
            return false;
        }
    }

    [ModelProperty(PropertyAlias = "LaScRaL")]
    public LabRange LabScanRangeL
    {
        get => labScanRangeL;
        set => SetValuePersistent(ref labScanRangeL, value, nameof(LabScanRangeL));
    }

    [ModelProperty(PropertyAlias = "LaScRaA")]
    public LabRange LabScanRangeA
    {
        get => labScanRangeA;
        set => SetValuePersistent(ref labScanRangeA, value, nameof(LabScanRangeA));
    }

    [ModelProperty(PropertyAlias = "LaScRaB")]
    public LabRange LabScanRangeB
    {
        get => labScanRangeB;
        set => SetValuePersistent(ref labScanRangeB, value, nameof(LabScanRangeB));
    }

    [ModelProperty(PropertyAlias = "LcScRaL")]
    public LabRange LchScanRangeL
    {
        get => lchScanRangeL;
        set => SetValuePersistent(ref lchScanRangeL, value, nameof(LchScanRangeL));
    }

    [ModelProperty(PropertyAlias = "LcScRaC")]
    public LabRange LchScanRangeC
    {
        get => lchScanRangeC;
        set => SetValuePersistent(ref lchScanRangeC, value, nameof(LchScanRangeC));
    }

    [ModelProperty(PropertyAlias = "LcScRaH")]
    public LabRange LchScanRangeH
    {
        get => lchScanRangeH;
        set => SetValuePersistent(ref lchScanRangeH, value, nameof(LchScanRangeH));
    }

    [ModelProperty(PropertyAlias = "CoFaGrOi")]
    public Guid? ConcFactorGroupOid
    {
        get => concFactorGroupOid;
        set => SetValuePersistent(ref concFactorGroupOid, value, nameof(ConcFactorGroupOid));
    }

    [ModelProperty(PropertyAlias = "InPrGrOi")]
    public Guid? IngredientPriceGroupOid
    {
        get => ingredientPriceGroupOid;
        set => SetValuePersistent(ref ingredientPriceGroupOid, value, nameof(IngredientPriceGroupOid));
    }

    [ModelProperty(PropertyAlias = "InViGrOi")]
    public Guid? IngredientVisibilityGroupOid
    {
        get => ingredientVisibilityGroupOid;
        set => SetValuePersistent(ref ingredientVisibilityGroupOid, value, nameof(IngredientVisibilityGroupOid));
    }

    /// <summary>
    /// Each range must be set. The count is the number of grid points, for example 3 × 4 × 5 steps
    /// gives 60 standards.
    /// </summary>
    public int NumberOfStandardsLabScan()
    {
        return LabScanRangeL.Steps * LabScanRangeA.Steps * LabScanRangeB.Steps;
    }

    public int NumberOfStandardsLchScan()
    {
        // The LCh axes reuse LabRange, and the standard count is the product of the three step
        // counts the same way.
        return LchScanRangeL.Steps * LchScanRangeC.Steps * LchScanRangeH.Steps;
    }
}
