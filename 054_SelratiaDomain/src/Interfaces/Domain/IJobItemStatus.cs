/*
 * Status of a job item, made of an optional pass flag, an optional score and the creation date.
 */
using System;

namespace Selratia.Domain.Interfaces.Domain;
public interface IJobItemStatus
{
    bool? Passed { get; }
    double? Score { get; }
    DateTime CreationDate { get; }
}
