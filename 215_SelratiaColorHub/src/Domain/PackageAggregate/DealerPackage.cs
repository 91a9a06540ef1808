/*
 * Models a dealer package, which has a name and a list of shade property types. Publish turns the
 * package into a new DealerPackageVersion carrying a JSON payload. ToDetail extends the package
 * with product and single-shade alias details to form DealerPackageDetail.
 * DealerPackageShadePropertyTypesResult only wraps the property type list.
 */
using System;
using System.Collections.Generic;
using static System.Collections.Specialized.BitVector32;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class DealerPackage : DomainObject
    {
        /// <summary>
        /// Relies on the property initializers, which leave Name empty and ShadePropertyTypes as an
        /// empty list.
        /// </summary>
        public DealerPackage() { }
        public DealerPackage(string name, 
            List<ShadePropertyType> shadePropertyTypes) 
            : this(SequentialGuidCreatorStatic.NewGuid(), name, shadePropertyTypes)
        {
        }
        /// <summary>
        /// The given list replaces the initializer's empty list, so a null argument is stored as
        /// null.
        /// </summary>
        public DealerPackage(Guid id, string name, List<ShadePropertyType> shadePropertyTypes) : base(id)
        {
            Name = name;
            ShadePropertyTypes = shadePropertyTypes;
        }
        /// <summary>
        /// Passes this package's Id as dealerPackageId. The four-argument DealerPackageVersion
        /// constructor generates a fresh version id. The package itself is not changed, so the
        /// caller must store the returned version.
        /// </summary>
        public DealerPackageVersion Publish(string version, string description, string json)
        {
            return new DealerPackageVersion(Id, version, description, json);
        }

        public string Name { get; set; } = string.Empty;

        public List<ShadePropertyType> ShadePropertyTypes { get; private set; } = new List<ShadePropertyType>();

        public DealerPackageDetail ToDetail(IList<ProductAliasDetail> products, IList<SingleShadeAliasDetail> singleShades)
        {
            return new DealerPackageDetail(Id, Name, ShadePropertyTypes, products, singleShades);
        }
    }
    public class DealerPackageDetail: DealerPackage
    {
        public DealerPackageDetail(Guid id, 
            string name, 
            List<ShadePropertyType> shadePropertyTypes, 
            IList<ProductAliasDetail> products,
            IList<SingleShadeAliasDetail> singleShades)
            :base(id, name, shadePropertyTypes)
        {
            ProductAliasList = products;
            SingleShadeAliasList = singleShades;
            // Computed once from the id, so id X gives "packages/X/shades".
            ShadeAliasUrl = $"packages/{id}/shades";
        }

        public IList<ProductAliasDetail> ProductAliasList { get; set; }
        public IList<SingleShadeAliasDetail> SingleShadeAliasList { get; set; }
        public string ShadeAliasUrl { get; }

    }
    public class DealerPackageShadePropertyTypesResult
    {
        public DealerPackageShadePropertyTypesResult(IList<ShadePropertyType> shadePropertyTypes)
        {
            ShadePropertyTypes = shadePropertyTypes;
        }
        public IList<ShadePropertyType> ShadePropertyTypes { get; set; }
    }
}
