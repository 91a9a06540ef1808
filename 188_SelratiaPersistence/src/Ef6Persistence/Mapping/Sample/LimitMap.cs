/*
 * Maps the Limit entity onto the Sample_Limits table for Entity Framework 6. It sets the key,
 * length limits on several properties, explicit column names, two properties left out of the
 * model, and a required many-to-one link from each limit to its Standard. All of this runs in the
 * constructor, so it takes effect only once an instance is added to a model builder's
 * configurations before the model is built. The caller supplies the schema; it is not fixed here.
 */
using System.Data.Entity.ModelConfiguration;
using Selratia.Domain.DbEntities.SampleAggregate;
using static Selratia.Domain.Constants.SpectrumAdjustmentMode;

namespace Selratia.Persistence.Ef6Persistence.Mapping.Sample;

/// <summary>
/// Derives from EF6's EntityTypeConfiguration so that the Fluent API calls made in the constructor
/// are recorded against Limit; the class keeps no state of its own.
/// </summary>
public class LimitMap : EntityTypeConfiguration<Limit>
{
    /// <summary>
    /// dbSchema goes straight to ToTable, so the same mapping can place Sample_Limits in whatever
    /// schema the context is built for; nothing else in the map uses it.
    /// </summary>
    public LimitMap(string dbSchema)
    {

        // Primary Key
        this.HasKey(t => t.Oid);

        // Properties
        this.Property(t => t.Light)
            .HasMaxLength(50);

        // Length limits are declared in this block and column names further down. Each Property
        // call for the same property returns the same configuration, so splitting the settings
        // this way gives the same result as one chain.
        this.Property(t => t.Name)
            .HasMaxLength(200);

        this.Property(t => t.MetamerismLight_1)
            .HasMaxLength(100);

        this.Property(t => t.MetamerismLight_2)
            .HasMaxLength(100);

        this.Property(t => t.LimitsOrder)
            .HasMaxLength(50);

        this.Property(t => t.DefaultLimit)
            .HasMaxLength(20);

        // Table & Column Mappings
        this.ToTable("Sample_Limits", dbSchema);
        // Oid, the key set above, is stored under Sample_Limits_OID. Because the column name
        // differs from the property name it must be stated, or EF would look for a column called
        // Oid.
        this.Property(t => t.Oid).HasColumnName("Sample_Limits_OID");
        // StandardOid lives in the Sample_OID column and is the foreign key named in the Standard
        // relationship at the end of the constructor, so a limit row points at its owning Standard
        // through Sample_OID.
        this.Property(t => t.StandardOid).HasColumnName("Sample_OID");
        // Most of the remaining mappings repeat the property name as the column name, which EF6
        // would infer anyway. Spelling them out keeps each column name fixed even if the property
        // is renamed in code.
        this.Property(t => t.dE_CIELab).HasColumnName("dE_CIELab");
        this.Property(t => t.dE_94).HasColumnName("dE_94");
        this.Property(t => t.dE_2000).HasColumnName("dE_2000");
        // Many measures come in pairs named with l and u prefixes, such as lL and uL. Each member
        // of a pair is its own column, and the map sets no link between them.
        this.Property(t => t.lL).HasColumnName("lL");
        this.Property(t => t.uL).HasColumnName("uL");
        this.Property(t => t.la).HasColumnName("la");
        this.Property(t => t.ua).HasColumnName("ua");
        this.Property(t => t.lb).HasColumnName("lb");
        this.Property(t => t.ub).HasColumnName("ub");
        this.Property(t => t.lC).HasColumnName("lC");
        this.Property(t => t.uC).HasColumnName("uC");
        this.Property(t => t.lh).HasColumnName("lh");
        this.Property(t => t.uh).HasColumnName("uh");
        this.Property(t => t.lX).HasColumnName("lX");
        this.Property(t => t.uX).HasColumnName("uX");
        this.Property(t => t.lY).HasColumnName("lY");
        this.Property(t => t.uY).HasColumnName("uY");
        this.Property(t => t.lZ).HasColumnName("lZ");
        this.Property(t => t.uZ).HasColumnName("uZ");
        this.Property(t => t.dCMC).HasColumnName("dCMC");
        this.Property(t => t.dFMC2).HasColumnName("dFMC2");
        this.Property(t => t.dE_Hunter).HasColumnName("dE_Hunter");
        this.Property(t => t.Light).HasColumnName("Light");
        this.Property(t => t.Observer).HasColumnName("Observer");
        this.Property(t => t.BorderlinePercent).HasColumnName("BorderlinePercent");
        this.Property(t => t.dCMC_l).HasColumnName("dCMC_l");
        this.Property(t => t.dCMC_c).HasColumnName("dCMC_c");
        this.Property(t => t.dE_94_kl).HasColumnName("dE_94_kl");
        this.Property(t => t.dE_94_kc).HasColumnName("dE_94_kc");
        this.Property(t => t.dE_94_kh).HasColumnName("dE_94_kh");
        this.Property(t => t.dE_2000_kl).HasColumnName("dE_2000_kl");
        this.Property(t => t.dE_2000_kc).HasColumnName("dE_2000_kc");
        this.Property(t => t.dE_2000_kh).HasColumnName("dE_2000_kh");
        this.Property(t => t.SpectrumCorrectionMode).HasColumnName("SpectrumCorrectionMode");
        this.Property(t => t.Name).HasColumnName("Name");
        this.Property(t => t.TargetColorDepth).HasColumnName("TargetColorDepth");
        this.Property(t => t.MetamerismLight_1).HasColumnName("MetamerismLight_1");
        this.Property(t => t.MetamerismLight_2).HasColumnName("MetamerismLight_2");
        this.Property(t => t.deltaDotGain).HasColumnName("deltaDotGain");
        this.Property(t => t.deltaDensity_ANSI_T).HasColumnName("deltaDensity_ANSI_T");
        this.Property(t => t.deltaDensity_DIN).HasColumnName("deltaDensity_DIN");
        this.Property(t => t.IsDIN6175_1).HasColumnName("IsDIN6175_1");
        this.Property(t => t.dDIN6175_2).HasColumnName("dDIN6175_2");
        this.Property(t => t.dDIN6175_2_paintout).HasColumnName("dDIN6175_2_paintout");
        this.Property(t => t.Sequence).HasColumnName("Sequence");
        this.Property(t => t.LimitsOrder).HasColumnName("LimitsOrder");
        this.Property(t => t.DefaultLimit).HasColumnName("DefaultLimit");
        this.Property(t => t.ApplySaunderson).HasColumnName("ApplySaunderson");
        this.Property(t => t.SubtractGlossStd).HasColumnName("SubtractGlossStd");
        this.Property(t => t.GlossSubtractionStd).HasColumnName("GlossSubtractionStd");
        this.Property(t => t.SubtractGlossSample).HasColumnName("SubtractGlossSample");
        this.Property(t => t.GlossSubtractionSample).HasColumnName("GlossSubtractionSample");
        // From here a second set of columns carries an _i suffix and mirrors many names of the set
        // above one for one, for example dE_CIELab and dE_CIELab_i, or lL and lL_i.
        this.Property(t => t.dE_CIELab_i).HasColumnName("dE_CIELab_i");
        this.Property(t => t.dE_94_i).HasColumnName("dE_94_i");
        this.Property(t => t.dE_2000_i).HasColumnName("dE_2000_i");
        this.Property(t => t.lL_i).HasColumnName("lL_i");
        this.Property(t => t.uL_i).HasColumnName("uL_i");
        this.Property(t => t.la_i).HasColumnName("la_i");
        this.Property(t => t.ua_i).HasColumnName("ua_i");
        this.Property(t => t.lb_i).HasColumnName("lb_i");
        this.Property(t => t.ub_i).HasColumnName("ub_i");
        this.Property(t => t.lC_i).HasColumnName("lC_i");
        this.Property(t => t.uC_i).HasColumnName("uC_i");
        this.Property(t => t.lh_i).HasColumnName("lh_i");
        this.Property(t => t.uh_i).HasColumnName("uh_i");
        this.Property(t => t.lX_i).HasColumnName("lX_i");
        this.Property(t => t.uX_i).HasColumnName("uX_i");
        this.Property(t => t.lY_i).HasColumnName("lY_i");
        this.Property(t => t.uY_i).HasColumnName("uY_i");
        this.Property(t => t.lZ_i).HasColumnName("lZ_i");
        this.Property(t => t.uZ_i).HasColumnName("uZ_i");
        this.Property(t => t.dCMC_i).HasColumnName("dCMC_i");
        this.Property(t => t.dFMC2_i).HasColumnName("dFMC2_i");
        this.Property(t => t.dE_Hunter_i).HasColumnName("dE_Hunter_i");
        this.Property(t => t.dCMC_l_i).HasColumnName("dCMC_l_i");
        this.Property(t => t.dCMC_c_i).HasColumnName("dCMC_c_i");
        this.Property(t => t.dE_94_kl_i).HasColumnName("dE_94_kl_i");
        this.Property(t => t.dE_94_kc_i).HasColumnName("dE_94_kc_i");
        this.Property(t => t.dE_94_kh_i).HasColumnName("dE_94_kh_i");
        this.Property(t => t.dE_2000_kl_i).HasColumnName("dE_2000_kl_i");
        this.Property(t => t.dE_2000_kc_i).HasColumnName("dE_2000_kc_i");
        this.Property(t => t.dE_2000_kh_i).HasColumnName("dE_2000_kh_i");
        this.Property(t => t.dDIN6175_2_i).HasColumnName("dDIN6175_2_i");
        this.Property(t => t.dDIN6175_2_paintout_i).HasColumnName("dDIN6175_2_paintout_i");
        this.Property(t => t.UseExplicitInnerLimits).HasColumnName("UseExplicitInnerLimits");
        this.Property(t => t.Angle).HasColumnName("Angle");
        this.Property(t => t.Display).HasColumnName("Display");
        this.Property(t => t.Active).HasColumnName("Active");
        this.Property(t => t.InstrumentOffset).HasColumnName("InstrumentOffset");
        this.Property(t => t.InstrumentFactor).HasColumnName("InstrumentFactor");

        // Several groups from here on take the same four-column shape, l and u columns plus their
        // _i counterparts, for example lGloss, uGloss, lGloss_i and uGloss_i. The density,
        // brilliance index and surface temperature groups below follow it too.
        this.Property(t => t.lGloss).HasColumnName("lGloss");
        this.Property(t => t.uGloss).HasColumnName("uGloss");
        this.Property(t => t.lGloss_i).HasColumnName("lGloss_i");
        this.Property(t => t.uGloss_i).HasColumnName("uGloss_i");


        // LimitBlob is mapped by name only; with no length set, EF's conventions choose its column
        // size from the property's type.
        this.Property(t => t.LimitBlob).HasColumnName("LimitBlob");
        this.Property(t => t.lDeltaDensityIsoE).HasColumnName("lDeltaDensityIsoE");
        this.Property(t => t.uDeltaDensityIsoE).HasColumnName("uDeltaDensityIsoE");
        this.Property(t => t.lDeltaDensityIsoE_i).HasColumnName("lDeltaDensityIsoE_i");
        this.Property(t => t.uDeltaDensityIsoE_i).HasColumnName("uDeltaDensityIsoE_i");

        this.Property(t => t.MidToneSpread).HasColumnName("MidToneSpread");
        this.Property(t => t.MidToneSpread_i).HasColumnName("MidToneSpread_i");
        this.Property(t => t.DeltaSpotColorToneValue).HasColumnName("DeltaSpotColorToneValue");
        this.Property(t => t.DeltaSpotColorToneValue_i).HasColumnName("DeltaSpotColorToneValue_i");
        // FilterStandardStatus gets its name and its 50-character limit in one chain rather than
        // in the length block at the top; both styles configure the same property.
        this.Property(t => t.FilterStandardStatus).HasColumnName("FilterStandardStatus").HasMaxLength(50);
        // The five RelativeMode columns are mapped by name only, so their store types follow from
        // the property types through EF6 conventions.
        this.Property(t => t.StatusRelativeMode).HasColumnName("StatusRelativeMode");
        this.Property(t => t.DensityLambdaMaxRelativeMode).HasColumnName("DensityLambdaMaxRelativeMode");
        this.Property(t => t.DensityDinRelativeMode).HasColumnName("DensityDinRelativeMode");
        this.Property(t => t.DensityIsoERelativeMode).HasColumnName("DensityIsoERelativeMode");
        this.Property(t => t.DensityIsoTRelativeMode).HasColumnName("DensityIsoTRelativeMode");

        this.Property(t => t.lDensityIsoE).HasColumnName("lDensityIsoE");
        this.Property(t => t.uDensityIsoE).HasColumnName("uDensityIsoE");
        this.Property(t => t.lDensityIsoE_i).HasColumnName("lDensityIsoE_i");
        this.Property(t => t.uDensityIsoE_i).HasColumnName("uDensityIsoE_i");

        this.Property(t => t.lBrillianceIndex).HasColumnName("lBrillianceIndex");
        this.Property(t => t.uBrillianceIndex).HasColumnName("uBrillianceIndex");
        this.Property(t => t.lBrillianceIndex_i).HasColumnName("lBrillianceIndex_i");
        this.Property(t => t.uBrillianceIndex_i).HasColumnName("uBrillianceIndex_i");

        this.Property(t => t.lDeltaBrillianceIndex).HasColumnName("lDeltaBrillianceIndex");
        this.Property(t => t.uDeltaBrillianceIndex).HasColumnName("uDeltaBrillianceIndex");
        this.Property(t => t.lDeltaBrillianceIndex_i).HasColumnName("lDeltaBrillianceIndex_i");
        this.Property(t => t.uDeltaBrillianceIndex_i).HasColumnName("uDeltaBrillianceIndex_i");

        this.Property(t => t.lSurfaceTemperature).HasColumnName("lSurfaceTemperature");
        this.Property(t => t.uSurfaceTemperature).HasColumnName("uSurfaceTemperature");
        this.Property(t => t.lSurfaceTemperature_i).HasColumnName("lSurfaceTemperature_i");
        this.Property(t => t.uSurfaceTemperature_i).HasColumnName("uSurfaceTemperature_i");

        // Ignore properties
        this.Ignore(t => t.TrackingState);
        // TrackingState and ModifiedProperties are kept out of the model, so they get no column
        // and EF neither reads nor writes them; without Ignore, EF would try to map them like any
        // other property. The required relationship that follows makes Sample_OID mandatory: every
        // limit must belong to one Standard, and that Standard reaches its limits through its
        // Limits collection.
        this.Ignore(t => t.ModifiedProperties);

        // Relationships
        this.HasRequired(t => t.Standard)
            .WithMany(t => t.Limits)
            .HasForeignKey(d => d.StandardOid);

    }
}
