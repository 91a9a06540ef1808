/*
 * Hands out shared Light instances, caching one per distinct illuminant/observer and
 * bandpass-correction state in a process-wide concurrent dictionary. Built-in illuminants are
 * keyed by the IlluminantObserver itself. User-defined ones are keyed by the
 * DiscreteSpectrumWithObserver built from them, so the two kinds of key share one cache without
 * ever matching each other. Repeated calls with equal arguments return the same Light object.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Entities;
using Selratia.Compute.Services.Colorimetry.AstmE2022;
using System;
using System.Collections.Concurrent;

namespace Selratia.Compute.Services.Colorimetry;
public static partial class LightFactory
{
    /// <summary>
    /// Shared across threads. GetOrAdd may run a factory more than once under contention, but only
    /// one Light is stored and returned for each key.
    /// </summary>
    private static readonly ConcurrentDictionary<LightKey, Light> LightCache = new();

    public static Light GetInstance(IlluminantObserver illuminantObserver, BandpassCorrectedState bandpassCorrected = BandpassCorrectedState.Unknown)
    {
        if (illuminantObserver.IsUserDefined)
        {
            // The spectrum is built on every call, cache hits included, because it is the key.
            // User-defined illuminants whose spectra compare equal share one Light.
            var discreteSpectrumWithObserver = DiscreteSpectrumWithObserver.FromUserDefinedIlluminantObserver(illuminantObserver);

            var lightWithSpectrumKey = new LightKey(
                discreteSpectrumWithObserver: discreteSpectrumWithObserver,
                bandpassCorrected: bandpassCorrected
                );

            return LightCache.GetOrAdd(
                key: lightWithSpectrumKey,
                valueFactory: _ => new Light(discreteSpectrumWithObserver, bandpassCorrected)
                );
        }
        else
        {
            var lightWithIlluminantObserverKey = new LightKey(
                illuminantObserver: illuminantObserver,
                bandpassCorrected: bandpassCorrected
            );

            return LightCache.GetOrAdd(
                key: lightWithIlluminantObserverKey,
                valueFactory: _ => new Light(illuminantObserver, bandpassCorrected)
                );
        }
    }

    internal readonly partial struct LightKey : IEquatable<LightKey>
    {
        private readonly IlluminantObserver? _illuminantObserver;
        private readonly DiscreteSpectrumWithObserver? _discreteSpectrumWithObserver;
        private readonly BandpassCorrectedState _bandpassCorrected;

        public bool IsIlluminantObserver => _illuminantObserver is not null;
        public bool IsDiscreteSpectrumWithObserver => _discreteSpectrumWithObserver is not null;

        public LightKey(IlluminantObserver illuminantObserver, BandpassCorrectedState bandpassCorrected)
        {
            _illuminantObserver = illuminantObserver;
            _discreteSpectrumWithObserver = null;
            _bandpassCorrected = bandpassCorrected;
        }

        public LightKey(DiscreteSpectrumWithObserver discreteSpectrumWithObserver, BandpassCorrectedState bandpassCorrected)
        {
            _discreteSpectrumWithObserver = discreteSpectrumWithObserver;
            _illuminantObserver = null;
            _bandpassCorrected = bandpassCorrected;
        }

        public bool Equals(LightKey other)
        {
            // Bandpass state is compared first, so the same illuminant with Unknown and with
            // another state gets two separate Light entries.
            if (_bandpassCorrected != other._bandpassCorrected)
                return false;

            // Both sides must be the same kind of key; an illuminant key against a spectrum key
            // falls through to false.
            if (IsIlluminantObserver && other.IsIlluminantObserver)
                return object.Equals(_illuminantObserver, other._illuminantObserver);

            if (IsDiscreteSpectrumWithObserver && other.IsDiscreteSpectrumWithObserver)
                return _discreteSpectrumWithObserver!.Equals(other._discreteSpectrumWithObserver);

            return false;
        }

        public override bool Equals(object? obj)
        {
            if (obj is LightKey other)
            {
                return Equals(other);
            }

            return false;
        }

        /// <summary>
        /// Hashes the same component that Equals compares, plus the bandpass state, so equal keys
        /// hash alike. This relies on DiscreteSpectrumWithObserver's GetHashCode agreeing with its
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (IsIlluminantObserver)
            {
                return HashCode.Combine(
                    _illuminantObserver?.GetHashCode() ?? 0,
                    _bandpassCorrected
                );
            }
            if (IsDiscreteSpectrumWithObserver)
            {
                return HashCode.Combine(
                    _discreteSpectrumWithObserver?.GetHashCode() ?? 0,
                    _bandpassCorrected
                );
            }

            return 0;
        }
    }
}
