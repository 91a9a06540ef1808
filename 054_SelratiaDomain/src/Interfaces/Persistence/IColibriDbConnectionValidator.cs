/*
 * Declares validation of a read-only connection or a connection DTO, returning a flag and a
 * message.
 */
using System;
using Selratia.Domain.FileEntities.Settings;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriDbConnectionValidator
{
    Tuple<bool, string> Validate(IReadonlyColibriDbConnection colibriDbConnection);
    Tuple<bool, string> Validate(ColibriDbConnection colibriDbConnectionDto);
}
