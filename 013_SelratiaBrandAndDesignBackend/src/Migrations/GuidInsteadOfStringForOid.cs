/*
 * Changes the Oid key and Oid reference columns of four tables in the bd schema (AbstractBrands,
 * Skus, SkuImages, StandardPoints) to uniqueidentifier, then recreates the two views built on
 * them. Up drops the UniversalSearch and SubBrandAndParent views first, because views created WITH
 * SCHEMABINDING stop SQL Server from dropping the tables they read. A single SQL script then
 * copies each table into a temp_ table, drops and recreates the tables with the new column types,
 * copies the rows back and drops the copies. The views are recreated last, in dependency order.
 */
using System;
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.EntityFrameworkCore.Migrations;

using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;

#nullable disable

namespace Selratia.BrandAndDesign.Backend.Migrations
{
    // ReSharper disable once InconsistentNaming
    public partial class GuidInsteadOfStringForOid : Migration
    {
        /// <summary>
        /// The steps must run in this order: drop the views, rebuild the tables, then create the
        /// views. The GO separators inside the SQL strings split each script into separate batches,
        /// and CREATE VIEW has to be the first statement of its batch.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {


            // UniversalSearch is dropped before SubBrandAndParent because UniversalSearch selects
            // from SubBrandAndParent. With schema binding, the inner view cannot be dropped while
            // the outer one still references it.
            migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "UniversalSearch"));

            // Once both views are gone, nothing schema-bound references AbstractBrands or Skus, so
            // the script below can drop those tables.
            migrationBuilder.Sql(DbService.DropViewQuery(DatabaseTypeEnum.MsSql, "SubBrandAndParent"));


            //NOTE: There is no way to ALTER primary key column without dropping it first

            migrationBuilder.Sql(@"

-- Make a backup of the data into temp tables.

SELECT * INTO [bd].[temp_AbstractBrands] FROM [bd].[AbstractBrands]
SELECT * INTO [bd].[temp_Skus] FROM [bd].[Skus]
SELECT * INTO [bd].[temp_SkuImages] FROM [bd].[SkuImages]
SELECT * INTO [bd].[temp_StandardPoints] FROM [bd].[StandardPoints]
GO

-- Drop everything because (clustered) primary key columns cannot be changed with 'ALTER' statement. 

ALTER TABLE [bd].[AbstractBrands] NOCHECK CONSTRAINT ALL
ALTER TABLE [bd].[Skus] NOCHECK CONSTRAINT ALL
ALTER TABLE [bd].[SkuImages] NOCHECK CONSTRAINT ALL
ALTER TABLE [bd].[StandardPoints] NOCHECK CONSTRAINT ALL
GO

ALTER INDEX ALL ON [bd].[AbstractBrands] DISABLE
ALTER INDEX ALL ON [bd].[Skus] DISABLE
ALTER INDEX ALL ON [bd].[SkuImages] DISABLE
ALTER INDEX ALL ON [bd].[StandardPoints] DISABLE
GO

DROP TABLE [bd].[AbstractBrands]
DROP TABLE [bd].[Skus]
DROP TABLE [bd].[SkuImages]
DROP TABLE [bd].[StandardPoints]
GO

-- Create table AbstractBrands.

CREATE TABLE [bd].[AbstractBrands](
	[Oid] [uniqueidentifier] NOT NULL,
	[Id] [nvarchar](100) NULL,
	[Name] [nvarchar](100) NOT NULL,
	[Description] [nvarchar](1000) NOT NULL,
	[Status] [nvarchar](100) NOT NULL,
	[CreatedAt] [datetime2](7) NOT NULL,
	[Discriminator] [nvarchar](100) NULL,
	[ParentBrandOid] [uniqueidentifier] NULL,
	[FolderOid] [uniqueidentifier] NULL,
	[PropertyData] [nvarchar](max) NOT NULL DEFAULT (N''),
 CONSTRAINT [PK_AbstractBrands] PRIMARY KEY CLUSTERED 
(
	[Oid] ASC
)
) ON [PRIMARY] 

GO

CREATE UNIQUE NONCLUSTERED INDEX [IX_AbstractBrands_FolderOid_Name] ON [bd].[AbstractBrands]
(
	[FolderOid] ASC,
	[Name] ASC
)
WHERE ([FolderOid] IS NOT NULL)
ON [PRIMARY]
GO

CREATE NONCLUSTERED INDEX [IX_AbstractBrands_Id] ON [bd].[AbstractBrands]
(
	[Id] ASC
)
GO

CREATE NONCLUSTERED INDEX [IX_AbstractBrands_Name] ON [bd].[AbstractBrands]
(
	[Name] ASC
)
GO


-- Create table Skus

CREATE TABLE [bd].[Skus](
	[Oid] [uniqueidentifier] NOT NULL,
	[Id] [nvarchar](100) NULL,
	[Name] [nvarchar](100) NOT NULL,
	[Description] [nvarchar](1000) NOT NULL,
	[Status] [nvarchar](100) NOT NULL,
	[BrandOid] [uniqueidentifier] NOT NULL,
	[CreatedAt] [datetime2](7) NOT NULL,
	[ImageOids] [nvarchar](max) NOT NULL,
	[StandardOids] [nvarchar](max) NOT NULL,
	[CqJobTemplateOids] [nvarchar](max) NOT NULL,
	[PropertyData] [nvarchar](max) NOT NULL DEFAULT (N''),
 CONSTRAINT [PK_Skus] PRIMARY KEY CLUSTERED 
(
	[Oid] ASC
)
) ON [PRIMARY]
GO

CREATE NONCLUSTERED INDEX [IX_Skus_Id] ON [bd].[Skus]
(
	[Id] ASC
)
GO

CREATE NONCLUSTERED INDEX [IX_Skus_Name] ON [bd].[Skus]
(
	[Name] ASC
)
GO


-- Create table SkuImages.

CREATE TABLE [bd].[SkuImages](
	[Oid] [uniqueidentifier] NOT NULL,
	[Name] [nvarchar](100) NOT NULL,
	[ImageBlob] [varbinary](max) NOT NULL,
	[SkuOid] [uniqueidentifier] NOT NULL,
	[CreatedAt] [datetime2](7) NOT NULL,
	[Height] [int] NOT NULL DEFAULT ((0)),
	[Width] [int] NOT NULL DEFAULT ((0)),
	[Type] [int] NOT NULL DEFAULT ((0)),
 CONSTRAINT [PK_SkuImages] PRIMARY KEY CLUSTERED 
(
	[Oid] ASC
)
) ON [PRIMARY]

GO

-- Create table StandardPoints.


CREATE TABLE [bd].[StandardPoints](
	[Oid] [uniqueidentifier] NOT NULL,
	[CreatedAt] [datetime2](7) NOT NULL,
	[StandardOid] [uniqueidentifier] NOT NULL,
	[ImageOid] [uniqueidentifier] NOT NULL,
	[SkuOid] [uniqueidentifier] NOT NULL,
	[MeasureAverage] [bit] NOT NULL,
	[Points] [nvarchar](max) NOT NULL,
 CONSTRAINT [PK_StandardPoints] PRIMARY KEY CLUSTERED 
(
	[Oid] ASC
)
) ON [PRIMARY]

GO


CREATE UNIQUE NONCLUSTERED INDEX [IX_StandardPoints_ImageOid_SkuOid_StandardOid] ON [bd].[StandardPoints]
(
	[ImageOid] ASC,
	[SkuOid] ASC,
	[StandardOid] ASC
)
GO


-- Move from temp table into new table:

INSERT INTO [bd].[AbstractBrands]
           ([Oid]
           ,[Id]
           ,[Name]
           ,[Description]
           ,[Status]
           ,[CreatedAt]
           ,[Discriminator]
           ,[ParentBrandOid]
           ,[FolderOid]
           ,[PropertyData])
SELECT [Oid]
      ,[Id]
      ,[Name]
      ,[Description]
      ,[Status]
      ,[CreatedAt]
      ,[Discriminator]
      ,[ParentBrandOid]
      ,[FolderOid]
      ,[PropertyData]
  FROM [bd].[temp_AbstractBrands]
GO


INSERT INTO [bd].[Skus]
           ([Oid]
           ,[Id]
           ,[Name]
           ,[Description]
           ,[Status]
           ,[BrandOid]
           ,[CreatedAt]
           ,[ImageOids]
           ,[StandardOids]
           ,[CqJobTemplateOids]
           ,[PropertyData])
SELECT [Oid]
      ,[Id]
      ,[Name]
      ,[Description]
      ,[Status]
      ,[BrandOid]
      ,[CreatedAt]
      ,[ImageOids]
      ,[StandardOids]
      ,[CqJobTemplateOids]
      ,[PropertyData]
  FROM [bd].[temp_Skus]
GO


INSERT INTO [bd].[SkuImages]
           ([Oid]
           ,[Name]
           ,[ImageBlob]
           ,[SkuOid]
           ,[CreatedAt]
           ,[Height]
           ,[Width]
           ,[Type])
SELECT [Oid]
      ,[Name]
      ,[ImageBlob]
      ,[SkuOid]
      ,[CreatedAt]
      ,[Height]
      ,[Width]
      ,[Type]
  FROM [bd].[temp_SkuImages]
GO

INSERT INTO [bd].[StandardPoints]
           ([Oid]
           ,[CreatedAt]
           ,[StandardOid]
           ,[ImageOid]
           ,[SkuOid]
           ,[MeasureAverage]
           ,[Points])
SELECT [Oid]
      ,[CreatedAt]
      ,[StandardOid]
      ,[ImageOid]
      ,[SkuOid]
      ,[MeasureAverage]
      ,[Points]
  FROM [bd].[temp_StandardPoints]
GO


-- Drop temp tables
DROP TABLE [bd].[temp_AbstractBrands]
DROP TABLE [bd].[temp_Skus]
DROP TABLE [bd].[temp_SkuImages]
DROP TABLE [bd].[temp_StandardPoints]

");


            // For each AbstractBrands row, this view reports its own parent as ParentBrandOid, or
            // its own Oid when it has no parent. FolderOid comes from the parent if the parent has
            // one, and otherwise from the row itself. For example, a sub-brand S under parent P,
            // where P has FolderOid F, yields ParentBrandOid P and FolderOid F. Brand P itself
            // yields ParentBrandOid P. ModifiedAt is read from one BrandModificationDate row keyed
            // by that same resolved parent Oid, so a sub-brand shows its parent's modification
            // time. It is NULL when no such row exists.
            migrationBuilder.Sql(@"
                CREATE VIEW [bd].[SubBrandAndParent] 
                WITH SCHEMABINDING AS
                    SELECT 
	                    sb.Oid,
						sb.Id,
						sb.Name,
						sb.Description,
						sb.Status,
	                    sb.CreatedAt,
                        (SELECT TOP 1 bmd.ModifiedAt FROM [bd].[BrandModificationDate] bmd WHERE bmd.BrandOid = (IIF(sb.ParentBrandOid IS NULL, sb.Oid, sb.ParentBrandOid))) AS ModifiedAt,
						IIF(b.FolderOid IS NULL, sb.FolderOid, b.FolderOid) AS FolderOid,
						IIF(sb.ParentBrandOid IS NULL, sb.Oid, sb.ParentBrandOid) AS ParentBrandOid,
	                    sb.Discriminator,
						sb.PropertyData
                    FROM [bd].[AbstractBrands] sb LEFT JOIN [bd].[AbstractBrands] b ON sb.ParentBrandOid = b.Oid 
                GO
                ");
            // This view returns every row of SubBrandAndParent, then every Sku, in the same column
            // layout. Each sku row is labelled with the literal Discriminator 'Sku'. A sku gets
            // ModifiedAt, FolderOid and ParentBrandOid from one SubBrandAndParent row whose Oid or
            // ParentBrandOid equals the sku's BrandOid. For a sku on brand P, that can be P's own
            // row or the row of any sub-brand of P. If no row matches, the three columns are NULL.
            // UNION ALL keeps duplicates and does not remove rows that appear in both halves.
            migrationBuilder.Sql(@"
				CREATE VIEW [bd].[UniversalSearch] 
                WITH SCHEMABINDING AS
                    SELECT 
                        Oid, 
                        Id, 
                        Name, 
                        Description, 
                        Status, 
                        CreatedAt, 
						ModifiedAt, 
                        FolderOid, 
                        ParentBrandOid, 
                        Discriminator, 
                        PropertyData
                    FROM [bd].[SubBrandAndParent] sbp
                UNION ALL
                    SELECT  
                        Oid, 
                        Id, 
                        Name, 
                        Description, 
                        Status, 
                        CreatedAt,                         
                        (SELECT TOP 1 sbb.ModifiedAt FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS ModifiedAt, 
                        (SELECT TOP 1 sbb.FolderOid FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS FolderOid, 
                        (SELECT TOP 1 sbb.ParentBrandOid FROM [bd].[SubBrandAndParent] sbb WHERE s.BrandOid = sbb.Oid OR s.BrandOid = sbb.ParentBrandOid) AS ParentBrandOid, 
                        'Sku' as Discriminator,
                        PropertyData
                    FROM [bd].[Skus] s
                GO
                ");
        }

        /// <summary>
        /// Rolling back runs no statements. The tables keep their uniqueidentifier columns and the
        /// recreated views stay in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
