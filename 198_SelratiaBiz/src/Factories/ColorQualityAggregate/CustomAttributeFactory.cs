namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    using System;

    using Selratia.Domain.Abstractions.Constants;
    using Selratia.Domain.DbEntities.ColorQualityAggregate;
    using Selratia.Domain.Interfaces.Factory;

    /// <summary>
    /// The custom attribute factory.
    /// </summary>
    public class CustomAttributeFactory : EntityFactoryBase<CustomAttribute>, ICustomAttributeFactory
    {
        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="customAttribute">
        /// The custom attribute.
        /// </param>
        /// <returns>
        /// The <see cref="CustomAttribute"/>.
        /// </returns>
        public CustomAttribute Create(CustomAttribute customAttribute)
        {
            // Copies only Name, Formula, DataType and Type from an existing attribute into a new
            // entity; the source instance is not reused.
            if (customAttribute == null)
            {
                throw new ArgumentNullException(nameof(customAttribute));
            }

            return this.Create(customAttribute.Name, customAttribute.Formula, customAttribute.DataType, customAttribute.Type);
        }

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="formula">
        /// The formula.
        /// </param>
        /// <param name="dataType">
        /// The data type.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The <see cref="CustomAttribute"/>.
        /// </returns>
        public CustomAttribute Create(
            string name,
            string formula,
            CustomAttributeEnums.CustomAttributeDataTypeEnum dataType,
            CustomAttributeEnums.CustomAttributeTypeEnum type)
        {
            // Name and formula must not be null, but empty strings are accepted here.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (formula == null)
            {
                throw new ArgumentNullException(nameof(formula));
            }

            // A fresh entity from the base factory; the enum values are stored as given without
            // range checks.
            var result = this.Create();

            result.Name = name;
            result.Formula = formula;
            result.DataType = dataType;
            result.Type = type;

            return result;
        }
    }
}
