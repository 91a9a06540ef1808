using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Selratia.Licensing.Services
{
    /// <summary>
    /// The hardware fingerprint of this machine, as licences lock to it: a version tag followed by
    /// one hash per machine trait ("2.0-4A1A6DDC-1D358CB0-..."). Two fingerprints are compared
    /// trait by trait, so a machine whose parts partly changed still matches within a tolerance.
    /// </summary>
    public sealed class MachineProfile
    {
        private const string HashVersion = "2.0";
        private const char Separator = '-';

        private static readonly Lazy<MachineProfile> Current = new(() => new MachineProfile(ReadTraits()));

        private readonly string[] parts;

        private MachineProfile(IEnumerable<string> traits)
        {
            parts = traits.Select(trait => (trait ?? string.Empty).GetDeterministicHashCode().ToString("X")).ToArray();
        }

        /// <summary>
        /// The fingerprint of the machine this process runs on, read once.
        /// </summary>
        public static MachineProfile Instance() => Current.Value;

        /// <summary>
        /// The fingerprint in the current (2.0) format.
        /// </summary>
        public string Hash20 => HashVersion + Separator + string.Join(Separator.ToString(), parts);

        /// <summary>
        /// Counts the traits in which the given fingerprint differs from this machine, reporting
        /// each difference. A fingerprint of another format differs in every trait.
        /// </summary>
        public int CompareHashToCurrentMachine(string hash, Action<string> report)
        {
            if (string.IsNullOrWhiteSpace(hash))
            {
                throw new ArgumentException("No machine fingerprint given.", nameof(hash));
            }

            var given = hash.Trim().Split(Separator);
            if (given[0] != HashVersion)
            {
                report?.Invoke($"Fingerprint format '{given[0]}' is not '{HashVersion}'.");
                return Math.Max(given.Length - 1, parts.Length);
            }

            var givenParts = given.Skip(1).ToArray();
            var differences = Math.Abs(givenParts.Length - parts.Length);
            if (differences > 0)
            {
                report?.Invoke($"Fingerprint has {givenParts.Length} traits, this machine {parts.Length}.");
            }

            for (var i = 0; i < Math.Min(givenParts.Length, parts.Length); i++)
            {
                if (!string.Equals(givenParts[i], parts[i], StringComparison.OrdinalIgnoreCase))
                {
                    differences++;
                    report?.Invoke($"Trait {i + 1} differs.");
                }
            }

            return differences;
        }

        /// <summary>
        /// True when the given fingerprint differs from this machine in at most toleranceLevel traits.
        /// </summary>
        public bool CompareTo(string hash, int toleranceLevel) => CompareHashToCurrentMachine(hash, null) <= toleranceLevel;

        private static IEnumerable<string> ReadTraits()
        {
            yield return Read(() => Environment.MachineName);
            yield return Read(() => Environment.ProcessorCount.ToString());
            yield return Read(() => Environment.OSVersion.Platform.ToString());
            yield return Read(() => Environment.Is64BitOperatingSystem.ToString());
            yield return Read(() => Environment.UserDomainName);
            yield return Read(() => Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER"));
            yield return Read(() => new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory is { Length: > 0 } dir ? dir : "/")).TotalSize.ToString());
            yield return Read(() => NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(mac => mac.Length > 0)
                .OrderBy(mac => mac, StringComparer.Ordinal)
                .FirstOrDefault());
            yield return Read(() => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : null);
        }

        /// <summary>
        /// A trait that cannot be read counts as empty, so it still compares equal on the same machine.
        /// </summary>
        private static string Read(Func<string> trait)
        {
            try
            {
                return trait() ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
