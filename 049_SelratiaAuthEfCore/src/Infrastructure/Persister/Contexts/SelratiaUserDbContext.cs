/*
 * Maps the user, group, role, permission, folder, ingredient price and settings tables onto entity
 * classes for Entity Framework Core with the SQL Server provider. Callers build the context with
 * options through the second constructor and then query or save through the DbSet properties. EF
 * Core calls OnModelCreating when it first builds the model for this context type and caches that
 * model, so the mappings below are read once, not per query. Column names, key names and
 * constraint names here must match the existing database; the schema is described, not created, by
 * this code.
 */
#nullable disable

using Selratia.Auth.EfCore.Infrastructure.Persister.DbModels;
using Microsoft.EntityFrameworkCore;

namespace Selratia.Auth.EfCore.Infrastructure.Persister.Contexts;

public class SelratiaUserDbContext : DbContext {
    public SelratiaUserDbContext() {
    }

    /// <summary>
    /// The provider and connection come only from these options, because OnConfiguring below adds
    /// nothing; a context made with the parameterless constructor has no provider of its own.
    /// </summary>
    public SelratiaUserDbContext(DbContextOptions<SelratiaUserDbContext> options) : base(options) { }

    /// <summary>
    /// Entities that are never given a ToTable call take their table name from these DbSet property
    /// names by EF convention, so renaming a property renames the table EF expects.
    /// </summary>
    public virtual DbSet<SelratiaUser> SelratiaUser { get; set; }

    public virtual DbSet<SelratiaUserGroup> SelratiaUserGroup { get; set; }

    public virtual DbSet<SelratiaUserGroupLabel> SelratiaUserGroupLabel { get; set; }

    public virtual DbSet<SelratiaUserGroupRole> SelratiaUserGroupRole { get; set; }

    public virtual DbSet<SelratiaUserGroupUser> SelratiaUserGroupUser { get; set; }

    public virtual DbSet<IngredientUserGroupPrice> IngredientUserGroupPrice { get; set; }

    public virtual DbSet<Role> Role { get; set; }

    public virtual DbSet<RolePermission> RolePermission { get; set; }

    public virtual DbSet<UserGroupFolder> UserGroupFolder { get; set; }

    public virtual DbSet<Settings> Settings { get; set; }

    /// <summary>
    /// Left empty so that nothing here overrides the options injected through the constructor.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) { }

