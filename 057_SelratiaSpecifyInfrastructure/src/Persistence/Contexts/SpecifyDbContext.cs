/*
 * Maps entity classes onto SQL Server tables for Entity Framework Core: the context exposes eleven
 * sets, and OnModelCreating gives each entity its table, column names, lengths, key defaults,
 * indexes and relationships. Folders form a tree and reach samples through Folder_Sample link rows
 * and user groups through UserGroup_Folder grant rows. Samples carry limit rows, typed Property
 * rows and Sample_Spectrum rows, each of which owns one Spectrum that points at its
 * SpectrumCondition. EF builds this model on first use and reuses it, so any change here alters
 * every query and any schema generated from the model.
 */
using Selratia.Specify.Infrastructure.Persistence.Entities;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Specify.Infrastructure.Persistence.Contexts;

/// <summary>
/// Unit-of-work context. Each instance tracks the entities it loads until SaveChanges writes them
/// back in one batch.
/// </summary>
public class SpecifyDbContext : DbContext
{
    /// <summary>
    /// Creates a context with no options. This class does not override OnConfiguring, so a database
    /// provider must be supplied some other way before the first query runs.
    /// </summary>
    public SpecifyDbContext()
    {
    }

    /// <summary>
    /// Used when the host registers the context with AddDbContext; the generic options type binds
    /// the provider and connection to this context type only.
    /// </summary>
    public SpecifyDbContext(DbContextOptions<SpecifyDbContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// The sets are virtual, so a derived class or a mocking library can replace them with fakes.
    /// </summary>
    public virtual DbSet<Folder> Folders { get; set; }

    public virtual DbSet<FolderSample> FolderSamples { get; set; }

    public virtual DbSet<Sample> Samples { get; set; }

    public virtual DbSet<SampleLimit> SampleLimits { get; set; }

    /// <summary>
    /// Rows of the Sample_Spectrum link table, not spectra themselves; the spectrum data lives in
    /// Spectrums.
    /// </summary>
    public virtual DbSet<SampleSpectrum> SampleSpectrums { get; set; }

    public virtual DbSet<Spectrum> Spectrums { get; set; }

    public virtual DbSet<SpectrumCondition> SpectrumConditions { get; set; }

    public virtual DbSet<UserGroupFolder> UserGroupFolders { get; set; }

    public virtual DbSet<Property> Properties { get; set; }

    public virtual DbSet<PropertyType> PropertyTypes { get; set; }

    /// <summary>
    /// Result rows have no relationship configured, so their folder and sample ids are plain values
    /// and any join must be written in the query.
    /// </summary>
    public virtual DbSet<Result> Results { get; set; }

    /// <summary>
    /// Tables are named explicitly for every entity except SpectrumCondition. Without ToTable, EF
    /// names a table after its DbSet property, so the singular table names here depend on these
    /// calls.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Under a CI_AS collation, text comparisons in the database ignore case but not accents,
        // so a Name filter matches "abc" and "ABC" alike.
        modelBuilder.HasAnnotation("Relational:Collation", "Latin1_General_CI_AS"); // EF Core 3.1 has no UseCollation; this is the annotation it sets

        modelBuilder.Entity<Folder>(entity =>
        {
            // The key is made nonclustered so the clustered index can go on the parent id below.
            // Rows are then stored in parent order, and the children of one folder are read from
            // adjacent pages.
            entity.HasKey(e => e.FolderOid).IsClustered(false);

            entity.ToTable("Folder");

            entity.HasIndex(e => e.ParentFolderOid).HasName("IX_Folder").IsClustered();

            entity.HasIndex(e => new { e.FolderType, e.Id }).HasName("IX_Folder_FolderType_ID_Include");

            entity.HasIndex(e => e.SharedBlobOid).HasName("IX_Folder_SharedBlob_OID");

            // When the key is left at its CLR default, EF leaves it out of the INSERT so SQL
            // Server fills it with newid(), and it reads the new value back during SaveChanges.
            entity.Property(e => e.FolderOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Folder_OID");
            // HasMaxLength caps the column width in the model; a longer value fails at the
            // database when saved.
            entity.Property(e => e.SelratiaUser).HasMaxLength(255);
            entity.Property(e => e.ColorPreview).HasMaxLength(1000);
            // datetime instead of the provider's default datetime2: stored times are rounded to
            // about 1/300 second and must fall on or after the year 1753.
            entity.Property(e => e.CreationDate).HasColumnType("datetime");
            // This is an ordinary column, not an EF inheritance discriminator. An insert that
            // leaves it null gets "Legacy" from the column default.
            entity.Property(e => e.Discriminator)
                .HasMaxLength(128)
                .HasDefaultValue("Legacy");
            // Property Id maps to the upper-case column ID; the same pairing recurs on Sample.
            entity.Property(e => e.Id)
                .HasMaxLength(200)
                .HasColumnName("ID");
            entity.Property(e => e.Memo).HasMaxLength(2000);
            entity.Property(e => e.ModificationDate).HasColumnType("datetime");
            entity.Property(e => e.Name).HasMaxLength(255);
            entity.Property(e => e.ParentFolderOid).HasColumnName("Parent_Folder_OID");
            // Property name casing differs from the column, so raw SQL must use QCMethodName.
            entity.Property(e => e.QcmethodName)
                .HasMaxLength(255)
                .HasColumnName("QCMethodName");
            entity.Property(e => e.SharedBlobOid).HasColumnName("SharedBlob_OID");
            entity.Property(e => e.SlotOid).HasColumnName("Slot_OID");

            // Self-reference for the folder tree: ParentFolderO is the parent, and
            // InverseParentFolderO holds the children. No OnDelete is set, so EF's default
            // applies, which depends on whether ParentFolderOid is nullable.
            entity.HasOne(d => d.ParentFolderO).WithMany(p => p.InverseParentFolderO)
                .HasForeignKey(d => d.ParentFolderOid)
                .HasConstraintName("FK_Folder_ParentFolder");
        });

        // Many-to-many link between folders and samples, kept as an explicit entity with its own
        // key.
        modelBuilder.Entity<FolderSample>(entity =>
        {
            entity.HasKey(e => e.FolderSampleOid).IsClustered(false);

            entity.ToTable("Folder_Sample");

            // Clustered on Sample_OID, so all folder memberships of one sample are stored
            // together.
            entity.HasIndex(e => e.SampleOid).HasName("IX_Folder_Sample").IsClustered();

            entity.HasIndex(e => e.FolderOid).HasName("IX_Folder_Sample_Folder_OID");

            // Unique pair: a sample can be linked to a given folder only once. Adding a second row
            // with the same two ids makes SaveChanges throw a DbUpdateException.
            entity.HasIndex(e => new { e.FolderOid, e.SampleOid }).HasName("UNI_FolderOID_SampleOID").IsUnique();

            entity.Property(e => e.FolderSampleOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Folder_Sample_OID");
            entity.Property(e => e.FolderOid).HasColumnName("Folder_OID");
            entity.Property(e => e.SampleOid).HasColumnName("Sample_OID");

            // With ClientSetNull, EF nulls FolderOid only on link rows it is tracking, and the
            // database constraint takes no action. Deleting a folder whose link rows were not
            // loaded therefore fails at the database.
            entity.HasOne(d => d.FolderO).WithMany(p => p.FolderSamples)
                .HasForeignKey(d => d.FolderOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Folder_Sample_Folder");

            entity.HasOne(d => d.SampleO).WithMany(p => p.FolderSamples)
                .HasForeignKey(d => d.SampleOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Folder_Sample_Sample");
        });

        // Sample has no IsClustered call, so SQL Server's default makes its primary key the
        // clustered index.
        modelBuilder.Entity<Sample>(entity =>
        {
            entity.HasKey(e => e.SampleOid);

            entity.ToTable("Sample");

            entity.HasIndex(e => e.BackingSampleOid).HasName("IX_Sample_Backing_Sample_OID");

            entity.HasIndex(e => e.FormulationParametersOid).HasName("IX_Sample_FormulationParametersOid");

            entity.HasIndex(e => e.FulltoneSampleOid).HasName("IX_Sample_Fulltone_Sample_OID");

            // Composite index whose leading column is Fulltone_Sample_OID; it serves lookups that
            // filter on that id first and then on SampleType.
            entity.HasIndex(e => new { e.FulltoneSampleOid, e.SampleType, e.A }).HasName("IX_Sample_Fulltone_Sample_OID_SampleType");

            entity.HasIndex(e => e.GroupingSampleOid).HasName("IX_Sample_Grouping_Sample_OID");

            entity.HasIndex(e => e.Id).HasName("IX_Sample_ID");

            entity.HasIndex(e => e.MasterSampleOid).HasName("IX_Sample_Master_Sample_OID");

            entity.HasIndex(e => e.Name).HasName("IX_Sample_Name");

            entity.HasIndex(e => e.SampleCode).HasName("IX_Sample_SampleCode");

            entity.HasIndex(e => e.SampleType).HasName("IX_Sample_SampleType");

            entity.HasIndex(e => e.SharedBlobOid).HasName("IX_Sample_SharedBlob_OID");

            entity.HasIndex(e => e.WhitebaseSampleOid).HasName("IX_Sample_Whitebase_SampleOID");

            entity.Property(e => e.SampleOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Sample_OID");
            // A, B and H map to lower-case columns a, b and h; HasColumnName sets the exact
            // spelling EF uses in SQL.
            entity.Property(e => e.A).HasColumnName("a");
            entity.Property(e => e.B).HasColumnName("b");
            entity.Property(e => e.BackingSampleOid).HasColumnName("Backing_Sample_OID");
            entity.Property(e => e.ColorPreview).HasMaxLength(500);
            entity.Property(e => e.CreationDate).HasColumnType("datetime");
            entity.Property(e => e.Discriminator)
                .HasMaxLength(128)
                .HasDefaultValue("Legacy");
            entity.Property(e => e.ExpirationDate).HasColumnType("datetime");
            entity.Property(e => e.FulltoneSampleOid).HasColumnName("Fulltone_Sample_OID");
            entity.Property(e => e.GroupingSampleOid).HasColumnName("Grouping_Sample_OID");
            entity.Property(e => e.H).HasColumnName("h");
            entity.Property(e => e.Id)
                .HasMaxLength(200)
                .HasColumnName("ID");
            entity.Property(e => e.MasterSampleOid).HasColumnName("Master_Sample_OID");
            entity.Property(e => e.Memo).HasMaxLength(2000);
            entity.Property(e => e.ModificationDate).HasColumnType("datetime");
            entity.Property(e => e.Name).HasMaxLength(255);
            // The offset columns mix cases (Offset_a but Offset_C and Offset_L), and each is
            // spelled here exactly as the table has it.
            entity.Property(e => e.OffsetA).HasColumnName("Offset_a");
            entity.Property(e => e.OffsetB).HasColumnName("Offset_b");
            entity.Property(e => e.OffsetC).HasColumnName("Offset_C");
            entity.Property(e => e.OffsetGloss).HasColumnName("Offset_Gloss");
            entity.Property(e => e.OffsetH).HasColumnName("Offset_h");
            entity.Property(e => e.OffsetL).HasColumnName("Offset_L");
            entity.Property(e => e.SampleCode).HasMaxLength(1000);
            entity.Property(e => e.SharedBlobOid).HasColumnName("SharedBlob_OID");
            entity.Property(e => e.WhitebaseSampleOid).HasColumnName("Whitebase_SampleOID");

            // Only Backing_Sample_OID is mapped as a relationship. The fulltone, grouping, master
            // and whitebase ids are indexed but remain plain values with no navigation.
            entity.HasOne(d => d.BackingSampleO).WithMany(p => p.InverseBackingSampleO)
                .HasForeignKey(d => d.BackingSampleOid)
                .HasConstraintName("FK_Sample_Sample");
        });

        // Limit settings for a sample. As with folders, the key is nonclustered so rows cluster by
        // owning sample.
        modelBuilder.Entity<SampleLimit>(entity =>
        {
            entity.HasKey(e => e.SampleLimitsOid).IsClustered(false);

            entity.ToTable("Sample_Limits");

            entity.HasIndex(e => e.SampleOid).HasName("IX_Sample_Limits").IsClustered();

            entity.Property(e => e.SampleLimitsOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Sample_Limits_OID");
            // Property names drop underscores and normalise case, and each HasColumnName restores
            // the table's spelling. Most values come in pairs with an "_i" column, so a new column
            // needs both a property and a mapping here.
            entity.Property(e => e.DCmc).HasColumnName("dCMC");
            entity.Property(e => e.DCmcC).HasColumnName("dCMC_c");
            entity.Property(e => e.DCmcCI).HasColumnName("dCMC_c_i");
            entity.Property(e => e.DCmcI).HasColumnName("dCMC_i");
            entity.Property(e => e.DCmcL).HasColumnName("dCMC_l");
            entity.Property(e => e.DCmcLI).HasColumnName("dCMC_l_i");
            entity.Property(e => e.DDin61752).HasColumnName("dDIN6175_2");
            entity.Property(e => e.DDin61752I).HasColumnName("dDIN6175_2_i");
            entity.Property(e => e.DDin61752Paintout).HasColumnName("dDIN6175_2_paintout");
            entity.Property(e => e.DDin61752PaintoutI).HasColumnName("dDIN6175_2_paintout_i");
            entity.Property(e => e.DE2000).HasColumnName("dE_2000");
            entity.Property(e => e.DE2000I).HasColumnName("dE_2000_i");
            entity.Property(e => e.DE2000Kc).HasColumnName("dE_2000_kc");
            entity.Property(e => e.DE2000KcI).HasColumnName("dE_2000_kc_i");
            entity.Property(e => e.DE2000Kh).HasColumnName("dE_2000_kh");
            entity.Property(e => e.DE2000KhI).HasColumnName("dE_2000_kh_i");
            entity.Property(e => e.DE2000Kl).HasColumnName("dE_2000_kl");
            entity.Property(e => e.DE2000KlI).HasColumnName("dE_2000_kl_i");
            entity.Property(e => e.DE94).HasColumnName("dE_94");
            entity.Property(e => e.DE94I).HasColumnName("dE_94_i");
            entity.Property(e => e.DE94Kc).HasColumnName("dE_94_kc");
            entity.Property(e => e.DE94KcI).HasColumnName("dE_94_kc_i");
            entity.Property(e => e.DE94Kh).HasColumnName("dE_94_kh");
            entity.Property(e => e.DE94KhI).HasColumnName("dE_94_kh_i");
            entity.Property(e => e.DE94Kl).HasColumnName("dE_94_kl");
            entity.Property(e => e.DE94KlI).HasColumnName("dE_94_kl_i");
            entity.Property(e => e.DECielab).HasColumnName("dE_CIELab");
            entity.Property(e => e.DECielabI).HasColumnName("dE_CIELab_i");
            entity.Property(e => e.DEHunter).HasColumnName("dE_Hunter");
            entity.Property(e => e.DEHunterI).HasColumnName("dE_Hunter_i");
            entity.Property(e => e.DFmc2).HasColumnName("dFMC2");
            entity.Property(e => e.DFmc2I).HasColumnName("dFMC2_i");
            // DefaultLimit, Light and LimitsOrder are short text columns capped at 20, 50 and 50
            // characters.
            entity.Property(e => e.DefaultLimit).HasMaxLength(20);
            entity.Property(e => e.DeltaDensityAnsiT).HasColumnName("deltaDensity_ANSI_T");
            entity.Property(e => e.DeltaDensityDin).HasColumnName("deltaDensity_DIN");
            entity.Property(e => e.DeltaDotGain).HasColumnName("deltaDotGain");
            entity.Property(e => e.DeltaSpotColorToneValueI).HasColumnName("DeltaSpotColorToneValue_i");
            entity.Property(e => e.DensityIsoErelativeMode).HasColumnName("DensityIsoERelativeMode");
            entity.Property(e => e.DensityIsoTrelativeMode).HasColumnName("DensityIsoTRelativeMode");
            entity.Property(e => e.FilterStandardStatus).HasMaxLength(50);
            entity.Property(e => e.IsDin61751).HasColumnName("IsDIN6175_1");
            entity.Property(e => e.LBrillianceIndex).HasColumnName("lBrillianceIndex");
            entity.Property(e => e.LBrillianceIndexI).HasColumnName("lBrillianceIndex_i");
            entity.Property(e => e.LC).HasColumnName("lC");
            entity.Property(e => e.LCI).HasColumnName("lC_i");
            entity.Property(e => e.LDeltaBrillianceIndex).HasColumnName("lDeltaBrillianceIndex");
            entity.Property(e => e.LDeltaBrillianceIndexI).HasColumnName("lDeltaBrillianceIndex_i");
            entity.Property(e => e.LDeltaDensityIsoE).HasColumnName("lDeltaDensityIsoE");
            entity.Property(e => e.LDeltaDensityIsoEI).HasColumnName("lDeltaDensityIsoE_i");
            entity.Property(e => e.LDensityIsoE).HasColumnName("lDensityIsoE");
            entity.Property(e => e.LDensityIsoEI).HasColumnName("lDensityIsoE_i");
            entity.Property(e => e.LGloss).HasColumnName("lGloss");
            entity.Property(e => e.LGlossI).HasColumnName("lGloss_i");
            entity.Property(e => e.LL).HasColumnName("lL");
            entity.Property(e => e.LLI).HasColumnName("lL_i");
            entity.Property(e => e.LSurfaceTemperature).HasColumnName("lSurfaceTemperature");
            entity.Property(e => e.LSurfaceTemperatureI).HasColumnName("lSurfaceTemperature_i");
            entity.Property(e => e.LX).HasColumnName("lX");
            entity.Property(e => e.LXI).HasColumnName("lX_i");
            entity.Property(e => e.LY).HasColumnName("lY");
            entity.Property(e => e.LYI).HasColumnName("lY_i");
            entity.Property(e => e.LZ).HasColumnName("lZ");
            entity.Property(e => e.LZI).HasColumnName("lZ_i");
            entity.Property(e => e.La).HasColumnName("la");
            entity.Property(e => e.LaI).HasColumnName("la_i");
            entity.Property(e => e.Lb).HasColumnName("lb");
            entity.Property(e => e.LbI).HasColumnName("lb_i");
            entity.Property(e => e.Lh).HasColumnName("lh");
            entity.Property(e => e.LhI).HasColumnName("lh_i");
            entity.Property(e => e.Light).HasMaxLength(50);
            entity.Property(e => e.LimitsOrder).HasMaxLength(50);
            // The digit suffix in the property name becomes "_1" or "_2" in the column name.
            entity.Property(e => e.MetamerismLight1)
                .HasMaxLength(100)
                .HasColumnName("MetamerismLight_1");
            entity.Property(e => e.MetamerismLight2)
                .HasMaxLength(100)
                .HasColumnName("MetamerismLight_2");
            entity.Property(e => e.MidToneSpreadI).HasColumnName("MidToneSpread_i");
            entity.Property(e => e.Name).HasMaxLength(200);
            entity.Property(e => e.SampleOid).HasColumnName("Sample_OID");
            entity.Property(e => e.UBrillianceIndex).HasColumnName("uBrillianceIndex");
            entity.Property(e => e.UBrillianceIndexI).HasColumnName("uBrillianceIndex_i");
            entity.Property(e => e.UC).HasColumnName("uC");
            entity.Property(e => e.UCI).HasColumnName("uC_i");
            entity.Property(e => e.UDeltaBrillianceIndex).HasColumnName("uDeltaBrillianceIndex");
            entity.Property(e => e.UDeltaBrillianceIndexI).HasColumnName("uDeltaBrillianceIndex_i");
            entity.Property(e => e.UDeltaDensityIsoE).HasColumnName("uDeltaDensityIsoE");
            entity.Property(e => e.UDeltaDensityIsoEI).HasColumnName("uDeltaDensityIsoE_i");
            entity.Property(e => e.UDensityIsoE).HasColumnName("uDensityIsoE");
            entity.Property(e => e.UDensityIsoEI).HasColumnName("uDensityIsoE_i");
            entity.Property(e => e.UGloss).HasColumnName("uGloss");
            entity.Property(e => e.UGlossI).HasColumnName("uGloss_i");
            entity.Property(e => e.UL).HasColumnName("uL");
            entity.Property(e => e.ULI).HasColumnName("uL_i");
            entity.Property(e => e.USurfaceTemperature).HasColumnName("uSurfaceTemperature");
            entity.Property(e => e.USurfaceTemperatureI).HasColumnName("uSurfaceTemperature_i");
            entity.Property(e => e.UX).HasColumnName("uX");
            entity.Property(e => e.UXI).HasColumnName("uX_i");
            entity.Property(e => e.UY).HasColumnName("uY");
            entity.Property(e => e.UYI).HasColumnName("uY_i");
            entity.Property(e => e.UZ).HasColumnName("uZ");
            entity.Property(e => e.UZI).HasColumnName("uZ_i");
            entity.Property(e => e.Ua).HasColumnName("ua");
            entity.Property(e => e.UaI).HasColumnName("ua_i");
            entity.Property(e => e.Ub).HasColumnName("ub");
            entity.Property(e => e.UbI).HasColumnName("ub_i");
            entity.Property(e => e.Uh).HasColumnName("uh");
            entity.Property(e => e.UhI).HasColumnName("uh_i");

            // Same ClientSetNull rule as the folder links: deleting a sample whose limit rows were
            // not loaded fails at the database.
            entity.HasOne(d => d.SampleO).WithMany(p => p.SampleLimits)
                .HasForeignKey(d => d.SampleOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Sample_Limits_Sample");
        });

        // Links a sample to a spectrum measurement; clustered by Sample_OID so one sample's
        // spectra are stored together.
        modelBuilder.Entity<SampleSpectrum>(entity =>
        {
            entity.HasKey(e => e.SampleSpectrumOid).IsClustered(false);

            entity.ToTable("Sample_Spectrum");

            entity.HasIndex(e => e.SampleOid).HasName("IX_Sample_Spectrum_3").IsClustered();

            entity.Property(e => e.SampleSpectrumOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Sample_Spectrum_OID");
            entity.Property(e => e.CreationDate).HasColumnType("datetime");
            entity.Property(e => e.MeasurementId).HasColumnName("MeasurementID");
            entity.Property(e => e.SampleOid).HasColumnName("Sample_OID");
            // The Spectrum_OID column is mapped as a plain value. The one-to-one below keys off
            // Spectrum.Sample_Spectrum_OID instead.
            entity.Property(e => e.SpectrumOid).HasColumnName("Spectrum_OID");

            // One-to-one with Spectrum as the dependent side: Spectrum holds the foreign key, and
            // Spectrum has no navigation back.
            entity.HasOne(d => d.Spectrum).WithOne()
                .HasForeignKey<Spectrum>(d => d.SampleSpectrumOid);
        });

        modelBuilder.Entity<Spectrum>(entity =>
        {
            // Unlike most keys here, no newid() default is configured, so the key value on insert
            // comes from EF's convention for its type or from the caller.
            entity.HasKey(e => e.SpectrumOid);

            entity.Property(e => e.SpectrumOid).HasColumnName("Spectrum_OID");

            entity.ToTable("Spectrum");

            // Unnamed index, so EF derives its name from the table and column.
            entity.HasIndex(e => e.SampleSpectrumOid);

            entity.Property(e => e.SampleSpectrumOid).HasColumnName("Sample_Spectrum_OID");

            entity.HasIndex(e => e.SpectrumConditionsOid).HasName("IX_Spectrum_SpectrumConditions_OID");

            entity.Property(e => e.SpectrumConditionsOid).HasColumnName("SpectrumConditions_OID");
            entity.Property(e => e.Discriminator)
                .HasMaxLength(128)
                .HasDefaultValue("Legacy");
            // Ydata maps to the column YData.
            entity.Property(e => e.Ydata)
                .HasColumnName("YData");

            // Many spectra share one condition row. No OnDelete or constraint name is given, so
            // EF's defaults apply.
            entity.HasOne(d => d.SpectrumConditions).WithMany(p => p.Spectrums)
                .HasForeignKey(d => d.SpectrumConditionsOid);
        });

        // No ToTable call, so this entity's table name is taken from the DbSet property,
        // SpectrumConditions.
        modelBuilder.Entity<SpectrumCondition>(entity =>
        {
            entity.HasKey(e => e.SpectrumConditionsOid);

            entity.Property(e => e.SpectrumConditionsOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SpectrumConditions_OID");
            entity.Property(e => e.Aperture).HasMaxLength(50);
            // No facets are set, so this column follows EF's type conventions.
            entity.Property(e => e.BandpassCorrectedState);
            entity.Property(e => e.Geometry).HasMaxLength(50);
            entity.Property(e => e.InstrumentSerialNumber).HasMaxLength(50);
            entity.Property(e => e.InstrumentSupplier).HasMaxLength(50);
            entity.Property(e => e.InstrumentType).HasMaxLength(50);
            entity.Property(e => e.Mode).HasMaxLength(100);
            entity.Property(e => e.Origin).HasMaxLength(50);
            entity.Property(e => e.OriginInfo).HasMaxLength(2000);
            entity.Property(e => e.Specular).HasMaxLength(50);
            // Xunit and Yunit map to XUnit and YUnit, each capped at 50 characters.
            entity.Property(e => e.Xunit)
                .HasMaxLength(50)
                .HasColumnName("XUnit");
            entity.Property(e => e.Yunit)
                .HasMaxLength(50)
                .HasColumnName("YUnit");
        });

        modelBuilder.Entity<UserGroupFolder>(entity =>
        {
            // Grant row linking a user group to a folder; the key is nonclustered so the clustered
            // index can go on Folder_OID.
            entity.HasKey(e => e.SelratiaUserGroupFolderOid).IsClustered(false);

            entity.ToTable("UserGroup_Folder");

            // Clustered by Folder_OID so all group grants of one folder are read together. No
            // relation to a user group entity is mapped; SelratiaUserGroup_OID is only indexed.
            entity.HasIndex(e => e.FolderOid).HasName("IX_UserGroup_Folder").IsClustered();

            entity.HasIndex(e => e.SelratiaUserGroupOid).HasName("IX_UserGroup_Folder_SelratiaUserGroup_OID");

            entity.Property(e => e.SelratiaUserGroupFolderOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SelratiaUserGroup_Folder_OID");
            entity.Property(e => e.SelratiaUserGroupOid).HasColumnName("SelratiaUserGroup_OID");
            // The column spells EMail with a capital M, unlike the property.
            entity.Property(e => e.EmailNotification).HasColumnName("EMailNotification");
            entity.Property(e => e.FolderOid).HasColumnName("Folder_OID");

            // ClientSetNull again: deleting a folder that still has unloaded grant rows fails at
            // the database.
            entity.HasOne(d => d.FolderO).WithMany(p => p.UserGroupFolders)
                .HasForeignKey(d => d.FolderOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_UserGroup_Folder_Folder");
        });

        // Typed value attached to a record, here a sample. Rows cluster by Record_OID so one
        // record's properties are stored together.
        modelBuilder.Entity<Property>(entity =>
        {
            entity.HasKey(e => e.PropertyOid).IsClustered(false);

            entity.ToTable("Property");

            entity.HasIndex(e => e.ColorQualityOid).HasName("IX_ColorQualityOid");

            entity.HasIndex(e => e.JobMeasurementOid).HasName("IX_JobMeasurementOid");

            // Unique across type, record, colour quality and sequence. For example, two rows for
            // the same type, record and colour quality are allowed with sequences 0 and 1, but a
            // second row with sequence 0 is rejected on save.
            entity.HasIndex(e => new { e.PropertyTypeId, e.RecordOid, e.ColorQualityOid, e.RecordSequence }).HasName("IX_Property").IsUnique();

            entity.HasIndex(e => e.ColorQualityOid).HasName("IX_Property_ColorQualityOid_Include");

            entity.HasIndex(e => e.PropertyTypeId).HasName("IX_Property_PropertyType_ID");

            entity.HasIndex(e => e.RecordOid).HasName("IX_Property_Record").IsClustered();

            entity.Property(e => e.PropertyOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Property_OID");
            // String foreign key to PropertyType, capped at 20 characters like the key column it
            // refers to.
            entity.Property(e => e.PropertyTypeId)
                .HasMaxLength(20)
                .HasColumnName("PropertyType_ID");
            entity.Property(e => e.RecordOid).HasColumnName("Record_OID");
            entity.Property(e => e.RecordSequence).HasColumnName("Record_Sequence");

            // Record_OID holds a sample key, so Sample.Properties lists a sample's rows. No
            // OnDelete is set, so EF's default applies.
            entity.HasOne(p => p.Sample)
                .WithMany(s => s.Properties)
                .HasForeignKey(p => p.RecordOid);
        });

        // No HasKey is called, so EF finds the key by naming convention, which looks for a
        // property named Id or PropertyTypeId; Property's foreign key below refers to that key.
        modelBuilder.Entity<PropertyType>(entity =>
        {
            entity.ToTable("PropertyType");

            // PropertyType_OID is kept unique but is not the key the foreign key uses.
            entity.HasIndex(e => e.PropertyTypeOid).HasName("IX_PropertyType").IsUnique();

            entity.Property(e => e.PropertyTypeId)
                .HasMaxLength(20)
                .HasColumnName("PropertyType_ID");
            entity.Property(e => e.DefaultLabel).HasMaxLength(100);
            entity.Property(e => e.DefaultValue).HasMaxLength(2000);
            entity.Property(e => e.MaxValue).HasMaxLength(50);
            entity.Property(e => e.MinValue).HasMaxLength(50);
            entity.Property(e => e.ParentId).HasMaxLength(1000);
            entity.Property(e => e.ParentValueRegEx).HasMaxLength(50);
            // It is not the key, but it is still filled by newid() when an insert leaves it at its
            // default.
            entity.Property(e => e.PropertyTypeOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("PropertyType_OID");
            entity.Property(e => e.RegEx).HasMaxLength(1000);
            entity.Property(e => e.TableName).HasMaxLength(100);

            // This makes Property.PropertyTypeId a foreign key to PropertyType with a one-to-many
            // shape, matching the unique IX_Property index, which allows several rows per type
            // that differ in record, colour quality or sequence. The single-valued
            // PropertyType.Property navigation cannot hold several rows, so it is not mapped.
            entity.Ignore(e => e.Property);
            // HasMany is called with no collection navigation, so PropertyType exposes no list of
            // its properties; they are reached from Property.PropertyType.
            entity.HasMany<Property>()
                .WithOne(e => e.PropertyType)
                .HasForeignKey(e => e.PropertyTypeId);
        });

        // Result has no relationships or column defaults configured; Folder_OID and
        // Standard_Sample_OID are plain values.
        modelBuilder.Entity<Result>(entity =>
        {
            // The key has no newid() default, so the caller or EF's convention for its type must
            // supply it.
            entity.HasKey(e => e.ResultOidRep);

            entity.ToTable("Result");

            entity.Property(e => e.ResultOidRep).HasColumnName("Result_OID_rep");
            entity.Property(e => e.StandardSampleOid).HasColumnName("Standard_Sample_OID");
            entity.Property(e => e.FolderOid).HasColumnName("Folder_OID");
        });
    }
}
