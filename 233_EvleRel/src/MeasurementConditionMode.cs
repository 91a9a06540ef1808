/*
 * A closed set of measurement condition modes written as static instances, each registering itself
 * by Id in a shared dictionary when constructed. The private constructor limits the set to the
 * four instances declared here, and lookups and the D8 list read that dictionary. Display text
 * comes from a delegate, so it is read from the resource literals whenever ToString runs. Default
 * is D8Sci, which lookups fall back to.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvleRel
{
    /// <summary>
    /// Entry class that represents Working Mode operations. More like a bizarre enum.
    /// </summary>
    public class MeasurementConditionMode
    {
        /// <summary>
        /// Must be declared before the static instances: static fields initialize in textual order,
        /// and each constructor adds to this dictionary.
        /// </summary>
        private static readonly Dictionary<int, MeasurementConditionMode> AllElementsDictionary = new Dictionary<int, MeasurementConditionMode>();

        private readonly Func<string> literalDelegate;

        public int Id { get; }

        public bool IsD8 { get; }

        public GeometryType GeometryType { get; }

        public SpecularType SpecularType { get; }

        public static readonly MeasurementConditionMode Undefined = new MeasurementConditionMode(-1, false, () => SpectroLiteralsResx.UNDEFINED, null, null);

        public static readonly MeasurementConditionMode D8Sci = new MeasurementConditionMode(0, true, () => SpectroLiteralsResx.SPECULAR_SPIN, GeometryType.GEOMETRY_D8, SpecularType.SPIN);

        public static readonly MeasurementConditionMode D8Sce = new MeasurementConditionMode(1, true, () => SpectroLiteralsResx.SPECULAR_SPEX, GeometryType.GEOMETRY_D8, SpecularType.SPEX);

        public static readonly MeasurementConditionMode D8SciSce = new MeasurementConditionMode(2, true, () => SpectroLiteralsResx.SPECULAR_BOTH, GeometryType.GEOMETRY_D8_SCI_SCE, SpecularType.Wildcard);

        private MeasurementConditionMode(int id, bool isD8, Func<string> literalDelegate, GeometryType geometryType, SpecularType specularType)
        {
            this.Id = id;

            this.IsD8 = isD8;

            this.literalDelegate = literalDelegate;

            this.GeometryType = geometryType;

            this.SpecularType = specularType;

            // Add throws on a repeated Id, so each instance needs a unique Id.
            AllElementsDictionary.Add(this.Id, this);
        }

        /// <summary>
        /// Returns a <see cref="MeasurementConditionMode"/> depending on the Id passed as a parameter. If not found or not a D8 mode returns the Default value.
        /// </summary>
        public static MeasurementConditionMode FromIdOrDefault(int id)
        {
            // Undefined (id -1) exists but is not D8, so asking for it returns D8Sci; id 2 returns
            // D8SciSce.
            return AllElementsDictionary.ContainsKey(id) && AllElementsDictionary[id].IsD8 ? AllElementsDictionary[id] : Default;
        }

        public override string ToString()
        {
            // The literal is fetched at call time rather than captured at construction.
            return this.literalDelegate.Invoke();
        }

        public static List<MeasurementConditionMode> D8Elements()
        {
            // Excludes Undefined, leaving D8Sci, D8Sce and D8SciSce.
            return AllElementsDictionary.Values.Where(m => m.IsD8).ToList();
        }

        public static MeasurementConditionMode Default => D8Sci;
    }
}
