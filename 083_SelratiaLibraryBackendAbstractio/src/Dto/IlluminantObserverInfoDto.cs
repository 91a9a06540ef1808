/*
 * Lists active illuminants and observers with a default of each; illuminants are strings,
 * observers ints.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class IlluminantObserverInfoDto
{
    public string? DefaultIlluminant { get; set; }
    public int DefaultObserver { get; set; }
    public List<string>? ActiveIlluminants { get; set; }
    public List<int>? Observers { get; set; }
}
