/*
 * Declares conversion of UTC values to local time, with a nullable overload, short date-time
 * formatting and reading of a date from a serialized string, which may yield null.
 */
using System;

namespace Selratia.Domain.Interfaces.Biz;

public interface IDateTimeService
{
    DateTime GetLocalDateTime(DateTime utcDateTime);

    DateTime? GetLocalDateTime(DateTime? utcDateTime);

    string GetFormattedDateTimeShort(DateTime dateTime);

    DateTime? GetDateTimeFromSerializedString(string str);
}
