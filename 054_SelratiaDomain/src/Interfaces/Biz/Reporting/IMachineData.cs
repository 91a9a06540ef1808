/*
 * Carries a machine's descriptive strings and shot settings for reports; every property has a
 * setter, so values can change after creation.
 */
using System;

namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface IMachineData
    {
        string FormulationType { get; set; }
        string Name { get; set; }
        int ShotFraction { get; set; }
        double ShotVolume { get; set; }
        string Site { get; set; }
        string Type { get; set; }
    }
}
