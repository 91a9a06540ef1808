/*
 * Hashes a string's UTF-8 bytes with SHA-256 and returns the 32-byte digest as 64 uppercase
 * hexadecimal characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.Adapters.Facades;

public class HashService : IHashService
{
    public string Sha256Hash(string toBeHashed)
    {
        using var sha256 = SHA256.Create();
        // Encoding.GetBytes throws ArgumentNullException when the input is null.
        var toBeHashedBytes = Encoding.UTF8.GetBytes(toBeHashed);
        var hashBytes = sha256.ComputeHash(toBeHashedBytes);

        return Convert.ToHexString(hashBytes);
    }
}
