namespace Selratia.ScientificEngine.Abstractions
{
    /// <summary>
    /// The definition of a component (i.e. a pigment in Forest color)
    /// </summary>
    /// <param name="config">Additional configuration information for the component concentration</param>
    /// <param name="optical_data">Optical data of the component</param>
    public record ComponentDto(PigmentConfigDto config, PigmentOpticalDataDto optical_data);
}
