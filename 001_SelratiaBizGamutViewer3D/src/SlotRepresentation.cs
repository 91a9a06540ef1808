/*
 * Describes a measurement slot by geometry, specular and instrument type, plus angle details taken
 * from the geometry type. The getters show an empty geometry or instrument type, or a "Wildcard"
 * specular, as "undef.", while Equals compares the raw fields. DoesFitInOtherSlot checks a filter
 * selection against a stored slot, treating the localized "any" literal as a wildcard in each
 * field. SetDropDownCollections fills the three filter lists with distinct values.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Framework.Collections;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Extensions;
using Selratia.Domain;

namespace Selratia.Biz.GamutViewer3D {
    public class SlotRepresentation : IEquatable<SlotRepresentation> {
        /// <summary>
        /// Read once from localization when the type is first used. DoesFitInOtherSlot treats this
        /// text as a wildcard.
        /// </summary>
        public static string DropDownSelectionAny = Literals.Instance.GetLiteral("GAMUTVIEWER_ANY");

        string geometry;
        public string Geometry {
            // Only an empty string shows as "undef."; null is returned as is. The instrument type
            // works the same way, while the specular getter maps "Wildcard" instead.
            get { return geometry != "" ? geometry : "undef."; }
            set { geometry = value; }
        }

        string specular;
        public string Specular {
            get { return specular != "Wildcard" ? specular : "undef."; }
            set { specular = value;
            }
        }

        string instrumentType;
        public string InstrumentType {
            get { return instrumentType != "" ? instrumentType : "undef."; }
            set { instrumentType = value; }
        }
        
        public bool IsMultiAngle { get; private set; }
        public List<string> Angles { get; private set; }
        public int DefaultSequence { get; private set; }
        public int Sequence { get; set; }

        public ISlot RealSlot { get; private set; }

        public SlotRepresentation(ISlot slot) {
            Geometry = slot.Geometry;
            Specular = slot.Specular;
            InstrumentType = slot.InstrumentType;

            var geometryType = GeometryType.GetGeometryType(slot.Geometry);
            IsMultiAngle = geometryType.IsMultiAngle;
            DefaultSequence = geometryType.DefaultSequence;
            Sequence = DefaultSequence;
            
            Angles = new List<string>();
            for (int i = 1; i <= geometryType.NumberOfAngles; i++)
                Angles.Add(geometryType.GetAspecularAngle(i));

            RealSlot = slot;
        }

        /// <summary>
        /// Builds a slot from plain strings, such as a filter selection; RealSlot stays null.
        /// </summary>
        public SlotRepresentation(string geometry, string specular, string insturmentType) {
            Geometry = geometry;
            Specular = specular;
            InstrumentType = insturmentType;

            var geometryType = GeometryType.GetGeometryType(Geometry);
            IsMultiAngle = geometryType.IsMultiAngle;
            DefaultSequence = geometryType.DefaultSequence;
            Sequence = DefaultSequence;
            
            Angles = new List<string>();
            for (int i = 1; i <= geometryType.NumberOfAngles; i++)
                Angles.Add(geometryType.GetAspecularAngle(i));
        }

        /// <summary>
        /// Compares the raw fields, so an empty geometry and a literal "undef." differ here
        /// although both display the same. other must not be null.
        /// </summary>
        public bool Equals(SlotRepresentation other) {
            return geometry == other.geometry && specular == other.specular && instrumentType == other.instrumentType;
        }

        public override string ToString() {
            return Geometry + " - " + Specular + " - " + InstrumentType;
        }
        
        /// <summary>
        /// Direction matters: this is the possibly reduced selection and otherSlot is the stored
        /// one. The first check compares the combined display strings. After that, a field matches
        /// if it is the "any" literal or equals the other's display value. For example, any - any -
        /// X fits G - S - X, but not the reverse.
        /// </summary>
        public bool DoesFitInOtherSlot(SlotRepresentation otherSlot) {
            if (otherSlot.Key == Key) return true;
            if (Geometry == DropDownSelectionAny || otherSlot.Geometry == Geometry) {
                if (Specular == DropDownSelectionAny || otherSlot.Specular == Specular) {
                    if (InstrumentType == DropDownSelectionAny || otherSlot.InstrumentType == InstrumentType) {
                        return true;
                    }
                }
            }
            return false;
        }

        public string Key {
            get { return ToString(); }
        }

        /// <summary>
        /// Rebuilds the three lists from scratch, with distinct display values in first-seen order.
        /// When slots is non-empty, the specular and instrument lists start with the "any" entry.
        /// The geometry list gets no such entry, so a geometry must be picked exactly. A non-null
        /// forcedGeometry leaves speculars with only the "any" entry.
        /// </summary>
        public static void SetDropDownCollections(ICollection<SlotRepresentation> slots, ObservableCollectionSafe<string> geometries, 
                                                  ObservableCollectionSafe<string> speculars, ObservableCollectionSafe<string> instrumentTypes,
                                                  string forcedGeometry = null, string forcedSpecular = null) {
            geometries.Clear();
            speculars.Clear();
            instrumentTypes.Clear();
            if(slots.Count > 0) {
                speculars.Add(DropDownSelectionAny);
                instrumentTypes.Add(DropDownSelectionAny);
            }
            foreach (var slot in slots) {
                bool alreadyInList = false;
                foreach (var geo in geometries) {
                    if (geo == slot.Geometry) alreadyInList = true;
                }
                if (!alreadyInList) geometries.Add(slot.Geometry);

                if (forcedGeometry == null) {
                    alreadyInList = false;
                    foreach (var spec in speculars) {
                        if (spec == slot.Specular) alreadyInList = true;
                    }
                    if (!alreadyInList) speculars.Add(slot.Specular);
                }

                alreadyInList = false;
                foreach (var instrumentType in instrumentTypes) {
                    if (instrumentType == slot.InstrumentType) alreadyInList = true;
                }
                if (!alreadyInList) instrumentTypes.Add(slot.InstrumentType);
            }
        }
    }
}
