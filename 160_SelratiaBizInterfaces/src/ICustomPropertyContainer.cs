/*
 * Declares an IBO that carries custom properties: types are listed or enumerated, values are
 * fetched by type object or type string, and the set is backed by a PropertiesDS.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface ICustomPropertyContainer : IBO
    {
        IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum { get; }
        IList<ICustomPropertyType> CustomPropertyTypes { get; }
        ICustomPropertyValue GetCustomProperty(ICustomPropertyType type);
        ICustomPropertyValue GetCustomProperty(string type);
        Boolean HasPropertyChanges();
        PropertiesDS PropertiesDS { get; }
        /// <summary>
        /// CloneProperties returns a new container for the given record OID, while CopyProperties
        /// takes the same argument and returns nothing.
        /// </summary>
        ICustomPropertyContainer CloneProperties(System.Guid newRecordOid);
        void CopyProperties(System.Guid newRecordOid);
        void SaveProperties();
    }
}
