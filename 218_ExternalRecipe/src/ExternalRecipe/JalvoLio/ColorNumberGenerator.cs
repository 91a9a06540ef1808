/*
 * Assigns the next free color number to a result's ResultColorNumber property, but only if the
 * user holds the generator permission, the result has a physical sample and no number other than
 * "0" is set yet. The colorant set's folder picks one of two ranges, each with its own stored
 * procedure that lists used numbers. The method walks those numbers upward from the range start to
 * find the first gap, writes it as invariant text and raises a change notification.
 */
using System;
using System.Globalization;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.DataLayer;
using Selratia.Permissions;
using Selratia.Persistence.SqlServer.Legacy;

namespace ExternalRecipe.JalvoLio;
public class ColorNumberGenerator
{
    private const int PasteStart = 40000;
    private const int WaterinktStart = 70000;

    public static void GenerateColorNumber(ResultDS.ResultRow resultRow, PropertiesBO propertiesBo, ColorantSetDS.ColorantSetRow colorantSet)
    {
        if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JalvoLioNumberGenerator))
        {
            return;
        }

        if (resultRow.IsPhysical_Sample_OIDNull())
        {
            return;
        }

        var property = propertiesBo.PropertySet.InstanceWithPropertyTypeID("ResultColorNumber");
        if (property == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(property.AsString) && property.AsString != "0")
        {
            // Result has already a ColorNumber
            return;
        }

        var isWaterinkSpecificationType = colorantSet.Folder_OID == new Guid("1A2B8A6E-1952-446B-A6CF-F48427F7F864");

        IDataHelper dataHelper = DataLayerBase.CreateDataHelper();
        var usedColorNumberTable = isWaterinkSpecificationType
            ? dataHelper.ExecuteReader(Query.Create("usp_Select_WaterinktColorNumber", []))
            : dataHelper.ExecuteReader(Query.Create("usp_Select_ColorNumber", []));

        var colorNumberStart = isWaterinkSpecificationType ? WaterinktStart : PasteStart;

        // The walk relies on the rows coming back in ascending order. For example, with 40000,
        // 40001 and 40003 used, the counter goes from 40000 to 40002 and stops at 40003. An empty
        // table, or a first row above the start, yields the start itself.
        foreach (var colorNumber in usedColorNumberTable)
        {
            if (Convert.ToInt32(colorNumber[0]) != colorNumberStart)
            {
                break;
            }

            colorNumberStart++;
        }

        property.AsString = colorNumberStart.ToString(CultureInfo.InvariantCulture);

        // The business object changed event is raised so that listeners pick up the new property
        // value.
        propertiesBo.FireBusinessObjectChanged(null);
    }
}
