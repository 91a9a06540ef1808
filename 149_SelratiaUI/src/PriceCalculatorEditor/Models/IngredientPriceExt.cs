/*
 * Grid row for one ingredient's price. Display fields are read from an Ingredient and the price
 * from an IngredientPrice, and both are excluded from UI serialization. When no IngredientPrice
 * exists, a price edit is not stored; instead the row raises a Price change and asks the attached
 * PricesEditorViewModel to show an error toast naming the ingredient. lastValue keeps that toast
 * from repeating while the same value is entered again.
 */
using System;
using System.ComponentModel;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Localization.Abstractions;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;

namespace Selratia.Ui.PriceCalculatorEditor.Models
{
    public class IngredientPriceExt : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public Guid Oid { get => Ingredient?.Oid ?? Guid.Empty; set { } }
        [DoNotSerializeToUi] public Ingredient Ingredient { get; set; }
        public string ColorPreview => Ingredient?.DisplayColorOverWhiteBlack;
        public string Type => Ingredient?.IngredientType.ToString();
        public string ColorGroup => Ingredient?.ColorGroup?.ToString();
        public string IngredientName => Ingredient?.Name;
        public string ProductCode => Ingredient?.ProductCode;
        private decimal? lastValue;
        public decimal? Price
        {
            get => IngredientPrice?.Price;
            set
            {
                if(IngredientPrice is not null)
                {
                    IngredientPrice.Price = value;
                }
                else if(lastValue != value)
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Price)));
                    IngredientCodeNullMessage();
                }
                // Updated in every case, including when the price was stored, so the next
                // comparison uses the most recently entered value.
                lastValue = value;
            }
        }
        
        private void IngredientCodeNullMessage()
        {
            // Skipped when no ViewModel is attached. The localized literal serves as a format
            // string with the ingredient name as its argument.
            ViewModel?.CreateToastr(string.Format(Literals.Instance.GetLiteral("NO_PRODUCT_CODE_DEFINED"), IngredientName), LiteralsResx.ERROR, ToastrTypeEnum.Error, ToastrMessageTypeEnum.Common);
        }
        [DoNotSerializeToUi] public IngredientPrice IngredientPrice { get; set; }
        [DoNotSerializeToUi] public PricesEditorViewModel ViewModel { get; set; }
    }
}
