using Selratia.Licensing.Entities;
using System.Security.Cryptography;
using System.Text;

namespace Selratia.Licensing.Services;


/// <summary>
/// Utilities to compute license signatures.
/// </summary>
public static class SignatureCalculator
{
    /// <summary>
    /// Computes the signature for a license request, see
    /// <see cref="AccessManager.LoadLicense"/> for more information.
    /// </summary>
    /// <param name="licenseRequestRow">the license request row to calculate the
    /// signature for</param>
    /// <returns>the signature</returns>
    public static string CalculateSignature(
        SelratiaLicenseRequestFileDS.LicenseRequestRow licenseRequestRow)
    {
        // Selected request fields are joined into one compact string, hashed with MD5 over its
        // UTF-8 bytes and returned as 32 upper-case hex digits.
        string cryptRecord = GetCompactLicenseText(licenseRequestRow);
        // MD5 gives 16 bytes, so the signature is always 32 characters long.
        return ToHexString(MD5.HashData(new UTF8Encoding().GetBytes(cryptRecord)));
    }


    private static string GetCompactLicenseText(
        SelratiaLicenseRequestFileDS.LicenseRequestRow licenseRequestRow)
    {
        // Field order is part of the result; reordering these appends changes every signature.
        var bufB = new StringBuilder(200);
        bufB.Append(licenseRequestRow.Company);
        bufB.Append(licenseRequestRow.Contact);
        bufB.Append(licenseRequestRow.Email);
        // The timestamp is fixed at 14 digits down to the second, so fractions of a second never
        // affect the signature.
        string strDateTime = licenseRequestRow.DateTime.ToString("yyyyMMddHHmmss");
        bufB.Append(strDateTime);
        bufB.Append(licenseRequestRow.MachineName);
        bufB.Append(licenseRequestRow.License_ID1);
        bufB.Append(licenseRequestRow.License_ID2);
        bufB.Append(licenseRequestRow.TestLicenseID);
        bufB.Append(licenseRequestRow.SelratiaVersion);
        string source = bufB.ToString();
        var bufC = new StringBuilder(200);
        for (int i = 0; i < source.Length; i++)
        {
            char c = source[i];
            // Every character at or below the space (code 32) is dropped, so spaces, tabs and line
            // breaks anywhere in the fields change nothing, e.g. "Ab Cd" and "AbCd" sign alike.
            if (c > ' ')
            {
                bufC.Append(c);
            }
        }
        return bufC.ToString();
    }


    private static string ToHexString(byte[] bytes)
    {
        var textBuilder = new StringBuilder(bytes.Length * 2);
        for (int i = 0; i < bytes.Length; i++)
        {
            // X2 writes two upper-case digits per byte and keeps leading zeros, e.g. 10 becomes
            // "0A".
            textBuilder.Append(bytes[i].ToString("X2"));
        }

        return textBuilder.ToString();
    }
}
