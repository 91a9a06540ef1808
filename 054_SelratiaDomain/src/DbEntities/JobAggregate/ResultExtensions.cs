using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.JobAggregate
{
    public static class ResultExtensions
    {
        /// <summary>
        /// The result instance is not used; this overload only lets callers validate through a
        /// Result.
        /// </summary>
        public static void ValidateResultCodeLength(this Result result, string newResultCode)
        {
            ValidateResultCodeLength(newResultCode);
        }

        public static void ValidateResultCodeLength(string newResultCode)
        {
            // A null code passes, because a null length compares as not greater than 50.
            if (newResultCode?.Length > 50)
            {
                throw new ArgumentException($"The ResultCode ('Recipe ID') must not be longer than {50} characters.",
                    nameof(newResultCode));
            }
        }

        public static string ClipResultCodeToMaxLength(string resultCode)
        {
            // Null and codes of 50 characters or fewer are returned unchanged, so null stays null.
            if (!(resultCode?.Length > 50))
                return resultCode;

            return resultCode.Substring(0, 50);
        }

        /// <summary>
        /// The resultcode of a clone should not be the same
        /// as for the original result. We therefore enhance the original
        /// Recipe ID with the last 12 chars of the result OID
        /// </summary>
        public static string CreateNewResultCode(Guid resultOid, string resultCode)
        {
            // A Guid's "D" form is 36 characters, and its last group starts at index 24, giving a
            // 12-character suffix.
            var suffix = resultOid.ToString().Substring(24, 12).ToUpper();
            // 37 prefix characters, the hyphen and the 12-character suffix give exactly 50, so the
            // new code passes ValidateResultCodeLength. A null code becomes "", giving for example
            // "-0A1B2C3D4E5F".
            var prefix = resultCode?.Length > 37 ? resultCode.Substring(0, 37) : resultCode ?? "";
            var newResultCode = ClipResultCodeToMaxLength(prefix) + "-" + suffix;
            return newResultCode;
        }
    }
}
