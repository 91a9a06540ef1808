/*
 * Creates CanData entities, which hold a can's amounts, colorant set and result links, and its
 * label and display options. The long Create copies each of its thirty arguments onto the matching
 * property of a new entity without checking or converting any of them. CreateCanData returns a
 * bare entity from the base Create.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.TintingAggregate
{
    public class CanDataFactory : EntityFactoryBase<CanData>, ICanDataFactory
    {
        /// <summary>
        /// Arguments are positional and many neighbours share a type, such as the six int show
        /// settings or the bool label and prefilled options, so callers must keep the exact order;
        /// the compiler will not catch two swapped ints or bools.
        /// </summary>
        public CanData Create(
            FORMULATION_TYPE? formulationType,
            string name,
            double? prefilledAmount,
            double? totalAmount,
            double? minimumAmount,
            Guid? colorantSetOid,
            Guid? resultOid,
            double prefilledTolerance,
            double bucketTara,
            int dosageUnit,
            bool manualOnTooSmall,
            int numberOfDecimals,
            int numberOfLabelsPerCan,
            int numberOfAdditionalLabels,
            bool labelAutoPrint,
            bool prefilledEditable,
            bool prefilledFromBalance,
            int showTotalPercentage,
            int showPrefilledPercentage,
            int showTotalAmount,
            int showPrefilledAmount,
            int showDispenseAmount,
            int showDispensePercentage,
            Guid groupingOid,
            string productName,
            int numberOfDecimalsPercent,
            bool? showProductionCost,
            bool? showRecipeCost,
            bool? showDispensedCost,
            Guid? binderOid)
        {
            var canData = Create();
            // Nullable arguments stay nullable on the entity: a null prefilledAmount or
            // showProductionCost is stored as null, not as zero or false.
            canData.FormulationType = formulationType;
            canData.Name = name;
            canData.PrefilledAmount = prefilledAmount;
            canData.TotalAmount = totalAmount;
            canData.MinimumAmount = minimumAmount;
            canData.ColorantSetOid = colorantSetOid;
            canData.ResultOid = resultOid;
            canData.PrefilledTolerance = prefilledTolerance;
            canData.BucketTara = bucketTara;
            canData.DosageUnit = dosageUnit;
            canData.ManualOnTooSmall = manualOnTooSmall;
            canData.NumberOfDecimals = numberOfDecimals;
            canData.NumberOfLabelsPerCan = numberOfLabelsPerCan;
            canData.NumberOfAdditionalLabels = numberOfAdditionalLabels;
            canData.LabelAutoPrint = labelAutoPrint;
            canData.PrefilledEditable = prefilledEditable;
            canData.PrefilledFromBalance = prefilledFromBalance;
            // The show settings are ints, not bools, and are stored as given with no range check.
            canData.ShowTotalPercentage = showTotalPercentage;
            canData.ShowPrefilledPercentage = showPrefilledPercentage;
            canData.ShowTotalAmount = showTotalAmount;
            canData.ShowPrefilledAmount = showPrefilledAmount;
            canData.ShowDispenseAmount = showDispenseAmount;
            canData.ShowDispensePercentage = showDispensePercentage;
            // groupingOid is the only non-nullable Guid argument; any value, including Guid.Empty,
            // is stored as is.
            canData.GroupingOid = groupingOid;
            canData.ProductName = productName;
            canData.NumberOfDecimalsPercent = numberOfDecimalsPercent;
            canData.ShowProductionCost = showProductionCost;
            canData.ShowRecipeCost = showRecipeCost;
            canData.ShowDispensedCost = showDispensedCost;
            canData.BinderOid = binderOid;

            return canData;
        }

        public CanData CreateCanData()
        {
            return Create();
        }
    }
}
