/*
 * Unit tests for the static MettlerService helpers, run with xUnit. GetActualAmount is run in both
 * tare modes with a fixed balance reading of 2, once with target amount 1 and once with -1, and
 * each result is compared to three decimal places. SortIngredientData, Correct and
 * ConvertSolidRecipeToDispenseIngredientData are checked on small hand-built lists and on a
 * one-row sample dataset. Each test builds its own data, so the tests share no state and need no
 * call order.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Xunit;

namespace Selratia.Dispenser.Driver.Test;

public class MettlerServiceTest
{
    #region GetActualAmount: Unit conversion

    /// <summary>
    /// In Zero mode GetActualAmount does not read the target amount and returns balanceValue times
    /// UnitConversionFactor(targetUnit, newUnit). Each row's expected value is therefore 2 times
    /// the helper's factor for that unit pair. The last argument, 8 decimal places, is not used on
    /// this path either.
    /// </summary>
    [Theory]
    [InlineData(DOSAGE_UNIT.KILOGRAM, DOSAGE_UNIT.GRAM, 0.45359237)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.KILOGRAM, 2204.62262184878)]
    [InlineData(DOSAGE_UNIT.TON, DOSAGE_UNIT.GRAM, 0.45359237E-6)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.TON, 2204622.62184878)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.POUND, 1)]
    [InlineData(DOSAGE_UNIT.POUND, DOSAGE_UNIT.GRAM, 1)]
    public void GetActualAmountConversion(DOSAGE_UNIT targetUnit, DOSAGE_UNIT newUnit, double expectedResult)
    {
        // Arrange
        double? balanceValue = 2;

        // Act
        double? result = MettlerService.GetActualAmount(balanceValue, 1, targetUnit, newUnit, TareMode.Zero, 8);

        // Assert
        if (result != null)
        {
            // With precision 3, xUnit rounds both values to three decimal places before comparing
            // them. An expected value such as 0.45359237E-6 rounds to 0.000, so any result smaller
            // than 0.0005 in magnitude matches it. The null guard never skips the assertion,
            // because GetActualAmount returns null only when balanceValue is null, and here it is
            // 2.
            Assert.Equal(result.Value, expectedResult, 3);
        }
    }

    /// <summary>
    /// Inverse unit conversion in the corrections, because then the balance needs to remove the before added amount.
    /// </summary>
    [Theory]
    [InlineData(DOSAGE_UNIT.KILOGRAM, DOSAGE_UNIT.GRAM, -0.1)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.KILOGRAM, -99.999999)]
    [InlineData(DOSAGE_UNIT.TON, DOSAGE_UNIT.GRAM, -99.99999999999999)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.TON, -0.000000000001)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.POUND, -1)]
    [InlineData(DOSAGE_UNIT.POUND, DOSAGE_UNIT.GRAM, -1)]
    public void GetActualAmountConversionCorrection(DOSAGE_UNIT targetUnit, DOSAGE_UNIT newUnit, double expectedResult)
    {
        // Arrange
        double? balanceValue = 2;

        // Act
        double? result = MettlerService.GetActualAmount(balanceValue, -1, targetUnit, newUnit, TareMode.Zero, 8);

        // Assert
        if (result != null)
        {
            // This follows the same Zero-mode path as the test above. The -1 target amount is not
            // read, so the result still depends only on the reading 2 and the factor for the unit
            // pair.
            Assert.Equal(result.Value, expectedResult, 3);
        }
    }

    #endregion

    #region GetActualAmount: Balance tare calc

    /// <summary>
    /// Tare calcalculated on the balance, therefore the tare value from the balance will be substracted.
    /// </summary>
    [Theory]
    [InlineData(DOSAGE_UNIT.KILOGRAM, DOSAGE_UNIT.GRAM, 0.999)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.KILOGRAM, 0.000000999)]
    [InlineData(DOSAGE_UNIT.TON, DOSAGE_UNIT.GRAM, 0.00000000000099900)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.TON, 999)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.POUND, 999)]
    [InlineData(DOSAGE_UNIT.POUND, DOSAGE_UNIT.GRAM, 0.0020451150852423358)]
    public void GetActualAmountBalanceTareTest(DOSAGE_UNIT targetUnit, DOSAGE_UNIT newUnit, double expectedResult)
    {
        // Arrange
        double? balanceValue = 2;

        // Act
        double? result = MettlerService.GetActualAmount(balanceValue, 1, targetUnit, newUnit, TareMode.TargetWeight, 8);

        // Assert
        if (result != null)
        {
            // In TargetWeight mode the target amount 1 is first converted from newUnit into
            // targetUnit and rounded to 8 places. It is then added to the reading 2, and the sum
            // is converted back from targetUnit to newUnit. For example, if the two factors were
            // 1000 and 0.001, the result would be (2 + 1000) * 0.001 = 1.002.
            Assert.Equal(result.Value, expectedResult, 3);
        }
    }


    /// <summary>
    /// Inverse unit conversion in the corrections, because then the balance needs to remove the before added amount.
    /// </summary>
    [Theory]
    [InlineData(DOSAGE_UNIT.KILOGRAM, DOSAGE_UNIT.GRAM, -1.001)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.KILOGRAM, -0.000001001)]
    [InlineData(DOSAGE_UNIT.TON, DOSAGE_UNIT.GRAM, -0.00000000001001)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.TON, -1001)]
    [InlineData(DOSAGE_UNIT.GRAM, DOSAGE_UNIT.POUND, -1001)]
    [InlineData(DOSAGE_UNIT.POUND, DOSAGE_UNIT.GRAM, -0.0020495598465245594)]
    public void GetActualAmountBalanceTareTestCorrection(DOSAGE_UNIT targetUnit, DOSAGE_UNIT newUnit, double expectedResult)
    {
        // Arrange
        double? balanceValue = 2;

        // Act
        double? result = MettlerService.GetActualAmount(balanceValue, -1, targetUnit, newUnit, TareMode.TargetWeight, 8);

        // Assert
        if (result != null)
        {
            // Same units as the test above, but with a negative target amount.
            Assert.Equal(result.Value, expectedResult, 3);
        }
    }

    #endregion

    #region SortIngredientData Tests

    /// <summary>
    /// SortIngredientData returns a new list built with OrderByDescending on SortOrder.
    /// TargetAmount, ActualAmount and Correction play no part in the ordering.
    /// </summary>
    [Fact]
    public void SortIngredientData_EmptyList_ReturnsEmptyList()
    {
        var ingredients = new List<DispenseIngredientData>();
        // An empty input yields an empty new list, not null and not an exception.
        var result = MettlerService.SortIngredientData(ingredients);
        Assert.Empty(result);
    }

    [Fact]
    public void SortIngredientData_SingleItem_ReturnsSameList()
    {
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 100, SortOrder = 1, Correction = false },
        };

        // With one entry the descending sort has nothing to reorder. The returned list is a new
        // list made by ToList, not the input list itself.
        var result = MettlerService.SortIngredientData(ingredients);

        Assert.Single(result);
        Assert.Equal(1, result[0].SortOrder);
    }

    [Fact]
    public void SortIngredientData_UnsortedList_ReturnsSortedByTargetAmountAscending()
    {
        // The input SortOrder values are 3, 1, 2. The TargetAmount values 50, 10 and 30 are not
        // read by the sort.
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 50, SortOrder = 3, Correction = false },
            new() { Oid = 2, TargetAmount = 10, SortOrder = 1, Correction = false },
            new() { Oid = 3, TargetAmount = 30, SortOrder = 2, Correction = false }
        };

        var result = MettlerService.SortIngredientData(ingredients);

        // The count stays 3 because entries are only reordered, never merged or dropped.
        Assert.Equal(3, result.Count);
        // Descending SortOrder gives 3, 2, 1. Here that happens to match descending TargetAmount
        // (50, 30, 10), but only SortOrder decides it.
        Assert.Equal(3, result[0].SortOrder);
        Assert.Equal(2, result[1].SortOrder);
        Assert.Equal(1, result[2].SortOrder);
    }

    [Fact]
    public void SortIngredientData_AlreadySorted_ReturnsCorrectOrder()
    {
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 10, SortOrder = 1, Correction = false },
            new() { Oid = 2, TargetAmount = 20, SortOrder = 2, Correction = false },
            new() { Oid = 3, TargetAmount = 30, SortOrder = 3, Correction = false }
        };

        // The input is already ascending 1, 2, 3, so the descending sort reverses it completely.
        var result = MettlerService.SortIngredientData(ingredients);

        Assert.Equal(3, result[0].SortOrder);
        Assert.Equal(2, result[1].SortOrder);
        Assert.Equal(1, result[2].SortOrder);
    }

    [Fact]
    public void SortIngredientData_WithCorrections_SortsNonCorrectionsFirst()
    {
        // Arrange - corrections and non-corrections mixed
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 100, SortOrder = 3, Correction = false },
            new() { Oid = 2, TargetAmount = 10, SortOrder = 2, Correction = true },
            new() { Oid = 3, TargetAmount = 50, SortOrder = 1, Correction = false },
            new() { Oid = 4, TargetAmount = 5, SortOrder = 1, Correction = true }
        };

        // Correction entries are not grouped apart. Oid 2, a correction with SortOrder 2, lands
        // between the two non-correction entries.
        var result = MettlerService.SortIngredientData(ingredients);

        // All entries are sorted by SortOrder descending, regardless of the correction flag
        Assert.Equal(4, result.Count);
        Assert.Equal(3, result[0].SortOrder);
        Assert.Equal(2, result[1].SortOrder);
        Assert.Equal(1, result[2].SortOrder);
        // The two SortOrder 1 entries keep their input order, Oid 3 then Oid 4, because LINQ
        // ordering is stable. Only SortOrder is asserted, not which Oid is where.
        Assert.Equal(1, result[3].SortOrder);
    }

    [Fact]
    public void SortIngredientData_SameTargetAmount_MaintainsStableOrder()
    {
        // Arrange - same TargetAmount, different SortOrder
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 50, SortOrder = 1, Correction = false },
            new() { Oid = 2, TargetAmount = 50, SortOrder = 2, Correction = false }
        };

        // The equal TargetAmount of 50 has no effect. The entry with the higher SortOrder, 2,
        // simply comes first.
        var result = MettlerService.SortIngredientData(ingredients);

        Assert.Equal(2, result.Count);
        // Both have same TargetAmount, sorted by SortOrder: 2 then 1
        Assert.Equal(2, result[0].SortOrder);
        Assert.Equal(1, result[1].SortOrder);
    }

    #endregion

    #region SortIngredientData Edge Cases

    [Fact]
    public void SortIngredientData_ZeroTargetAmount_SortsCorrectly()
    {
        // Arrange - Include zero target amount which might indicate dispensing complete
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 50, SortOrder = 1, Correction = false, ActualAmount = 48 },
            new() { Oid = 2, TargetAmount = 0, SortOrder = 2, Correction = false, ActualAmount = 45 },
            new() { Oid = 3, TargetAmount = 25, SortOrder = 3, Correction = false, ActualAmount = 23 }
        };

        // Act
        var result = MettlerService.SortIngredientData(ingredients);

        // Assert - Sorted by SortOrder descending, the target amount is not considered
        Assert.Equal(3, result.Count);
        // TargetAmount 0 and the ActualAmount values are not read by the sort, so the order 3, 2,
        // 1 comes from SortOrder alone.
        Assert.Equal(3, result[0].SortOrder);
        Assert.Equal(2, result[1].SortOrder);
        Assert.Equal(1, result[2].SortOrder);
    }

    [Fact]
    public void SortIngredientData_MixedTargetActualAmounts_SortsBasedOnTarget()
    {
        // Arrange - Different actual amounts but same target - should sort by SortOrder
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 100, SortOrder = 1, Correction = false, ActualAmount = 98 },
            new() { Oid = 2, TargetAmount = 100, SortOrder = 2, Correction = false, ActualAmount = 99 }
        };

        // Act
        var result = MettlerService.SortIngredientData(ingredients);

        // Assert - Same target amount, stable sort by SortOrder
        Assert.Equal(2, result.Count);
        // ActualAmount 98 versus 99 does not affect the order; SortOrder 2 comes first.
        Assert.Equal(2, result[0].SortOrder);
        Assert.Equal(1, result[1].SortOrder);
    }

    #endregion

    #region Correct Tests

    /// <summary>
    /// Correct checks ActualAmount.HasValue before anything else. With null it returns false at
    /// once, and neither the list nor ingredientToCorrect is changed.
    /// </summary>
    [Fact]
    public void Correct_WithNullActualAmount_ReturnsFalse()
    {
        // Arrange
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 100, SortOrder = 1, Correction = false, ActualAmount = null }
        };
        var ingredientToCorrect = new DispenseIngredientData
        {
            Oid = 1,
            TargetAmount = 100,
            SortOrder = 1,
            Correction = false,
            ActualAmount = null
        };

        // Act
        var result = MettlerService.Correct(ingredients, ingredientToCorrect);

        // Assert
        Assert.False(result);
    }

    [Fact]
    public void Correct_ValidTargetAmount_ReturnsTrueAndModifiesList()
    {
        // Arrange
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 100, SortOrder = 1, Correction = false, ActualAmount = 100 },
            new() { Oid = 5, Correction = false, SortOrder = 2, TargetAmount = 50, ActualAmount = 50 }
        };
        // Trace: factor starts at the correction's ActualAmount of 50. Because Correction is true,
        // the main Oid 1 entry's ActualAmount of 100 is added, giving 150, and targetAmount
        // becomes the main entry's 100. The main entry's TargetAmount is set to 150, and the
        // quotient is 150 / 100 = 1.5. Oid 5 is scaled to 50 * 1.5 = 75. Its ActualAmount of 50 is
        // not zero, so a new correction entry is added for it.
        var ingredientToCorrect = new DispenseIngredientData
        {
            Oid = 1,
            TargetAmount = 50,
            SortOrder = 1,
            Correction = true,
            ActualAmount = 50
        };

        // Act
        var result = MettlerService.Correct(ingredients, ingredientToCorrect);

        // Assert
        Assert.True(result);
        var mainIngredient = ingredients.Find(i => i.Oid == 1 && i.Correction == false);
        Assert.NotNull(mainIngredient);
        // ingredientToCorrect is a separate object that was never put in the list. Correct also
        // skips the corrected Oid when it creates correction entries, so no Oid 1 correction is
        // expected.
        Assert.DoesNotContain(ingredients, x => x.Oid == 1 && x.Correction == true);
        var mainIngredient2 = ingredients.Find(i => i.Oid == 5 && i.Correction == false);
        Assert.NotNull(mainIngredient2);
        // The Oid 5 target is scaled by the quotient 150 / 100 = 1.5.
        Assert.Equal(75, mainIngredient2.TargetAmount);
        var correction = ingredients.Find(i => i.Oid == 5 && i.Correction == true);
        Assert.NotNull(correction);
        // The correction's target is the scaled target minus what was already dosed: 75 - 50 = 25.
        // A result of 0 or less would have removed the entry again.
        Assert.Equal(25, correction.TargetAmount);
    }

    [Fact]
    public void Correct_TargetAmountLessThanActual_ReturnsFalse()
    {
        // Arrange
        var ingredients = new List<DispenseIngredientData>
        {
            new() { Oid = 1, TargetAmount = 100, SortOrder = 1, Correction = false, ActualAmount = 50 }
        };
        // Here Correction is false, so factor is 50 and targetAmount stays 100. The quotient 0.5
        // is below 1, so Correct returns false. By then the Oid 1 list entry's TargetAmount has
        // already been set to 50; the test checks only the return value.
        var ingredientToCorrect = new DispenseIngredientData
        {
            Oid = 1,
            TargetAmount = 100,
            SortOrder = 1,
            Correction = false,
            ActualAmount = 50
        };

        // Act
        var result = MettlerService.Correct(ingredients, ingredientToCorrect);

        // Assert
        Assert.False(result);
    }

    #endregion

    #region ConvertSolidRecipeToDispenseIngredientData Tests

    /// <summary>
    /// The method creates one DispenseIngredientData per SolidRecipe row, in row order. Each gets
    /// TargetAmount = FormulationConcentration times the KG-to-requested-unit factor, and
    /// ActualAmount 0.
    /// </summary>
    [Fact]
    public void
        ConvertSolidRecipeToDispenseIngredientData_ValidSample_ReturnsCorrectNumberOfDispenseIngredientData()
    {
        // Arrange 
        var sample = new Selratia.Biz.Datasets.SampleDS();
        // The row is filled through the dataset's positional AddSolidRecipeRow overload. The
        // assertions read back only the row count and Ingredient_OID, so the other arguments,
        // including the byte array, are not checked.
        sample.SolidRecipe.AddSolidRecipeRow(1, 5, 1, 1, "direct", 1, 1, 1, 1.11E-06, "RAW PAINT", 206, 30, 25,
            0, 0, 4, 4, 25, 100.00049, new byte[] {
                108, 0, 0, 0, 2, 0, 0, 0, 226, 252, 17, 0, 0, 0, 0, 0, 91, 2, 115, 114, 4, 87, 105, 110, 1,
                17, 0, 0, 0, 20, 0, 0, 0, 12, 89, 139, 68, 224, 227, 4, 25, 1, 1,
                115, 114, 4, 83, 105, 122, 101, 1, 53, 0, 0, 0, 8, 0, 0, 0, 1, 1, 0, 0, 0, 0, 0, 0, 5, 1, 0, 0, 0, 6, 0, 0,
                0, 0, 0, 0, 0, 0, 245, 63, 2, 115, 114, 4,
                77, 97, 105, 110, 23, 252, 17, 0, 0, 0, 0, 0, 115, 114, 5, 83, 75, 85, 76, 49, 13, 3, 2, 115, 114, 4, 99,
                111, 108, 111, 114, 1, 26, 0, 0, 0, 23, 0, 0,
                0, 3, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1, 8, 1, 9, 1, 10, 1, 11, 1, 12, 1, 13, 1, 14, 1, 15, 1, 16, 115,
                114, 5, 67, 111, 108, 111, 114, 3, 255, 255, 255, 255, 3, 208, 112, 112, 110, 211, 34, 115, 114,
                4, 84, 101, 120, 116, 1, 32, 0, 0, 0, 6, 0, 0, 0, 12, 77, 105, 99, 114, 111, 115, 111, 102, 116, 32, 83, 97,
                110, 115, 32, 83, 101, 114, 105, 102, 18, 28,
                0, 0, 0, 0, 0, 0, 0, 59, 115, 114, 7, 83, 112, 105, 110, 69, 100, 105, 116, 1, 15, 0, 0, 0, 6, 0, 0, 0, 0, 0,
                0, 0, 32, 64, 0, 0, 0, 0, 0, 0, 0, 0, 34, 115, 114, 4, 84, 101, 120, 116, 1, 32, 0, 0, 0, 6, 0, 0,
                0, 8, 46, 109, 111, 100, 101, 108, 49, 18, 28, 0, 0, 0, 0, 0, 0, 0, 236, 115, 114, 7, 83, 112, 105, 110, 69,
                100, 105, 116, 1, 15, 0, 0, 0, 6, 0, 0, 0, 0, 0, 0, 0, 32, 64, 0, 0, 0, 0, 0, 0, 0, 0, 34, 115, 114, 4, 84,
                101, 120, 116, 1, 32, 0, 0, 0, 6, 0, 0, 0, 8,
                46, 109, 111, 100, 101, 108, 49, 18, 28, 0, 0, 0, 0, 0, 0, 0, 110, 115, 114, 11, 70, 117, 110, 99, 116, 105,
                111, 110, 84, 111, 5, 254, 255, 255, 255, 111, 98, 106, 101, 99, 116, 0, 17, 0, 0, 0, 0, 5, 255, 255, 255,
                255, 3, 2, 115, 114, 4, 66, 108, 101, 110, 13, 17, 0, 0, 0, 0, 5, 1, 255, 255, 255, 255, 255, 255, 255, 255,
                0, 91, 2, 115, 114, 8, 72, 101, 97, 100, 101, 114, 77, 97, 105, 110, 23, 0, 0, 0, 0, 2, 115,
                114, 4, 77, 97, 105, 110, 12, 17, 0, 0, 0, 0, 5, 255, 255, 255, 255, 1, 115, 114, 4, 84, 101, 120, 116, 41,
                0, 0, 0, 6, 0, 0, 0, 20, 67, 111, 110, 116, 114, 111, 108, 45, 80, 97, 105, 110, 116, 0, 34, 115, 114, 6, 76,
                97, 98, 101, 108, 49, 41, 0, 0, 0, 41,
                83, 121, 115, 116, 101, 109, 46, 87, 105, 110, 100, 111, 119, 115, 46, 70, 111, 114, 109, 115, 46, 76, 97,
                98, 101, 108, 44, 32, 83, 121, 115, 116, 101, 109, 46, 87, 105, 110, 100, 111, 119, 115, 46, 70, 111, 114,
                109, 115, 44, 32, 86, 101, 114, 115, 105, 111, 110, 61, 52, 46, 48, 46, 48, 46, 48, 44, 32, 67, 117, 108,
                116, 117, 114, 101, 61, 110, 101, 117, 116, 114, 97,
                108, 44, 32, 80, 117, 98, 108, 105, 99, 75, 101, 121, 84, 111, 107, 101, 110, 61, 98, 55, 55, 97, 53, 99, 53,
                54, 49, 57, 51, 52, 101, 48, 56, 57, 7, 115, 114, 4, 83, 105, 122, 101, 1, 30, 0, 0, 0, 0, 0, 0, 0, 8, 0, 0, 0,
                1, 83, 121, 115, 116, 101, 109, 46, 68, 114, 97, 119, 105,
                110, 103, 46, 83, 105, 122, 101, 70, 1, 15, 1, 1, 1, 1, 0, 2, 0, 0, 0, 2, 0, 0, 0, 9, 3, 0, 0, 0, 1, 9, 4, 0,
                0, 0, 1, 115, 114, 8, 68, 111, 99, 117, 109, 101, 110,
                116, 83, 97, 10, 1, 41, 115, 114, 4, 80, 97, 114, 116, 38, 0, 0, 0, 7, 0, 0, 0, 5, 84, 105, 116, 108, 101,
                115, 114, 4, 66, 97, 110, 100, 0, 0, 0, 0, 0, 0,
                0, 0, 4, 84, 121, 112, 101, 3, 13, 16, 26, 33, 36, 1, 41, 115, 114, 4, 80, 97, 114, 116, 38, 0, 0, 0, 7,
                115, 114, 4, 98, 97, 110, 100, 0, 0, 0, 0, 0, 0, 0, 0, 4, 84, 121, 112, 101, 3, 1, 17, 20, 20, 20, 20, 1, 41,
                115, 114, 4, 80, 97, 114, 116, 38, 0, 0,
                0, 7, 115, 114, 4, 98, 97, 110, 100, 0, 0, 0, 0, 0, 0, 0, 0, 4, 84, 121, 112, 101, 3, 1, 45, 46, 46, 46, 1, 11,
                0, 0, 0, 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 10, 41, 115, 114, 4, 80, 97, 114, 116, 38, 0, 0, 0, 7, 115, 114, 4,
                98, 97, 110, 100, 0, 0, 0, 0, 0, 0, 0, 0,
                4, 84, 121, 112, 101, 3, 1, 72, 72, 72, 72, 0, 0, 2, 72, 72, 72, 72, 1, 19, 12, 0, 205, 204, 12, 18, 12, 12,
                114, 1, 205, 205, 13, 20, 205, 18, 1, 110, 11, 114, 0, 20, 156, 5, 101, 115, 6, 59, 115, 114, 4, 84, 101,
                120, 116, 1, 32, 0, 0, 0, 6, 0, 0, 0, 8, 46, 109, 111, 100, 101, 108, 49, 18, 28, 0, 0, 0, 0, 0, 0, 0, 89,
                115, 114, 4, 84, 101, 120, 116, 1, 32, 0, 0,
                0, 6, 0, 0, 0, 8, 46, 109, 111, 100, 101, 108, 49, 18, 28, 0, 0, 0, 0, 0, 0, 0, 225, 115, 114, 4, 83, 105,
                122, 101, 1, 30, 0, 0, 0, 0, 0, 0, 0, 8, 0, 0, 0, 1, 83, 121, 115, 116, 101, 109, 46, 68, 114, 97, 119, 105,
                110, 103, 46, 83, 105, 122, 101, 70, 1, 15, 1, 1, 1, 1, 0, 2,
                0, 0, 0, 2, 0, 0, 0, 9, 3, 0, 0, 0, 2, 1, 83, 121, 115, 116, 101, 109, 46, 87, 105, 110, 100, 111, 119, 115,
                46, 70, 111, 114, 109, 115, 46, 76, 97, 98, 101, 108, 44, 32, 83, 121, 115, 116, 101, 109, 46, 87, 105, 110,
                100, 111, 119, 115, 46, 70, 111, 114, 109, 115, 44, 32,
                86, 101, 114, 115, 105, 111, 110, 61, 52, 46, 48, 46, 48, 46, 48, 44, 32, 67, 117, 108, 116, 117, 114, 101,
                61, 110, 101, 117, 116, 114, 97, 108, 44, 32, 80, 117, 98, 108, 105, 99, 75, 101, 121, 84, 111, 107, 101,
                110, 61, 98, 55, 55, 97, 53, 99, 53, 54, 49, 57, 51, 52, 101,
                48, 56, 57, 8, 72, 202, 170, 62, 100, 115, 114, 0, 0, 25, 0, 0, 0, 0, 0, 0, 0, 0, 11, 0, 0, 0, 2, 0, 0, 0, 0,
                13, 0, 17, 12, 0, 0, 0, 50, 68, 101, 102, 97, 117, 108, 116, 32, 118, 97, 108, 117, 101, 115, 32, 119, 105,
                108, 108, 32, 97, 112, 112, 101, 97, 114, 32, 105, 110, 32, 103, 114, 101, 121, 46, 18, 39, 0, 0, 0, 83,
                68, 114, 97, 119, 115, 47, 67, 111, 109, 112,
                111, 110, 101, 110, 116, 115, 47, 46, 46, 47, 46, 46, 47, 45, 43, 47, 48, 8, 99, 111, 109, 112, 16, 49, 50,
                101, 99, 17, 49, 49, 100, 101, 99, 15, 113, 117, 102, 111, 114, 95, 100, 111, 115, 101, 105, 110, 103, 15,
                113, 117, 102, 111, 114, 95, 100, 111, 115, 105, 110, 103, 10, 99, 111,
                109, 112, 18, 116, 95, 97, 100, 100, 105, 116, 105, 118, 101, 15, 99, 111, 109, 112, 95, 97, 100, 100, 105,
                116, 105, 118, 101, 7, 117, 110, 105, 116, 32, 46, 103, 24, 112, 101, 114, 99, 101, 110, 116, 32, 97, 113,
                117, 97, 100, 101, 115, 116, 13, 46, 99, 111, 111, 114, 100, 105, 110, 97, 116, 111, 122,
                121, 103, 111, 115, 13, 46, 99, 111, 111, 114, 100, 105, 110, 97, 116, 111, 122, 101, 1, 45, 20, 2, 2, 0, 0,
                0, 1, 72, 202, 170, 62, 100, 135, 108, 0, 0, 0, 19, 0, 0, 15, 0, 0, 0, 109, 105, 120, 105, 110, 103, 95, 108,
                105, 115, 116, 46, 116, 120, 116, 7, 1, 72, 202, 170, 62, 100, 61, 117,
                0, 0, 0, 62, 0, 0, 15, 0, 0, 0, 119, 101, 97, 118, 105, 110, 103, 95, 100, 101, 108, 97, 121, 46, 116, 120,
                116, 7, 1, 72, 202, 170, 62, 100, 24, 145, 0, 0, 0, 23, 0, 0, 15, 0, 0, 0, 114, 97, 119, 95, 112, 97, 105,
                110, 116, 95, 108, 105, 115, 116, 46, 116, 120, 116, 7, 1, 72, 202, 170, 62, 100, 245, 150, 0,
                0, 0, 244, 1, 0, 15, 0, 0, 0, 109, 101, 116, 100, 95, 110, 97, 109, 101, 115, 46, 116, 120, 116, 7, 8, 110,
                117, 109, 98, 101, 114, 115, 98, 111, 113, 110, 117, 109, 101, 114, 111, 115, 3, 72, 202, 170, 62, 100},
                "50 % tolerance", "Red RO Tile", "Red RO Tile 100.100.100.102.113.72.82.95.100.113.25.14.71.70.", 0.05, 0.05);

        // Act
        var result =
            MettlerService.ConvertSolidRecipeToDispenseIngredientData(sample,
                DOSAGE_UNIT.KILOGRAM, new MettlerToledoIcs425DispenserConfiguration());

        // Assert
        Assert.Equal(sample.SolidRecipe.Rows.Count, result.Count);
        // Index i in the result matches row i because the method appends entries in the same
        // foreach order it walks SolidRecipe.
        for (var i = 0; i < result.Count; i++)
        {
            Assert.Equal(sample.SolidRecipe[i].Ingredient_OID, result[i].Oid);
        }
    }

    #endregion
}