    protected override void OnModelCreating(ModelBuilder modelBuilder) {
        modelBuilder.Entity<SelratiaUser>(entity => {
            // Name has a unique index besides the key, so saving a second user with an existing
            // Name fails in the database on SaveChanges.
            entity.HasKey(e => e.SelratiaUserOid);

            entity.HasIndex(e => e.Name).HasName("IX_SelratiaUser").IsUnique();

            // The database fills the key through newid() when an insert leaves it to the store;
            // the property maps to a column whose name differs from the property, as with several
            // columns below.
            entity.Property(e => e.SelratiaUserOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SelratiaUser_OID");
            entity.Property(e => e.DisplayName)
                .HasMaxLength(255);
            // The property is Email but the column is EMail; the same mapping is repeated on the
            // group entity.
            entity.Property(e => e.Email)
                .HasMaxLength(100)
                .HasColumnName("EMail");
            entity.Property(e => e.LanguageCode)
                .HasMaxLength(10);
            entity.Property(e => e.Name)
                .HasMaxLength(255);
            entity.Property(e => e.Password)
                .HasMaxLength(50);
        });

        modelBuilder.Entity<SelratiaUserGroup>(entity => {
            entity.HasKey(e => e.SelratiaUserGroupOid);

            entity.Property(e => e.SelratiaUserGroupOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SelratiaUserGroup_OID");
            entity.Property(e => e.Email)
                .HasMaxLength(100)
                .HasColumnName("EMail");
            entity.Property(e => e.ExternalLink).HasMaxLength(300);
            entity.Property(e => e.ExternalLinkName).HasMaxLength(200);
            entity.Property(e => e.Id)
                .HasMaxLength(200)
                .HasColumnName("ID");
            entity.Property(e => e.Name).HasMaxLength(255);
        });

        modelBuilder.Entity<SelratiaUserGroupLabel>(entity => {
            entity.HasKey(e => e.Oid);

            entity.Property(e => e.SelratiaUserGroupOid)
                .HasDefaultValueSql("(newid())");
            entity.Property(e => e.Label);
        });

        modelBuilder.Entity<SelratiaUserGroupRole>(entity => {
            // The primary key is non-clustered so that the clustered index can go on the group
            // foreign key instead, keeping each group's role rows stored together; the key's
            // database name must stay as given to match the existing constraint.
            entity.HasKey(e => e.SelratiaUserGroupRoleOid)
                .IsClustered(false)
                .HasName("PK_PartnerType_Role");

            entity.ToTable("SelratiaUserGroup_Role");

            entity.HasIndex(e => e.SelratiaUserGroupOid).HasName("IX_SelratiaUserGroup_Role_SelratiaUserGroup")
                .IsClustered();

            entity.Property(e => e.SelratiaUserGroupRoleOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SelratiaUserGroup_Role_OID");
            entity.Property(e => e.SelratiaUserGroupOid).HasColumnName("SelratiaUserGroup_OID");
            entity.Property(e => e.RoleOid).HasColumnName("Role_OID");

            // ClientSetNull means EF clears the foreign key on tracked dependents when the
            // principal is deleted, while the database itself does not cascade, so untracked rows
            // still referencing the principal make the delete fail on the constraint.
            entity.HasOne(d => d.SelratiaUserGroupO).WithMany(p => p.SelratiaUserGroupRole)
                .HasForeignKey(d => d.SelratiaUserGroupOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_SelratiaUserGroup_Role_SelratiaUserGroup");

            // This relation and the one above make the row a link between one group and one role;
            // a group reaches its roles through its SelratiaUserGroupRole collection.
            entity.HasOne(d => d.RoleO).WithMany(p => p.SelratiaUserGroupRole)
                .HasForeignKey(d => d.RoleOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_PartnerType_Role_Role");
        });

        modelBuilder.Entity<SelratiaUserGroupUser>(entity => {
            // Same layout as the group-role link: non-clustered key, clustered index on a foreign
            // key, here the user column, so one user's group memberships sit together.
            entity.HasKey(e => e.SelratiaUserGroupUserOid)
                .IsClustered(false);

            entity.ToTable("SelratiaUserGroup_User");

            entity.HasIndex(e => e.SelratiaUserOid).HasName("IX_SelratiaUserGroup_User_SelratiaUser")
                .IsClustered();

            entity.Property(e => e.SelratiaUserGroupUserOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SelratiaUserGroup_User_OID");
            entity.Property(e => e.SelratiaUserGroupOid).HasColumnName("SelratiaUserGroup_OID");
            entity.Property(e => e.SelratiaUserOid).HasColumnName("SelratiaUser_OID");

            entity.HasOne(d => d.SelratiaUserGroupO).WithMany(p => p.SelratiaUserGroupUser)
                .HasForeignKey(d => d.SelratiaUserGroupOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_SelratiaUserGroup_User_SelratiaUserGroup");

            entity.HasOne(d => d.SelratiaUserO).WithMany(p => p.SelratiaUserGroupUser)
                .HasForeignKey(d => d.SelratiaUserOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_SelratiaUserGroup_User_SelratiaUser");
        });

        modelBuilder.Entity<IngredientUserGroupPrice>(entity => {
            entity.HasKey(e => e.IngredientUserGroupPriceOid)
                .IsClustered(false);

            entity.ToTable("Ingredient_UserGroup_Price");

            entity.HasIndex(e => e.IngredientOid).HasName("IX_Ingredient_UserGroup_Price_Ingredient")
                .IsClustered();

            // Unique on the pair, so each ingredient has at most one price per user group; a
            // second row for the same ingredient and group is rejected by the database.
            entity.HasIndex(e => new { e.IngredientOid, e.SelratiaUserGroupOid }).HasName("IX_Ingredient_UserGroup_Price")
                .IsUnique();

            entity.Property(e => e.IngredientUserGroupPriceOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Ingredient_UserGroup_Price_OID");
            entity.Property(e => e.SelratiaUserGroupOid).HasColumnName("SelratiaUserGroup_OID");
            entity.Property(e => e.IngredientOid).HasColumnName("Ingredient_OID");
            entity.Property(e => e.ItemName).HasMaxLength(255);
            entity.Property(e => e.ItemNumber).HasMaxLength(100);
            // decimal(19, 9) keeps 9 digits after the point and 10 before it, so the largest
            // storable value is 9999999999.999999999; more fractional digits are rounded by the
            // database.
            entity.Property(e => e.Price).HasColumnType("decimal(19, 9)");

            // Only the group side is mapped as a relation; IngredientOid is a plain column with no
            // navigation or constraint configured here.
            entity.HasOne(d => d.SelratiaUserGroupO).WithMany(p => p.IngredientUserGroupPrice)
                .HasForeignKey(d => d.SelratiaUserGroupOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Ingredient_UserGroup_Price_SelratiaUserGroup");
        });

        modelBuilder.Entity<Role>(entity => {
            entity.HasKey(e => e.RoleOid);

            entity.Property(e => e.RoleOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Role_OID");
            entity.Property(e => e.Name).HasMaxLength(255);
        });

        modelBuilder.Entity<RolePermission>(entity => {
            // The key keeps the database name PK_Permission, and the clustered index is on RoleOid
            // so a role's permissions are stored together.
            entity.HasKey(e => e.RolePermissionOid)
                .IsClustered(false)
                .HasName("PK_Permission");

            entity.ToTable("Role_Permission");

            entity.HasIndex(e => e.RoleOid).HasName("IX_Role_Permission_Role")
                .IsClustered();

            entity.Property(e => e.RolePermissionOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("Role_Permission_OID");
            entity.Property(e => e.PermissionOid).HasColumnName("Permission_OID");
            entity.Property(e => e.RoleOid).HasColumnName("Role_OID");

            // PermissionOid has a column name but no relation here, so EF enforces nothing about
            // which permission it refers to.
            entity.HasOne(d => d.RoleO).WithMany(p => p.RolePermission)
                .HasForeignKey(d => d.RoleOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_Role_Permission_Role");
        });

        modelBuilder.Entity<UserGroupFolder>(entity => {
            entity.HasKey(e => e.SelratiaUserGroupFolderOid)
                .IsClustered(false);

            entity.ToTable("UserGroup_Folder");

            // No name is given, so EF generates this index's name from its own convention, unlike
            // the named indexes elsewhere in this method.
            entity.HasIndex(e => e.SelratiaUserGroupOid);

            // The clustered index is on the folder column, grouping rows by folder rather than by
            // user group.
            entity.HasIndex(e => e.FolderOid).HasName("IX_UserGroup_Folder")
                .IsClustered();

            entity.Property(e => e.SelratiaUserGroupFolderOid)
                .HasDefaultValueSql("(newid())")
                .HasColumnName("SelratiaUserGroup_Folder_OID");
            entity.Property(e => e.SelratiaUserGroupOid).HasColumnName("SelratiaUserGroup_OID");
            // Column spelled EMailNotification to match the EMail naming used in the other tables.
            entity.Property(e => e.EmailNotification).HasColumnName("EMailNotification");
            entity.Property(e => e.FolderOid).HasColumnName("Folder_OID");

            entity.HasOne(d => d.SelratiaUserGroupO).WithMany(p => p.UserGroupFolder)
                .HasForeignKey(d => d.SelratiaUserGroupOid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_UserGroup_Folder_SelratiaUserGroup");
        });

        // The key Oid has no default value SQL here, unlike the other entities, so nothing in this
        // mapping asks the database to generate it.
        modelBuilder.Entity<Settings>(settings => {
            settings.ToTable("Settings");
            settings.HasKey(e => e.Oid);
            settings.Property(e => e.UserName)
                .HasMaxLength(1000);
            settings.Property(e => e.DeviceId)
                .HasMaxLength(1000);
            settings.Property(e => e.SettingsBlob);
            settings.Property(e => e.SettingsType);
            // The three indexes are explicitly non-unique, so one user name or device can own many
            // settings rows, for example one per SettingsType; these indexes only speed lookups by
            // those columns.
            settings.HasIndex(e => e.UserName).IsUnique(false);
            settings.HasIndex(e => e.DeviceId).IsUnique(false);
            settings.HasIndex(e => e.SettingsType).IsUnique(false);
        });
    }
}
