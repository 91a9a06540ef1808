/*
 * Turns a paging offset into an opaque cursor string and back: the string is Base64 of the UTF-8
 * JSON of a JobCursor, and a null cursor reads back as null.
 */
using System.Text;
using System.Text.Json;
using Selvera.Evaluation.Application.Pagination.Cursors;

namespace Selvera.Evaluation.Application.Mappers;

public static class JobCursorMapper
{
    public static JobCursor? FromCursorString(string? cursor)
    {
        if (cursor is null)
        {
            return null;
        }

        // Input that is not valid Base64 throws FormatException here; it does not yield null.
        var json =
            Encoding.UTF8.GetString(Convert.FromBase64String(cursor));

        return
            JsonSerializer.Deserialize<JobCursor>(json);
    }

    public static string ToCursorString(int offset)
    {
        var json =
            JsonSerializer.Serialize(new JobCursor(offset));

        return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
    }
}
