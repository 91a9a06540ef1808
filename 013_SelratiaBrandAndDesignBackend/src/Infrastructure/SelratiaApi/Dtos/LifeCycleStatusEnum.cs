/*
 * Implicit values run from 0 to 5, so Undefined is the default value.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

public enum LifeCycleStatusEnum
{
    Undefined,

    Development,

    Approved,

    Expired,

    Archived,
    
    Historized    
}
