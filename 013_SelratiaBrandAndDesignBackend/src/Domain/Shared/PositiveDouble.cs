/*
 * Double wrapper that refuses negative values, stored as an EF Core owned type and converted
 * implicitly to and from double.
 */
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Domain.Shared;

[Owned]
public class PositiveDouble
{
    private double Value { get; }

    public PositiveDouble(double value)
    {
        // Zero passes, and so does NaN, since any comparison with NaN is false.
        if(value < 0)
            throw new InvalidNegativeNumberException();

        Value = value;
    }
    
    public static implicit operator double(PositiveDouble value) => value.Value;
    public static implicit operator PositiveDouble(double value) => new PositiveDouble(value);
}

public class InvalidNegativeNumberException() : HttpException(message: "Value must be positive", httpCode: 400, errorCode: ErrorCode.BD14);
