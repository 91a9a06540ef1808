/*
 * Mutable sample holder whose constructors set the array sizes: the parameterless constructor
 * passes 43 spectrum points, the two per-pigment arrays get 31 slots, and the coordinate array
 * gets 5. pigs starts at 0 even though pig and conc already have all 31 slots. The copy
 * constructor duplicates every array and gives each of the two records a new instance via with, so
 * changing either the copy's arrays or its config and formulation leaves the source unchanged.
 * format is computed from rw's length each time it is read.
 */
#region using

using System;

#endregion

namespace Selratia.ScientificEngine.Abstractions;

public class TargetSampleDto
{
    public TargetSampleDto()
        : this(43)
    {
    }

    /// <summary>
    /// rw and rb both get spectrum_format entries, so format equals spectrum_format until rw is
    /// replaced through its setter.
    /// </summary>
    public TargetSampleDto(int spectrum_format)
    {
        measurements = 0;
        has_gloss = false;
        config = new SampleConfigDto();
        formulation = new SampleFormulationDto();
        coord_w_offset = new Double[no_of_color_coordinates];
        substrate_index = 0;
        contrast = 0.0;
        rw = new Double[spectrum_format];
        rb = new Double[spectrum_format];
        pigs = 0;
        pig = new Int32[max_no_of_pigments];
        conc = new Double[max_no_of_pigments];
        is_transmission = false;
        is_contrast_optimization_disabled = false;
    }

    /// <summary>
    /// Array sizes are taken from the source rather than from the static sizes, so a copy keeps
    /// whatever lengths from had.
    /// </summary>
    public TargetSampleDto(TargetSampleDto from)
    {
        measurements = from.measurements;
        has_gloss = from.has_gloss;
        // with { } creates a new record instance, so the copy and from do not share the same
        // config object.
        config = from.config with { };
        coord_w_offset = new Double[from.coord_w_offset.Length];
        Array.Copy(from.coord_w_offset, coord_w_offset, from.coord_w_offset.Length);
        substrate_index = from.substrate_index;
        contrast = from.contrast;
        rw = new Double[from.rw.Length];
        Array.Copy(from.rw, rw, from.rw.Length);
        rb = new Double[from.rb.Length];
        Array.Copy(from.rb, rb, from.rb.Length);
        formulation = from.formulation with { };
        pigs = from.pigs;
        pig = new Int32[from.pig.Length];
        Array.Copy(from.pig, pig, from.pig.Length);
        conc = new Double[from.conc.Length];
        Array.Copy(from.conc, conc, from.conc.Length);
        is_transmission = from.is_transmission;
        is_contrast_optimization_disabled = from.is_contrast_optimization_disabled;
    }

    public Int32 measurements { get; set; }

    public Boolean has_gloss { get; set; }

    public SampleConfigDto config { get; set; }

    public Double[] coord_w_offset { get; set; }

    public Int32 substrate_index { get; set; }

    public Double contrast { get; set; }

    public Double[] rw { get; set; }

    public Double[] rb { get; set; }

    public SampleFormulationDto formulation { get; set; }

    public Int32 pigs { get; set; }

    public Int32[] pig { get; set; }

    public Double[] conc { get; set; }

    public Boolean is_transmission { get; set; }

    public Boolean is_contrast_optimization_disabled { get; set; }

    /// <summary>
    /// Derived from rw alone; rb's length plays no part.
    /// </summary>
    public Int32 format
    {
        get => rw.Length;
    }

    private static readonly Int32 max_no_of_pigments = 31;
    private static readonly Int32 no_of_color_coordinates = 5;
}
