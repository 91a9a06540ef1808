using System;

namespace Selratia.Spectrometer.Legacy.Model
{
    /// <summary>
    /// Diese Klasse enthaelt Informationen einen Spektrometer-Typ betreffend.
    /// </summary>
    public class InstrumentTypeDto
    {
        /// <summary>
        /// Initializes a new instance of the InstrumentTypeDto class in its default state.
        /// </summary>
        public InstrumentTypeDto(){}
        /// <summary>
        /// Initializes a new instance of the InstrumentTypeDto class for the given instrument type.
        /// </summary>
        /// <param name="instrumentType">Kurzbeschreibung welcher Typ es ist.</param>
        public InstrumentTypeDto(String instrumentType)
        {
            // The type string alone is stored here; the obsolete driver path stays null unless set
            // separately.
            this.InstrumentType = instrumentType;
        }

        /// <summary>
        /// Initializes a new instance of the InstrumentTypeDto class from another instance.
        /// </summary>
        /// <param name="sourceTypeDto">Another InstrumentTypeDto instance.</param>
        public InstrumentTypeDto(InstrumentTypeDto sourceTypeDto)
        {
            // Copies both properties so a copy made for saving keeps the obsolete path too; the
            // instance stays independent of the source object.
            this.InstrumentType = sourceTypeDto.InstrumentType;
            // Carried along so older files round-trip unchanged, though loading a driver only uses
            // InstrumentType.
            this.InstrumentDriverDllPath = sourceTypeDto.InstrumentDriverDllPath;
        }

        /// <summary>
        /// Kurzinformation um welchen Spektrometer-Typ es sich bei diesem Objekt handelt
        /// Wird auch zur Identifikation des Drivers benutzt.
        /// </summary>
        public String InstrumentType { get; set; } = null!;

        /// <summary>
        /// Mit dieser Pfadangabe wird der .Net-Assembly-Dll gefunden, die das Treibermanagement stellt.
        /// </summary>
        [Obsolete("Only instrumentType (= SpectrometerDisplayName is needed to load the spectroDriver now)")]
        public String? InstrumentDriverDllPath { get; set; }
    }
}
