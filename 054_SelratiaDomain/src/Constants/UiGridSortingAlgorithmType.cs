/*
 * Wraps three UiGridSortingAlgorithmTypeEnum values in fixed instances; with a private constructor
 * and no enum-to-instance lookup, callers use the static fields directly.
 */
using System;

namespace Selratia.Domain.Constants
{
    public class UiGridSortingAlgorithmType
    {
        public static readonly UiGridSortingAlgorithmType Default = new UiGridSortingAlgorithmType(UiGridSortingAlgorithmTypeEnum.Default);
        public static readonly UiGridSortingAlgorithmType LimitAttributeValueSorting = new UiGridSortingAlgorithmType(UiGridSortingAlgorithmTypeEnum.LimitAttributeValueSorting);
        public static readonly UiGridSortingAlgorithmType DateTimeSorting = new UiGridSortingAlgorithmType(UiGridSortingAlgorithmTypeEnum.DateTimeSorting);

        /// <summary>
        /// Private, so these three remain the only instances.
        /// </summary>
        private UiGridSortingAlgorithmType(UiGridSortingAlgorithmTypeEnum type) {
            this.Type = type;
        }

        public UiGridSortingAlgorithmTypeEnum Type { get; }
    }
}
