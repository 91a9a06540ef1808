/*
 * String wrapper that refuses null or empty values, stored as an EF Core owned type and converted
 * implicitly to and from string.
 */
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace Selratia.BrandAndDesign.Backend.Domain.Shared;

[Owned]
public class NotEmptyString
{
    private string Value { get; }

    public NotEmptyString(string value)
    {
        // Only null and "" fail; whitespace such as " " is accepted.
        if(string.IsNullOrEmpty(value))
            throw new EmptyValueException();

        Value = value; 
    }
    
    public static implicit operator string(NotEmptyString value) => value.Value;
    public static implicit operator NotEmptyString(string value) => new NotEmptyString(value);
}

public class EmptyValueException() : HttpException(message: "Mandatory value is not provided", httpCode: 400, errorCode: ErrorCode.BD3);
