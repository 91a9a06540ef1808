
/*
 * Full detail of one substrate with CIE values, illuminant and observer, stored spectra, audit
 * fields and custom properties. Its shape matches the colour part of StandardDetailDto.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class SubstrateDetailDto
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public string? Id { get; set; }

    public string? ColorPreview { get; set; }

    public string? Memo { get; set; }

    public double? CieL { get; set; }

    public double? CieA { get; set; }

    public double? CieB { get; set; }

    public double? CieC { get; set; }

    public double? CieH { get; set; }

    public string? Illuminant { get; set; }

    /// <summary>
    /// Plain int, so an unset observer reads as 0.
    /// </summary>
    public int Observer { get; set; }

    public List<SpectrumDto>? Spectrum { get; set; }
    
    public DateTime CreationDate { get; set; }
    
    public DateTime? ModificationDate { get; set; }
    
    public string? UserModified { get; set; }

    public List<CustomPropertyDto>? CustomProperties { get; set; }
}
