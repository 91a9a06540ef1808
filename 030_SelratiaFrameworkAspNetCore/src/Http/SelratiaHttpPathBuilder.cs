using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Framework.AspNetCore.Http
{

    /// <summary>
    /// Help to create terminating url's without a single point of change.
    /// </summary>
    public static class SelratiaHttpPathBuilder
    {
        /// <summary>
        /// Creates a url enpoint without leading or trailing slash.
        /// </summary>
        /// <param name="pathItems">Endpoint partials</param>
        public static string CreatePath(params string[] pathItems)
        {

            if (pathItems == null || pathItems.Length == 0)
            {
                return "";
            }

            // Every kept item gets one trailing slash here, so joining needs no separator logic.
            Queue<string> result = new Queue<string>();

            foreach (var item in pathItems)
            {
                // A null segment counts as empty and is skipped rather than throwing.
                var resultItem = item ?? "";

                resultItem = resultItem.TrimEnd('/');
                resultItem = resultItem.TrimStart('/');

                // Segments that are empty or whitespace after trimming are dropped, so "a", "/",
                // "b" gives "a/b".
                if (!String.IsNullOrWhiteSpace(resultItem))
                {
                    result.Enqueue(resultItem + '/');
                }
            }


            var path = String.Concat(result);

            // Only the final joined slash is removed; inner slashes of a segment like "a/b" stay.
            path = path.TrimEnd('/');

            return path;
        }
    }
}
