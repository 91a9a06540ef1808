using System;
using System.Collections.Generic;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;

namespace GalsaTia
{
    /// <summary>
    /// Represents which specular component to measure.
    /// Defines the type of specular measurement to be taken, referring to the specular reflection of a surface and the angular position of the sample mirror.
    /// </summary>
    /// <remarks>
    /// The ASTM standards define indentical specular illumination geometry for D/8, available on all Colibri instruments.
    /// 
    /// References
    /// SPIN: SettingAngle=Outortho ASTM E 2194, Geometry=d/8deg Including Specular, DUV=Standard, hc=0.8mm, sd=30mm
    /// SCE: ASTM D 5767, Geometry=d/8deg Excluding Specular, DUV=Standard, hc=0.8mm, sd=30mm
    /// Both: SettingAngle=Outortho, ASTM E 1349, Geometry=d/8deg Both, DUV=Select, hc=0.8mm, sd=30mm
    /// </remarks>
    public class SpecularComponent
    {
        /// <summary>
        /// Declared before Sci, Sce and SciSce so it exists when their constructors run; static
        /// fields initialize in textual order, and moving it below them would make the
        /// constructor's Add fail on a null dictionary.
        /// </summary>
        private readonly static Dictionary<int, SpecularComponent> AllElementsDictionary = new();

        /// <summary>
        /// The label is held as a delegate and read on each ToString call, so the text follows the
        /// current UI culture rather than the one active at startup.
        /// </summary>
        public static readonly SpecularComponent Sci = new(0, () => SpectroLiteralsResx.SPECULAR_SPIN, 
            "SPIN", GeometryType.GEOMETRY_D8, "Reflectance");
        public static readonly SpecularComponent Sce = new(1, () => SpectroLiteralsResx.SPECULAR_SPEX, 
            "SPEX", GeometryType.GEOMETRY_D8, "Reflectance");
        /// <summary>
        /// Both modes are taken together, so there is no single specular code and "NA" is used with
        /// the combined geometry.
        /// </summary>
        public static readonly SpecularComponent SciSce = new(2, () => SpectroLiteralsResx.SPECULAR_BOTH, 
            "NA", GeometryType.GEOMETRY_D8_SCI_SCE, "Reflectance");

        /// <summary>
        /// The unique identifier of the specular component.
        /// </summary>
        public int Id { get; }
        private readonly Func<string> literalDelegate;
        
        /// <summary>
        /// The specular type as defined by the ASTM standards (SPIN, SPEX, or NA for both).
        /// </summary>
        public string Specular { get; } 
        
        /// <summary>
        /// The geometry type associated with the specular component.
        /// </summary>
        public GeometryType Geometry { get; }
        
        /// <summary>
        /// The spectrum type associated with the specular component (always Reflectance).
        /// </summary>
        public string SpectrumType { get; } 

        private SpecularComponent(int id, Func<string> literalDelegate, string specularType, GeometryType geometryType, string spectrumType)
        {
            Id = id;
            this.literalDelegate = literalDelegate;
            Specular = specularType;
            Geometry = geometryType;
            SpectrumType = spectrumType;

            // Every instance registers itself here, so only the three static fields populate the
            // registry; reusing an id would throw on Add during type initialization.
            AllElementsDictionary.Add(Id, this);
        }

        /// <summary>
        /// Returns a list of all available specular component options.
        /// </summary>
        /// <returns>A list containing all defined <see cref="SpecularComponent"/> instances.</returns>
        public static List<SpecularComponent> CompatibleElements()
        {
            // Builds a new list on each call, so callers may modify it without touching the
            // registry; order follows dictionary enumeration, which here matches declaration
            // order.
            return [.. AllElementsDictionary.Values];
        }

        /// <summary>
        /// Returns the display string for this specular component, using localized text.
        /// </summary>
        /// <returns>The localized display text for this specular component.</returns>
        public override string ToString()
        {
            return literalDelegate.Invoke();
        }

        /// <summary>
        /// Retrieves a specular component by its ID, or the default (SPIN) if not found.
        /// </summary>
        /// <param name="id">The ID of the specular component.</param>
        /// <returns>The corresponding <see cref="SpecularComponent"/>, or the default if the ID is not recognized.</returns>
        public static SpecularComponent FromIdOrDefault(int id)
        {
            // Any unknown id, including negative ones, falls back to Sci instead of throwing.
            if (!AllElementsDictionary.ContainsKey(id))
            {
                return Default();
            }
            return AllElementsDictionary[id];
        }

        /// <summary>
        /// Gets the default specular component (SPIN).
        /// </summary>
        /// <returns>The default specular component.</returns>
        public static SpecularComponent Default()
        {
            return Sci;
        }
    }
}
