/*
 * Declares the fixed catalogue of AttributeTypeCore values as static readonly fields, followed by
 * arrays that collect some of them as selectable options. Each value pairs a Guid parsed from a
 * string literal, a TechnicalNorm tag, and two lambdas or nulls that read LiteralsResx only when
 * called. Entries whose lambdas are both null act as group heads, and the fields declared right
 * after them form the group. All of this runs during static initialization in declaration order,
 * so a malformed Guid literal or any throwing initializer makes the whole type unusable. Static
 * fields declared in other parts of this partial class run in an order that C# leaves unspecified
 * relative to this file.
 */
using System;
using System.Collections.Generic;
using Selratia.Compute.Localization;
using Selratia.Compute.Abstractions.Constants;

namespace Selratia.Compute.Attributes.Abstractions.Enums;

public partial class AttributeTypeCore
{
    /// <summary>
    /// Registry of every catalogue entry, keyed by its fixed id. C# runs static field initializers
    /// in the order they appear in the file, so this field must stay above every entry. If an
    /// entry's constructor touches the dictionary while it is still null, type initialization
    /// fails, and every later access to the class throws TypeInitializationException.
    /// </summary>
    private static readonly Dictionary<Guid, AttributeTypeCore> AllAttributes = [];
    /// <summary>
    /// Each entry takes a fixed Guid, a TechnicalNorm, a label factory and a description factory.
    /// The Guid is the stable identity of the value, so changing one makes it a different attribute
    /// to anything that stored the old id. Two entries must never share an id, because the registry
    /// is keyed by it. The factories run only when invoked, so the resource lookup happens at call
    /// time rather than once during type initialization. A null description factory means the entry
    /// has no description text. Callers must expect null here, not an empty string.
    /// </summary>
    public static readonly AttributeTypeCore ColorInconstancyResult = new AttributeTypeCore(new Guid("B27A8756-1EA5-42A3-A458-217232C3723E"), TechnicalNorm.Unknown, () => LiteralsResx.ColorInconstancy, null);
    /// <summary>
    /// Tagged TechnicalNorm.Unknown, whereas JobSetupDowntime further down carries the ISO 12647-2
    /// print norm. The two have unrelated ids, so a cost value and a downtime value never resolve
    /// to each other. Its label resource is named CostOfSetupDownTime, so a resource search by
    /// field name will not find it.
    /// </summary>
    public static readonly AttributeTypeCore CostOfJobSetupDowntime = new AttributeTypeCore(new Guid("6A6AE4CF-41C4-43D3-9587-18DDC418E313"), TechnicalNorm.Unknown, () => LiteralsResx.CostOfSetupDownTime, null);
    /// <summary>
    /// A grouping entry with both factories null. It carries an id and a norm but no text of its
    /// own; its labelled members follow directly below it. The same pattern repeats for the other
    /// entries whose two factories are null.
    /// </summary>
    public static readonly AttributeTypeCore XyzAndNormalized = new AttributeTypeCore(new Guid("BAF8C99B-0B11-41A8-A1A5-9F4919827830"), TechnicalNorm.AstmE308Rev08, null, null);
    /// <summary>
    /// First labelled member of the XYZ group. Label and description come from separate resources,
    /// Coord_X and CoordDescription_X, so editing one text leaves the other unchanged. Both lambdas
    /// are evaluated on every call, so each call returns whatever the LiteralsResx property yields
    /// at that moment rather than a value captured at initialization.
    /// </summary>
    public static readonly AttributeTypeCore X = new AttributeTypeCore(new Guid("337A6595-D21C-401C-A598-1324876A7242"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.Coord_X, () => LiteralsResx.CoordDescription_X);
    /// <summary>
    /// Same shape as X. This tristimulus Y and the chromaticity entry NormalizedY have unrelated
    /// ids, and in the displayed text only their resources tell the upper-case from the lower-case
    /// quantity.
    /// </summary>
    public static readonly AttributeTypeCore Y = new AttributeTypeCore(new Guid("D7DC2650-A756-432F-A4D2-ACA12AA61AE1"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.Coord_Y, () => LiteralsResx.CoordDescription_Y);
    /// <summary>
    /// The group's labelled members are X, Y, Z, NormalizedX and NormalizedY, five in all. This
    /// file declares no normalized z, so Z has no chromaticity partner here.
    /// </summary>
    public static readonly AttributeTypeCore Z = new AttributeTypeCore(new Guid("9835B2C4-DC5B-4C50-8223-116A9FC72140"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.Coord_Z, () => LiteralsResx.CoordDescription_Z);
    /// <summary>
    /// The field says Normalized while its resources say XLowercase; both names refer to this one
    /// entry. The over-black twin is called LowercaseXOverBlack, where the field name follows the
    /// resource naming instead.
    /// </summary>
    public static readonly AttributeTypeCore NormalizedX = new AttributeTypeCore(new Guid("59D52B4C-4CE3-482A-92B6-197D80E24B99"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.XLowercaseLabel, () => LiteralsResx.XLowercaseDescription);
    /// <summary>
    /// With NormalizedX this closes the group opened by XyzAndNormalized. The over-black group that
    /// follows repeats the same order: X, Y, Z, then the two chromaticities.
    /// </summary>
    public static readonly AttributeTypeCore NormalizedY = new AttributeTypeCore(new Guid("100144FB-B2BB-4155-A95E-3C398C1AF016"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.YLowercaseLabel, () => LiteralsResx.YLowercaseDescription);
    /// <summary>
    /// The OverBlack group repeats the XYZ and chromaticity set under separate ids. Values measured
    /// over a black background therefore never share an id with those over white.
    /// </summary>
    public static readonly AttributeTypeCore XyzAndNormalizedOverBlack = new AttributeTypeCore(new Guid("EB2DFD1B-E904-4240-ADC8-940589C083B8"), TechnicalNorm.AstmE308Rev08, null, null);
    /// <summary>
    /// For these over-black coordinates the label and description use the same resource, so both
    /// show identical text.
    /// </summary>
    public static readonly AttributeTypeCore XOverBlack = new AttributeTypeCore(new Guid("10E16A4F-3F26-46EC-8EA2-CE59DA9DEC00"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.Coord_XOverBlack, () => LiteralsResx.Coord_XOverBlack);
    /// <summary>
    /// The over-black members keep the same order as the over-white ones. That makes it easy to
    /// match each white entry to its black twin by position in the file, though nothing in the code
    /// enforces the pairing.
    /// </summary>
    public static readonly AttributeTypeCore YOverBlack = new AttributeTypeCore(new Guid("AABD8244-D8AC-4FCD-ACAC-C08F71344EE0"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.Coord_YOverBlack, () => LiteralsResx.Coord_YOverBlack);
    /// <summary>
    /// Its Guid differs from that of Z, so anything keyed by id treats the two as unrelated
    /// attributes even when they hold the same reading.
    /// </summary>
    public static readonly AttributeTypeCore ZOverBlack = new AttributeTypeCore(new Guid("404FD7DB-E6A7-47F1-ADA4-8E248C254BF6"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.Coord_ZOverBlack, () => LiteralsResx.Coord_ZOverBlack);
    /// <summary>
    /// Its label resource XOverBlackLowercaseLabel also serves as its description. The black
    /// chromaticities therefore have no separate description text, whereas NormalizedX has
    /// XLowercaseDescription.
    /// </summary>
    public static readonly AttributeTypeCore LowercaseXOverBlack = new AttributeTypeCore(new Guid("3552DEF4-0A6C-4419-93E7-BA026F796F44"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.XOverBlackLowercaseLabel, () => LiteralsResx.XOverBlackLowercaseLabel);
    public static readonly AttributeTypeCore LowercaseYOverBlack = new AttributeTypeCore(new Guid("C7E332D8-DF6D-4E3C-A26B-47CFD13B9966"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.YOverBlackLowercaseLabel, () => LiteralsResx.YOverBlackLowercaseLabel);
    /// <summary>
    /// Grouping entry for the L, a, b, C, h coordinates that follow. The whole set is tagged with
    /// the same norm as the XYZ entries above.
    /// </summary>
    public static readonly AttributeTypeCore LabCh = new AttributeTypeCore(new Guid("1B72E2E9-B720-4425-94AD-69F571AB3347"), TechnicalNorm.AstmE308Rev08, null, null);
    /// <summary>
    /// Labelled member of LabCh. The short resource L is the label and CoordDescription_L supplies
    /// the longer text, so a column header and its explanation can differ.
    /// </summary>
    public static readonly AttributeTypeCore L = new AttributeTypeCore(new Guid("E4E56660-E609-434B-8E73-24F3DB9A140D"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.L, () => LiteralsResx.CoordDescription_L);
    /// <summary>
    /// The description resource is CoordDescription_a, in lower case, while the label is A. The
    /// lambdas refer to generated properties by exact name, so a change of casing means referring
    /// to a different member.
    /// </summary>
    public static readonly AttributeTypeCore A = new AttributeTypeCore(new Guid("EA77ACC8-ACE0-4BB3-9ED9-D70A7162FC05"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.A, () => LiteralsResx.CoordDescription_a);
    public static readonly AttributeTypeCore B = new AttributeTypeCore(new Guid("004954F7-92B3-41D5-B631-EDEB0C021CAE"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.B, () => LiteralsResx.CoordDescription_b);
    public static readonly AttributeTypeCore C = new AttributeTypeCore(new Guid("F569EADD-38D8-4D4E-B2A6-E26BA9CC268E"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.C, () => LiteralsResx.CoordDescription_C);
    /// <summary>
    /// Closes the five members of LabCh, in the order L, A, B, C, H. LabChOverBlack repeats the set
    /// further down under its own ids, and the 99 group after that repeats it again under another
    /// norm.
    /// </summary>
    public static readonly AttributeTypeCore H = new AttributeTypeCore(new Guid("A05EE4EB-FE1D-4351-9B11-FEE9812B2241"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.H, () => LiteralsResx.CoordDescription_h);
    /// <summary>
    /// Gloss entries use TechnicalNorm.Unknown, so no norm is attached to them.
    /// </summary>
    public static readonly AttributeTypeCore Gloss = new AttributeTypeCore(new Guid("E904F6D0-0329-4B4A-9917-C5B68E2B17E1"), TechnicalNorm.Unknown, () => LiteralsResx.Gloss, () => LiteralsResx.Gloss);
    /// <summary>
    /// Gloss uses one resource for both texts, but the average has a separate
    /// Average_Gloss_Description, so the two entries read differently in descriptive text. Its own
    /// id keeps averaged gloss apart from single readings.
    /// </summary>
    public static readonly AttributeTypeCore AverageGloss = new AttributeTypeCore(new Guid("7FFDE746-E0CD-44E8-BC14-8BCCAC8D3907"), TechnicalNorm.Unknown, () => LiteralsResx.Average_Gloss, () => LiteralsResx.Average_Gloss_Description);
    /// <summary>
    /// A group head with both factories null, placed after the gloss entries rather than next to
    /// LabCh. The constructor arguments carry no parent reference, so group membership is expressed
    /// only by the position of fields in this file.
    /// </summary>
    public static readonly AttributeTypeCore LabChOverBlack = new AttributeTypeCore(new Guid("F5E83F20-3DC4-4D37-B818-B80FE3A7CBA8"), TechnicalNorm.AstmE308Rev08, null, null);
    /// <summary>
    /// Uses its own Label and Description resource pair, unlike the XYZ over-black entries above,
    /// which feed one resource to both factories.
    /// </summary>
    public static readonly AttributeTypeCore LOverBlack = new AttributeTypeCore(new Guid("0C3BAE9F-899A-4B16-99E9-3315F51791B5"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.LOverBlackLabel, () => LiteralsResx.LOverBlackDescription);
    public static readonly AttributeTypeCore AOverBlack = new AttributeTypeCore(new Guid("CA2B3203-F811-45E0-AFA3-D225BFDDB1BA"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.AOverBlackLabel, () => LiteralsResx.AOverBlackDescription);
    public static readonly AttributeTypeCore BOverBlack = new AttributeTypeCore(new Guid("FE578B35-A05D-458E-9274-35CBC370CC47"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.BOverBlackLabel, () => LiteralsResx.BOverBlackDescription);
    public static readonly AttributeTypeCore COverBlack = new AttributeTypeCore(new Guid("A4CDA576-6231-4185-9A47-60EA541B1934"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.COverBlackLabel, () => LiteralsResx.COverBlackDescription);
    /// <summary>
    /// Last of the five over-black Lab members. The order L, A, B, C, H matches the over-white set,
    /// which keeps the two groups easy to compare line by line.
    /// </summary>
    public static readonly AttributeTypeCore HOverBlack = new AttributeTypeCore(new Guid("4A4E380A-B42B-4DA3-9A51-591B2D1C8627"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.HOverBlackLabel, () => LiteralsResx.HOverBlackDescription);
    /// <summary>
    /// The "99" entries form their own group under a separate norm. Their ids are distinct from the
    /// plain Lab entries above, so the two coordinate sets stay apart.
    /// </summary>
    public static readonly AttributeTypeCore LabCh99 = new AttributeTypeCore(new Guid("D847D601-5F5E-4966-BF47-E34B1766EF72"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DIN99, null);
    /// <summary>
    /// The Attr prefix exists only in the field names; the resources are named L99Label and
    /// L99Description. All members share the norm of their head, LabCh99.
    /// </summary>
    public static readonly AttributeTypeCore AttrL99 = new AttributeTypeCore(new Guid("95C649CC-FB4D-49D0-807B-363992D29591"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.L99Label, () => LiteralsResx.L99Description);
    public static readonly AttributeTypeCore AttrA99 = new AttributeTypeCore(new Guid("0C5D2AE4-B08A-4D53-B0A2-27E54B8F915E"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.A99Label, () => LiteralsResx.A99Description);
    public static readonly AttributeTypeCore AttrB99 = new AttributeTypeCore(new Guid("1B95285A-6464-4C19-BFDF-96E45EFA148A"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.B99Label, () => LiteralsResx.B99Description);
    public static readonly AttributeTypeCore AttrC99 = new AttributeTypeCore(new Guid("970F1FF1-36F8-4EAD-96A6-EBC4834CFE8E"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.C99Label, () => LiteralsResx.C99Description);
    /// <summary>
    /// Closes the 99 group. The head LabCh99 has a label, DIN99, but a null description, while each
    /// of its five members has both texts.
    /// </summary>
    public static readonly AttributeTypeCore AttrH99 = new AttributeTypeCore(new Guid("F25DF5B4-A5E8-4188-ACF0-21FE9D4CE60B"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.H99Label, () => LiteralsResx.H99Description);
    /// <summary>
    /// SelreRel has its own group id, so Hunter values never resolve to the CIE L, a, b entries.
    /// </summary>
    public static readonly AttributeTypeCore SelreRelCh = new AttributeTypeCore(new Guid("B5F1CB9E-471F-4FF9-B507-47FCA1559924"), TechnicalNorm.AstmD2244Rev11, null, null);
    /// <summary>
    /// First of the three members after SelreRelCh. Although the head's name ends in Ch, only L, a
    /// and b members follow, with no chroma or hue entry. All three carry the same norm as the
    /// head.
    /// </summary>
    public static readonly AttributeTypeCore HunterL = new AttributeTypeCore(new Guid("BCCF9860-C6D0-49CF-98A1-200F2812731E"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Coord_L_hunter, () => LiteralsResx.CoordDescription_L_hunter);
    public static readonly AttributeTypeCore HunterA = new AttributeTypeCore(new Guid("C6A06823-272D-4D6C-B746-374894112D52"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Coord_a_hunter, () => LiteralsResx.CoordDescription_a_hunter);
    public static readonly AttributeTypeCore HunterB = new AttributeTypeCore(new Guid("701746D1-892C-4DE9-8CF1-9DB8D6161CB6"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Coord_b_hunter, () => LiteralsResx.CoordDescription_b_hunter);
    /// <summary>
    /// sRGB group. The separate integer entry below holds the combined RGB value next to the three
    /// channel entries.
    /// </summary>
    public static readonly AttributeTypeCore StandardRgbResult = new AttributeTypeCore(new Guid("4C723F69-8BD8-4930-9401-D1FF49FC6E19"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// The channel entries carry TechnicalNorm.Unknown like their head, so no norm is attached to
    /// sRGB values in this catalogue. Each channel has its own Coord_ and CoordDescription_ pair.
    /// </summary>
    public static readonly AttributeTypeCore StandardRgbValueR = new AttributeTypeCore(new Guid("C42D7CEF-99A6-4100-B5BB-A58529602456"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_R_RGB, () => LiteralsResx.CoordDescription_R_RGB);
    public static readonly AttributeTypeCore StandardRgbValueG = new AttributeTypeCore(new Guid("701840B7-DF34-4626-A371-DF2DCAF1D2FC"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_G_RGB, () => LiteralsResx.CoordDescription_G_RGB);
    public static readonly AttributeTypeCore StandardRgbValueB = new AttributeTypeCore(new Guid("1B29F5A8-47E7-4791-B305-00CE00778173"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_B_RGB, () => LiteralsResx.CoordDescription_B_RGB);
    /// <summary>
    /// Its resources Coord_RGB and CoordDescription_RGB are separate from the per-channel ones, so
    /// the combined value has label text of its own.
    /// </summary>
    public static readonly AttributeTypeCore StandardRgbValueInt = new AttributeTypeCore(new Guid("F8E61165-3444-4F25-BE5D-F6C9521A6386"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_RGB, () => LiteralsResx.CoordDescription_RGB);
    /// <summary>
    /// Over-black counterpart of the sRGB group. Its channel entries reuse one resource for both
    /// label and description.
    /// </summary>
    public static readonly AttributeTypeCore StandardRgbResultOverBlack = new AttributeTypeCore(new Guid("50E00CF2-3331-499A-8948-AFE31DCFD338"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// The over-black group has only R, G and B after StandardRgbResultOverBlack. This file
    /// declares no over-black counterpart of StandardRgbValueInt.
    /// </summary>
    public static readonly AttributeTypeCore StandardRgbValueROverBlack = new AttributeTypeCore(new Guid("B45524AD-B9F8-4721-994C-D4FE910EB760"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_R_RGBOverBlack, () => LiteralsResx.Coord_R_RGBOverBlack);
    public static readonly AttributeTypeCore StandardRgbValueGOverBlack = new AttributeTypeCore(new Guid("0925DBD2-2EEB-4801-A14F-A3F50A9D0EC5"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_G_RGBOverBlack, () => LiteralsResx.Coord_G_RGBOverBlack);
    public static readonly AttributeTypeCore StandardRgbValueBOverBlack = new AttributeTypeCore(new Guid("EF6F0361-AED4-47A0-8DF4-30E64E7A149D"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_B_RGBOverBlack, () => LiteralsResx.Coord_B_RGBOverBlack);
    /// <summary>
    /// A stand-alone entry after the sRGB groups, and the only one here tagged with the BS 8493
    /// norm. It has separate label and description resources.
    /// </summary>
    public static readonly AttributeTypeCore Lrv = new AttributeTypeCore(new Guid("D4CBA400-0261-41BA-8ED3-D5899E365252"), TechnicalNorm.Bs8493Rev2008, () => LiteralsResx.Coord_LRV, () => LiteralsResx.CoordDescription_LRV);
    /// <summary>
    /// Label and description both read CONTRAST. DeltaContrast further down follows the same
    /// single-resource pattern, so neither has a longer explanation.
    /// </summary>
    public static readonly AttributeTypeCore Contrast = new AttributeTypeCore(new Guid("D8042238-AAA6-4201-9C4B-382DF7D4F6DE"), TechnicalNorm.Unknown, () => LiteralsResx.CONTRAST, () => LiteralsResx.CONTRAST);
    /// <summary>
    /// Opacity and InverseOpacity have separate ids and separate resource pairs, so a stored
    /// opacity value is never taken for its inverse by id.
    /// </summary>
    public static readonly AttributeTypeCore Opacity = new AttributeTypeCore(new Guid("644FF5AD-A0DA-49C2-AEB7-171E7F8A1AE9"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_Opacity, () => LiteralsResx.CoordDescription_Opacity);
    /// <summary>
    /// This id uses an easily read hex pattern, unlike the others. It is still a fixed identity, so
    /// do not regenerate it.
    /// </summary>
    public static readonly AttributeTypeCore InverseOpacity = new AttributeTypeCore(new Guid("3E7C1A2B-5F4D-4E8A-9B6C-0D2E3F4A5B6C"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_InverseOpacity, () => LiteralsResx.CoordDescription_InverseOpacity);
    /// <summary>
    /// Tagged with the DIN 53147 norm value, the same one DeltaTransparency uses later, so the
    /// value and its difference share a norm.
    /// </summary>
    public static readonly AttributeTypeCore Transparency = new AttributeTypeCore(new Guid("A5B693FE-889F-4BFD-8773-17CAB36438BA"), TechnicalNorm.Din53147Rev1993, () => LiteralsResx.Coord_Transparency, () => LiteralsResx.CoordDescription_Transparency);
    /// <summary>
    /// Metamerism group. Each index 1 to 3 has a per-value entry followed by an Average entry with
    /// its own id, so averaged values are stored apart from single readings.
    /// </summary>
    public static readonly AttributeTypeCore MetamerismIndexResult = new AttributeTypeCore(new Guid("9B58ED07-8C3F-43BB-A564-4FE07A54FEFA"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.MetamerismIndex, null);
    /// <summary>
    /// Members carry the same DIN 6172 norm as MetamerismIndexResult. Unlike most heads, that head
    /// has a label, MetamerismIndex, but a null description.
    /// </summary>
    public static readonly AttributeTypeCore MetamerismIndex1 = new AttributeTypeCore(new Guid("3F4125E1-92BA-4686-BC80-D714D60AF856"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.Delta_IndexOfMetamerism1, () => LiteralsResx.DeltaDescription_IndexOfMetamerism1);
    public static readonly AttributeTypeCore AverageMetamerismIndex1 = new AttributeTypeCore(new Guid("D50C0A20-9851-4ADD-A256-19024E23C473"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.AverageDelta_IndexOfMetamerism1, () => LiteralsResx.AverageDeltaDescription_IndexOfMetamerism1);
    public static readonly AttributeTypeCore MetamerismIndex2 = new AttributeTypeCore(new Guid("B2C1872C-2AB8-4077-85D7-C2158253EB0C"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.Delta_IndexOfMetamerism2, () => LiteralsResx.DeltaDescription_IndexOfMetamerism2);
    public static readonly AttributeTypeCore AverageMetamerismIndex2 = new AttributeTypeCore(new Guid("EF8CA5BA-B08D-48B0-8965-C1477593CAAA"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.AverageDelta_IndexOfMetamerism2, () => LiteralsResx.AverageDeltaDescription_IndexOfMetamerism2);
    public static readonly AttributeTypeCore MetamerismIndex3 = new AttributeTypeCore(new Guid("0FD69C29-E435-4CDF-B4AE-288B0292274B"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.Delta_IndexOfMetamerism3, () => LiteralsResx.DeltaDescription_IndexOfMetamerism3);
    public static readonly AttributeTypeCore AverageMetamerismIndex3 = new AttributeTypeCore(new Guid("6B8366FA-5908-40A6-9EC8-1C6D4A2C43D3"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.AverageDelta_IndexOfMetamerism3, () => LiteralsResx.AverageDeltaDescription_IndexOfMetamerism3);
    /// <summary>
    /// Tagged with the same ISO 105-A05 norm value that DeltaEGreyScaleIso105A04 and
    /// StainingScaleRatingIso105A04 carry later, so a filter on that norm returns all three.
    /// </summary>
    public static readonly AttributeTypeCore GreyScaleIso105A05 = new AttributeTypeCore(new Guid("0468EBA0-E7B1-4BAC-B2B9-891CD5B235B6"), TechnicalNorm.Iso105A05Rev19891201, () => LiteralsResx.Delta_GreyScaleISO, () => LiteralsResx.DeltaDescription_GreyScaleISO);
    /// <summary>
    /// The haze value and DeltaCorrelatedHaze carry the same norm. Each has its own Delta_ and
    /// DeltaDescription_ resource pair, even though only the second is a difference.
    /// </summary>
    public static readonly AttributeTypeCore CorrelatedHazeAstmD1003Rev11E1 = new AttributeTypeCore(new Guid("E642A39E-4902-40F1-81F5-79B9F1778BC9"), TechnicalNorm.AstmD1003Rev11Eps1, () => LiteralsResx.Delta_CorrelatedHaze, () => LiteralsResx.DeltaDescription_CorrelatedHaze);
    public static readonly AttributeTypeCore DeltaCorrelatedHazeAstmD1003Rev11E1 = new AttributeTypeCore(new Guid("CD1DEEB8-4197-4DEA-A4DC-4DA80BC8C829"), TechnicalNorm.AstmD1003Rev11Eps1, () => LiteralsResx.Delta_DeltaCorrelatedHaze, () => LiteralsResx.DeltaDescription_DeltaCorrelatedHaze);
    /// <summary>
    /// The assessment entries L through C each have a Delta_ and DeltaDescription_ pair and
    /// TechnicalNorm.Unknown. The h assessment is not one entry like these; it splits into a base
    /// and short and long variants below.
    /// </summary>
    public static readonly AttributeTypeCore LAssessment = new AttributeTypeCore(new Guid("C43FA4AA-3F7B-42F0-AFCF-C62C79E962FB"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_LAssessment, () => LiteralsResx.DeltaDescription_LAssessment);
    public static readonly AttributeTypeCore AAssessment = new AttributeTypeCore(new Guid("37B36052-0EEE-4814-A7DE-A60AB0CC0825"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_AAssessment, () => LiteralsResx.DeltaDescription_AAssessment);
    public static readonly AttributeTypeCore BAssessment = new AttributeTypeCore(new Guid("F593E39B-B52C-49A6-97C1-F6145AFB6F23"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_BAssessment, () => LiteralsResx.DeltaDescription_BAssessment);
    public static readonly AttributeTypeCore CAssessment = new AttributeTypeCore(new Guid("8092ED15-9A50-44DC-93C1-E15E49B9F0C8"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CAssessment, () => LiteralsResx.DeltaDescription_CAssessment);
    /// <summary>
    /// HAssessmentBase has no text of its own. The short and long variants below carry the labels.
    /// </summary>
    public static readonly AttributeTypeCore HAssessmentBase = new AttributeTypeCore(new Guid("FAF00501-8B1F-453A-96E8-CE822BF14F20"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// The short variant's resources end in hAssessmentShort. The long variant's resources,
    /// Delta_hAssessment and DeltaDescription_hAssessment, carry no Long suffix, so field name and
    /// resource name differ there.
    /// </summary>
    public static readonly AttributeTypeCore HAssessmentShort = new AttributeTypeCore(new Guid("AB13C63B-F411-412B-A31F-49C462594A19"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_hAssessmentShort, () => LiteralsResx.DeltaDescription_hAssessmentShort);
    public static readonly AttributeTypeCore HAssessmentLong = new AttributeTypeCore(new Guid("1EF4477D-5D23-43CE-AE66-47ECCD64AF91"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_hAssessment, () => LiteralsResx.DeltaDescription_hAssessment);
    /// <summary>
    /// Tagged with the DIN 6172 norm, like the metamerism entries, and uses AspecularAngle for both
    /// texts.
    /// </summary>
    public static readonly AttributeTypeCore ParameterAspecularAngle = new AttributeTypeCore(new Guid("16D42EC0-EE45-46A7-96E2-53EF912C2769"), TechnicalNorm.Din6172Rev2014, () => LiteralsResx.AspecularAngle, () => LiteralsResx.AspecularAngle);
    /// <summary>
    /// From here on, most measures come in a single-value and an Average pair. Each needs its own
    /// id, because aggregated values must not be confused with single readings when looked up by
    /// id.
    /// </summary>
    public static readonly AttributeTypeCore DeltaDin6175Part1 = new AttributeTypeCore(new Guid("51972A83-9367-40F8-8726-523D1CE80994"), TechnicalNorm.Din6175Part1Rev1986, () => LiteralsResx.Limits_dE_Limit_DIN6175_1, () => LiteralsResx.Limits_dE_Limit_DIN6175_1);
    /// <summary>
    /// The single value feeds one Limits_ resource to both factories, while the average has a
    /// separate _Description resource. Only the average therefore shows a distinct description.
    /// </summary>
    public static readonly AttributeTypeCore AverageDeltaDin6175Part1 = new AttributeTypeCore(new Guid("43C9E94D-2649-447D-B021-327AD84D77C5"), TechnicalNorm.Din6175Part1Rev1986, () => LiteralsResx.Average_Limits_dE_Limit_DIN6175_1, () => LiteralsResx.Average_Limits_dE_Limit_DIN6175_1_Description);
    /// <summary>
    /// Part 2 has its own norm value, separate from Part 1. Keep the part number in the field name
    /// and the TechnicalNorm argument in step when adding members.
    /// </summary>
    public static readonly AttributeTypeCore DeltaDin6175Part2 = new AttributeTypeCore(new Guid("9AE86D9E-2ED6-4BF0-BB8A-B7C3A4859B48"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.Delta_DIN6175_2, () => LiteralsResx.DeltaDescription_DIN6175_2);
    public static readonly AttributeTypeCore AverageDeltaDin6175Part2 = new AttributeTypeCore(new Guid("6B9DF4DA-B7F2-4A16-89E5-5AD54A5E4237"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.Average_Delta_DIN6175_2, () => LiteralsResx.Average_Delta_DIN6175_2_Description);
    /// <summary>
    /// A third Part 2 variant with no average counterpart. Its id is separate from DeltaDistinct
    /// Part 2's plain difference, so paint-out results do not mix with it.
    /// </summary>
    public static readonly AttributeTypeCore DeltaDin6175Part2Paintout = new AttributeTypeCore(new Guid("8F761B91-7E90-4FF0-A5FE-51870C6A20F1"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.Delta_DIN6175_2_paintout, () => LiteralsResx.DeltaDescription_DIN6175_2_paintout);
    /// <summary>
    /// These six entries come in mean, max and single-value forms for two uses, paint batches and
    /// car parts. All share one norm, and each has its own id and resources.
    /// </summary>
    public static readonly AttributeTypeCore DeltaMeanAudi2000PaintBatches = new AttributeTypeCore(new Guid("291EBC1E-9801-460C-84A3-598BEF17F858"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.DeltaAudi2000MeanPaintBatches, () => LiteralsResx.DeltaDescription_DeltaAudi2000MeanPaintBatches);
    /// <summary>
    /// Max counterpart of the mean paint-batch entry above it. Its resources mirror the mean ones
    /// with Max in place of Mean, and its description has a separate resource.
    /// </summary>
    public static readonly AttributeTypeCore DeltaMaxAudi2000PaintBatches = new AttributeTypeCore(new Guid("61C9F6B5-417C-427C-8794-A7F09AC318C9"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.DeltaAudi2000MaxPaintBatches, () => LiteralsResx.DeltaDescription_DeltaAudi2000MaxPaintBatches);
    /// <summary>
    /// Plain member of the paint-batch trio, neither mean nor max. It completes the three ids this
    /// use gets.
    /// </summary>
    public static readonly AttributeTypeCore DeltaAudi2000PaintBatches = new AttributeTypeCore(new Guid("0C7F707C-264B-49A7-85AA-D50150BD2B19"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.DeltaAudi2000PaintBatches, () => LiteralsResx.DeltaDescription_DeltaAudi2000PaintBatches);
    /// <summary>
    /// The car-part trio starts here, in the same mean, max, plain order as the paint-batch trio,
    /// and under the same DIN 6175 Part 2 norm.
    /// </summary>
    public static readonly AttributeTypeCore DeltaMeanAudi2000CarParts = new AttributeTypeCore(new Guid("16671EDF-903F-449A-AC5A-6E08B3F4B082"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.DeltaAudi2000MeanCarParts, () => LiteralsResx.DeltaDescription_DeltaAudi2000MeanCarParts);
    public static readonly AttributeTypeCore DeltaMaxAudi2000CarParts = new AttributeTypeCore(new Guid("2D2A0C77-5EC1-4E50-996C-747021A6B36C"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.DeltaAudi2000MaxCarParts, () => LiteralsResx.DeltaDescription_DeltaAudi2000MaxCarParts);
    public static readonly AttributeTypeCore DeltaAudi2000CarParts = new AttributeTypeCore(new Guid("A445DE03-F130-443C-8ADD-1A83C4F45F91"), TechnicalNorm.Din6175Part2Rev2001, () => LiteralsResx.DeltaAudi2000CarParts, () => LiteralsResx.DeltaDescription_DeltaAudi2000CarParts);
    /// <summary>
    /// Flop and MFX index entries carry no norm and have separate label and description resources.
    /// The resources write MFX in capitals while the field writes Mfx.
    /// </summary>
    public static readonly AttributeTypeCore FlopIndex = new AttributeTypeCore(new Guid("E1C3E622-161F-4FC6-AE46-9BBF718E534A"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_FlopIndex, () => LiteralsResx.CoordDescription_FlopIndex);
    public static readonly AttributeTypeCore MfxIndex = new AttributeTypeCore(new Guid("D48993DA-A2DD-40F9-9A43-731153AA3781"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_MFXIndex, () => LiteralsResx.CoordDescription_MFXIndex);
    /// <summary>
    /// Has a label but a null description factory, so code reading descriptions must handle null
    /// for this entry.
    /// </summary>
    public static readonly AttributeTypeCore AngleSequence = new AttributeTypeCore(new Guid("835D00B5-781B-4386-83D0-D459FB91B34F"), TechnicalNorm.Unknown, () => LiteralsResx.AngleSequence, null);
    /// <summary>
    /// The field is named ColorPreview but reads the ShadePreview resource for both texts, so
    /// search resources by ShadePreview, not by the field name.
    /// </summary>
    public static readonly AttributeTypeCore ColorPreview = new AttributeTypeCore(new Guid("159EC759-775B-4A21-858C-C5BC3A9C84E1"), TechnicalNorm.Unknown, () => LiteralsResx.ShadePreview, () => LiteralsResx.ShadePreview);
    /// <summary>
    /// Solvotia and Alpha scales each have a grouping entry plus a display-string entry. The display
    /// string is what carries the label.
    /// </summary>
    public static readonly AttributeTypeCore SolvotiaColorScaleResult = new AttributeTypeCore(new Guid("29C9DCD2-E182-4FA5-ADE4-6911A221D78B"), TechnicalNorm.AstmD1544, null, null);
    /// <summary>
    /// The display-string member shares the ASTM D1544 norm with its head. Its Coord_ and
    /// CoordDescription_ resources supply the only text this scale shows.
    /// </summary>
    public static readonly AttributeTypeCore SolvotiaColorScaleDisplayString = new AttributeTypeCore(new Guid("6E453F54-38EA-489E-8E6A-6FDB991228DC"), TechnicalNorm.AstmD1544, () => LiteralsResx.Coord_SolvotiaColorScaleASTM_D1544, () => LiteralsResx.CoordDescription_SolvotiaColorScaleASTM_D1544);
    public static readonly AttributeTypeCore AlphaColorScaleResult = new AttributeTypeCore(new Guid("45E64814-044B-4C52-8438-E3C6FD52D3D9"), TechnicalNorm.DinIso6271, null, null);
    /// <summary>
    /// The same head-plus-display-string pattern, under the DIN ISO 6271 norm. Only the display
    /// string has text.
    /// </summary>
    public static readonly AttributeTypeCore AlphaColorScaleDisplayString = new AttributeTypeCore(new Guid("96E0A719-408F-4967-8E26-69CB55BDE126"), TechnicalNorm.DinIso6271, () => LiteralsResx.Coord_AlphaColorScale_DIN_ISO_6271, () => LiteralsResx.CoordDescription_AlphaColorScale_DIN_ISO_6271);
    /// <summary>
    /// Index entries name the norm revision in the member name. Pick the member whose norm matches
    /// the formula used, because revisions of one norm get separate ids.
    /// </summary>
    public static readonly AttributeTypeCore TintIndexAstmE313Rev05 = new AttributeTypeCore(new Guid("0F211673-9629-4A04-9CEA-C3068D50B2B4"), TechnicalNorm.AstmE313Rev05, () => LiteralsResx.Coord_TI_ASTM_E313_05, () => LiteralsResx.CoordDescription_TI_ASTM_E313_05);
    /// <summary>
    /// Sits next to the ASTM E313 tint entry but is tagged with the CIE 15 norm value. The two tint
    /// formulas therefore keep separate ids and norms.
    /// </summary>
    public static readonly AttributeTypeCore TintCie = new AttributeTypeCore(new Guid("5B8E2C41-7D3A-4F6E-9A15-2E4C8B7D0F93"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Coord_TintCie, () => LiteralsResx.CoordDescription_TintCie);
    /// <summary>
    /// The field names an ASTM E313 revision while its resources are named WhitenessIndex_CIE. The
    /// norm comes from the TechnicalNorm argument, not from the resource name.
    /// </summary>
    public static readonly AttributeTypeCore WhitenessAstmE313Rev96 = new AttributeTypeCore(new Guid("AA0927CD-02EF-4031-96E2-1E9FAFBA53E8"), TechnicalNorm.AstmE313Rev96, () => LiteralsResx.Coord_WhitenessIndex_CIE, () => LiteralsResx.CoordDescription_WhitenessIndex_CIE);
    /// <summary>
    /// Feeds one resource, named like the field, to both factories. The whiteness value and its
    /// average instead have separate label and description resources.
    /// </summary>
    public static readonly AttributeTypeCore DeltaWhitenessAstmE313Rev96 = new AttributeTypeCore(new Guid("6623F4E6-2B43-49E5-A794-362EC6EF9897"), TechnicalNorm.AstmE313Rev96, () => LiteralsResx.DeltaWhitenessAstmE313Rev96, () => LiteralsResx.DeltaWhitenessAstmE313Rev96);
    public static readonly AttributeTypeCore AverageWhitenessAstmE313Rev96 = new AttributeTypeCore(new Guid("6E0A9F5C-B93D-4BC9-A5AA-515C96E9F7FE"), TechnicalNorm.AstmE313Rev96, () => LiteralsResx.AverageCoord_WhitenessIndex_CIE, () => LiteralsResx.AverageCoordDescription_WhitenessIndex_CIE);
    public static readonly AttributeTypeCore WhitenessBerger = new AttributeTypeCore(new Guid("91DE8926-2FB4-42C4-9282-E6F398624B0A"), TechnicalNorm.ABerger1959, () => LiteralsResx.Coord_WhitenessBerger, () => LiteralsResx.CoordDescription_WhitenessBerger);
    public static readonly AttributeTypeCore WhitenessHunter = new AttributeTypeCore(new Guid("0B55EC81-E7F1-45FE-87F6-77ED43D30309"), TechnicalNorm.RHunter1960, () => LiteralsResx.Coord_WhitenessHunter, () => LiteralsResx.CoordDescription_WhitenessHunter);
    /// <summary>
    /// A stand-alone entry with its own Ita and ItaDescription pair and no norm.
    /// </summary>
    public static readonly AttributeTypeCore Ita = new AttributeTypeCore(new Guid("A89926BB-FE9F-47AE-B047-43B08ACBC812"), TechnicalNorm.Unknown, () => LiteralsResx.Ita, () => LiteralsResx.ItaDescription);
    /// <summary>
    /// MiResult and Mi share both resources, so they show the same text. Only the id tells them
    /// apart.
    /// </summary>
    public static readonly AttributeTypeCore MiResult = new AttributeTypeCore(new Guid("06E15E41-9DA5-4F9E-A6AC-2E5BF38A157E"), TechnicalNorm.Unknown, () => LiteralsResx.Mi, () => LiteralsResx.MiDescription);
    public static readonly AttributeTypeCore Mi = new AttributeTypeCore(new Guid("558CF4BF-84F4-4D37-8ADF-538AE795A2F2"), TechnicalNorm.Unknown, () => LiteralsResx.Mi, () => LiteralsResx.MiDescription);
    /// <summary>
    /// The field, the resource and the norm value all use the Din55980 name. The norm value carries
    /// no revision, unlike most norm values in this file.
    /// </summary>
    public static readonly AttributeTypeCore Din55980 = new AttributeTypeCore(new Guid("4DF950EE-1F3D-4E11-A62C-176106F15BD8"), TechnicalNorm.Din55980, () => LiteralsResx.Din55980, () => LiteralsResx.Din55980_Description);
    /// <summary>
    /// Yellowness entries are split per norm and revision. Each revision keeps its own id even
    /// where the displayed text is shared.
    /// </summary>
    public static readonly AttributeTypeCore AttrYellownessAstmD1925Rev70 = new AttributeTypeCore(new Guid("00B635C3-9B1D-4843-A2AF-84A5358AC40A"), TechnicalNorm.AstmD1925Rev70, () => LiteralsResx.YellownessIndexAstmD1925Rev70Label, () => LiteralsResx.YellownessIndexAstmD1925Rev70Description);
    /// <summary>
    /// The fields carry an Attr prefix that the resources do not. D1925 resources are named
    /// YellownessIndex…, while the E313 ones are named Yellowness… without Index.
    /// </summary>
    public static readonly AttributeTypeCore AttrYellownessAstmD1925Rev73 = new AttributeTypeCore(new Guid("713CF7A5-AA7A-4CE0-ACAE-3FB001185E7F"), TechnicalNorm.AstmD1925Rev73, () => LiteralsResx.YellownessIndexAstmD1925Rev73Label, () => LiteralsResx.YellownessIndexAstmD1925Rev73Description);
    public static readonly AttributeTypeCore AttrYellownessAstmE313Rev05 = new AttributeTypeCore(new Guid("A475F589-C09A-4813-BFAA-8C14DB4C14B5"), TechnicalNorm.AstmE313Rev05, () => LiteralsResx.YellownessAstmE313Rev05Label, () => LiteralsResx.YellownessAstmE313Rev05Description);
    public static readonly AttributeTypeCore AttrYellownessAstmE313Rev15 = new AttributeTypeCore(new Guid("673AB66D-F934-43C8-8417-E946FDF3DE40"), TechnicalNorm.AstmE313Rev15, () => LiteralsResx.YellownessAstmE313Rev15Label, () => LiteralsResx.YellownessAstmE313Rev15Description);
    /// <summary>
    /// This entry reuses the description resource of AttrYellownessAstmD1925Rev73, so both show the
    /// same description text.
    /// </summary>
    public static readonly AttributeTypeCore AttrYellownessAstmE313Rev73 = new AttributeTypeCore(new Guid("08AB4038-1CCD-48E9-B6DF-F73CE4B617D7"), TechnicalNorm.AstmE313Rev73, () => LiteralsResx.YellownessAstmE313Rev73Label, () => LiteralsResx.YellownessIndexAstmD1925Rev73Description);
    /// <summary>
    /// Uses Coord_ and CoordDescription_ resource naming, unlike the Label and Description pairs of
    /// its neighbours. Its id and norm still follow the per-revision rule of this block.
    /// </summary>
    public static readonly AttributeTypeCore AttrYellownessAstmE313Rev96 = new AttributeTypeCore(new Guid("382BDE1F-D39A-420D-A275-18420A212CD6"), TechnicalNorm.AstmE313Rev96, () => LiteralsResx.Coord_YI_ASTM_E313_96, () => LiteralsResx.CoordDescription_YI_ASTM_E313_96);
    public static readonly AttributeTypeCore AttrYellownessDin6167 = new AttributeTypeCore(new Guid("4B6ECB86-53E5-4A7E-9125-4DFE07C5CEB9"), TechnicalNorm.Din6167Rev1980, () => LiteralsResx.YellownessDin6167Label, () => LiteralsResx.YellownessDin6167Description);
    /// <summary>
    /// Sits in the yellowness block but is a brightness entry under the ISO 2470 norm. Its
    /// description resource puts Description_ first, the reverse of most neighbours.
    /// </summary>
    public static readonly AttributeTypeCore AttrBrightnessIso2470 = new AttributeTypeCore(new Guid("A96F6598-AB65-4741-B9F9-FAB81423CDD4"), TechnicalNorm.Iso2470, () => LiteralsResx.BrightnessIso2470, () => LiteralsResx.Description_BrightnessIso2470);
    /// <summary>
    /// Strength entries follow one fixed layout per method. First comes a null-text Result group,
    /// then color strength, delta color strength and correction factor. After those come the
    /// whitebase strength, whitebase delta and whitebase correction factor. Keep that layout when
    /// adding a method, so each method has the same set of ids.
    /// </summary>
    public static readonly AttributeTypeCore StrengthRelated = new AttributeTypeCore(new Guid("BE816E9C-55E9-490E-B5E5-35CA61D739BB"), TechnicalNorm.Unknown, () => LiteralsResx.StrengthRelated, () => LiteralsResx.StrengthRelated);
    /// <summary>
    /// A general strength entry that, like StrengthRelated, uses one resource for both texts.
    /// Neither belongs to any of the method groups below, which each start with a null-text head.
    /// </summary>
    public static readonly AttributeTypeCore Strength = new AttributeTypeCore(new Guid("1E72C2C3-D399-4E85-BE34-0DA2D60585B9"), TechnicalNorm.Unknown, () => LiteralsResx.Strength, () => LiteralsResx.Strength);
    /// <summary>
    /// ISO 787-26 strength group. Members share this norm.
    /// </summary>
    public static readonly AttributeTypeCore StrengthIso787Dash26Result = new AttributeTypeCore(new Guid("B3A2F16B-412B-4228-A9E4-CA7E4F2C2633"), TechnicalNorm.Iso787Dash26Rev1998, null, null);
    /// <summary>
    /// The resource names use a DIN suffix, for example Delta_ColorStrengthDIN, while the field and
    /// the norm name ISO 787-26. Edits must follow the resource names as they stand.
    /// </summary>
    public static readonly AttributeTypeCore StrengthIso787Dash26ColorStrength = new AttributeTypeCore(new Guid("721BE908-9393-4910-9559-6246B59F567A"), TechnicalNorm.Iso787Dash26Rev1998, () => LiteralsResx.Delta_ColorStrengthDIN, () => LiteralsResx.DeltaDescription_ColorStrengthDIN);
    public static readonly AttributeTypeCore StrengthIso787Dash26DeltaColorStrength = new AttributeTypeCore(new Guid("DF2B38AF-2282-4D28-A4CF-36AA1FF6AE3A"), TechnicalNorm.Iso787Dash26Rev1998, () => LiteralsResx.Delta_DeltaColorStrengthDIN, () => LiteralsResx.DeltaDescription_DeltaColorStrengthDIN);
    /// <summary>
    /// The correction factor closes the color-strength half of the layout. The three whitebase
    /// entries after it repeat strength, delta and correction factor for the whitebase.
    /// </summary>
    public static readonly AttributeTypeCore StrengthIso787Dash26CorrectionFactor = new AttributeTypeCore(new Guid("11141A86-AAF1-428E-AF50-EDB2F889121B"), TechnicalNorm.Iso787Dash26Rev1998, () => LiteralsResx.Delta_CorrectionFactorColorStrengthDIN, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthDIN);
    public static readonly AttributeTypeCore StrengthIso787Dash26WhitebaseStrength = new AttributeTypeCore(new Guid("9EFDEBE7-6508-4A31-BAB9-67D50F55ECDD"), TechnicalNorm.Iso787Dash26Rev1998, () => LiteralsResx.Delta_StrengthBaseDIN, () => LiteralsResx.DeltaDescription_StrengthBaseDIN);
    public static readonly AttributeTypeCore StrengthIso787Dash26DeltaWhitebaseStrength = new AttributeTypeCore(new Guid("DB03BA47-E11E-4316-B8CF-784027B09033"), TechnicalNorm.Iso787Dash26Rev1998, () => LiteralsResx.Delta_DeltaStrengthBaseDIN, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseDIN);
    /// <summary>
    /// Last of the six labelled ISO 787-26 members. With the head, the group has seven ids.
    /// </summary>
    public static readonly AttributeTypeCore StrengthIso787Dash26WhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("044B62EF-6417-4093-9473-88E2803CDD74"), TechnicalNorm.Iso787Dash26Rev1998, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseDIN, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseDIN);
    /// <summary>
    /// DIN 55986 strength group. Members share this norm.
    /// </summary>
    public static readonly AttributeTypeCore StrengthDin55986Result = new AttributeTypeCore(new Guid("85EDC2CE-E3F1-42E4-8EED-ABC23BB9EDC7"), TechnicalNorm.Din55986, null, null);
    /// <summary>
    /// The DIN 55986 members use resources ending in Gall, so here too the resource names do not
    /// follow the field names.
    /// </summary>
    public static readonly AttributeTypeCore StrengthDin55986ColorStrength = new AttributeTypeCore(new Guid("359C527D-1DE2-4106-BF8D-A6568D1BA593"), TechnicalNorm.Din55986, () => LiteralsResx.Delta_ColorStrengthGall, () => LiteralsResx.DeltaDescription_ColorStrengthGall);
    public static readonly AttributeTypeCore StrengthDin55986DeltaColorStrength = new AttributeTypeCore(new Guid("782F857C-F40B-49EF-BD7E-481CB1AC96C8"), TechnicalNorm.Din55986, () => LiteralsResx.Delta_DeltaColorStrengthGall, () => LiteralsResx.DeltaDescription_DeltaColorStrengthGall);
    public static readonly AttributeTypeCore StrengthDin55986CorrectionFactor = new AttributeTypeCore(new Guid("13ED922E-F876-40C4-86A8-98EAA8B56C29"), TechnicalNorm.Din55986, () => LiteralsResx.Delta_CorrectionFactorColorStrengthGall, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthGall);
    public static readonly AttributeTypeCore StrengthDin55986WhitebaseStrength = new AttributeTypeCore(new Guid("04E253EE-833D-467A-936F-80D98391EFFB"), TechnicalNorm.Din55986, () => LiteralsResx.Delta_StrengthBaseGall, () => LiteralsResx.DeltaDescription_StrengthBaseGall);
    public static readonly AttributeTypeCore StrengthDin55986DeltaWhitebaseStrength = new AttributeTypeCore(new Guid("203ADF8B-9C3E-441C-8B71-EF0AB50EB8F8"), TechnicalNorm.Din55986, () => LiteralsResx.Delta_DeltaStrengthBaseGall, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseGall);
    /// <summary>
    /// Seventh id of the DIN 55986 group, matching the ISO 787-26 group entry for entry.
    /// </summary>
    public static readonly AttributeTypeCore StrengthDin55986WhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("57C532E8-58D4-4177-8E1B-EAB901110A0F"), TechnicalNorm.Din55986, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseGall, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseGall);
    /// <summary>
    /// Vendor-named strength group. It has no norm, so TechnicalNorm.Unknown applies to every
    /// member.
    /// </summary>
    public static readonly AttributeTypeCore StrengthRalletecResult = new AttributeTypeCore(new Guid("19F9071F-FA58-4452-8B94-0A429865A54D"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// This group keeps the seven-entry layout, and its resource names end in an upper-case form of
    /// the group name. The whole group carries TechnicalNorm.Unknown.
    /// </summary>
    public static readonly AttributeTypeCore StrengthRalletecColorStrength = new AttributeTypeCore(new Guid("BF72BBC0-B90C-4358-B080-775AC22A5BBC"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthRALLETEC, () => LiteralsResx.DeltaDescription_ColorStrengthRALLETEC);
    public static readonly AttributeTypeCore StrengthRalletecDeltaColorStrength = new AttributeTypeCore(new Guid("A3E66C4D-0FDA-4E71-B8BA-A3022145F431"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthRALLETEC, () => LiteralsResx.DeltaDescription_DeltaColorStrengthRALLETEC);
    public static readonly AttributeTypeCore StrengthRalletecCorrectionFactor = new AttributeTypeCore(new Guid("0FA5D3B1-3D78-4779-B2AE-4A152B0FD4AD"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthRALLETEC, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthRALLETEC);
    /// <summary>
    /// The field names here read WhitebaseColorStrength and WhitebaseDeltaColorStrength, while
    /// other groups read WhitebaseStrength and DeltaWhitebaseStrength. The positions in the layout
    /// are the same; only the names differ.
    /// </summary>
    public static readonly AttributeTypeCore StrengthRalletecWhitebaseColorStrength = new AttributeTypeCore(new Guid("525E4A2E-ACF9-4AD9-819C-8EF11B4BE4A6"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseRALLETEC, () => LiteralsResx.DeltaDescription_StrengthBaseRALLETEC);
    public static readonly AttributeTypeCore StrengthRalletecWhitebaseDeltaColorStrength = new AttributeTypeCore(new Guid("A1AB6079-E2CC-48D1-BA93-FCED3DBC97CD"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseRALLETEC, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseRALLETEC);
    public static readonly AttributeTypeCore StrengthRalletecWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("D197089E-B1E5-4906-BA42-D835FB12268E"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseRALLETEC, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseRALLETEC);
    /// <summary>
    /// Lambda-max method. It adds a wavelength entry after the correction factor, placed ahead of
    /// the whitebase entries.
    /// </summary>
    public static readonly AttributeTypeCore StrengthLambdaMaxResult = new AttributeTypeCore(new Guid("47583C37-DBC0-41E3-9825-47EC774933AF"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// Members of the lambda-max group carry TechnicalNorm.Unknown, like their head. Each has a
    /// Delta_ and DeltaDescription_ resource pair ending in LambdaMax.
    /// </summary>
    public static readonly AttributeTypeCore StrengthLambdaMaxColorStrength = new AttributeTypeCore(new Guid("5431F2BD-84A8-41FB-BB7B-A5E011ADC6D2"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthLambdaMax, () => LiteralsResx.DeltaDescription_ColorStrengthLambdaMax);
    public static readonly AttributeTypeCore StrengthLambdaMaxDeltaColorStrength = new AttributeTypeCore(new Guid("29394E38-078C-4356-9A6B-F6AC97687B5D"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthLambdaMax, () => LiteralsResx.DeltaDescription_DeltaColorStrengthLambdaMax);
    public static readonly AttributeTypeCore StrengthLambdaMaxCorrectionFactor = new AttributeTypeCore(new Guid("8BD90991-F60A-43FD-A2DB-5DE397122F43"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthLambdaMax, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthLambdaMax);
    /// <summary>
    /// Uses the WavelengthMaxAbsorption resources. Unlike its siblings, their names do not contain
    /// LambdaMax.
    /// </summary>
    public static readonly AttributeTypeCore StrengthLambdaMaxWavelength = new AttributeTypeCore(new Guid("F0CB5170-ADC9-493E-BA65-ACFFB0102B56"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_WavelengthMaxAbsorption, () => LiteralsResx.DeltaDescription_WavelengthMaxAbsorption);
    public static readonly AttributeTypeCore StrengthLambdaMaxWhitebaseStrength = new AttributeTypeCore(new Guid("0A800DAF-F6CE-4830-9923-1B6FEEC4DC2D"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseLambdaMax, () => LiteralsResx.DeltaDescription_StrengthBaseLambdaMax);
    public static readonly AttributeTypeCore StrengthLambdaMaxDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("710D8C2C-2413-40D4-89F5-C9AD3AD362B6"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseLambdaMax, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseLambdaMax);
    public static readonly AttributeTypeCore StrengthLambdaMaxWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("0C16E599-6D5F-4237-A5E1-1CC678C2BFFC"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseLambdaMax, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseLambdaMax);
    /// <summary>
    /// The user-defined wavelength entry sits ahead of its Result group, unlike the lambda-max set.
    /// Order here does not affect lookup, because lookup goes by id.
    /// </summary>
    public static readonly AttributeTypeCore StrengthLambdaUserWavelength = new AttributeTypeCore(new Guid("C6D08F2C-9722-4DE0-9DC2-1F3A4D08F439"), TechnicalNorm.Unknown, () => LiteralsResx.DeltaWavelengthUserDefined, () => LiteralsResx.DeltaDescriptionWavelengthUserDefined);
    public static readonly AttributeTypeCore StrengthLambdaUserResult = new AttributeTypeCore(new Guid("79ABDBB5-3278-4181-9E4C-14CD1FC1BA99"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// Like the lambda-max method, this one has eight ids in total: the head, six layout members
    /// and one wavelength entry.
    /// </summary>
    public static readonly AttributeTypeCore StrengthLambdaUserColorStrength = new AttributeTypeCore(new Guid("256BE504-3BED-48C9-BA29-F0030B860ADF"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthLambdaUser, () => LiteralsResx.DeltaDescription_ColorStrengthLambdaUser);
    public static readonly AttributeTypeCore StrengthLambdaUserDeltaColorStrength = new AttributeTypeCore(new Guid("5FBBC2A3-E2D6-49B2-83C0-17ED91F5D2CE"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthLambdaUser, () => LiteralsResx.DeltaDescription_DeltaColorStrengthLambdaUser);
    public static readonly AttributeTypeCore StrengthLambdaUserCorrectionFactor = new AttributeTypeCore(new Guid("DEC56C0D-155E-4907-9E1D-F5D9C509EBCA"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthLambdaUser, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthLambdaUser);
    public static readonly AttributeTypeCore StrengthLambdaUserWhitebaseStrength = new AttributeTypeCore(new Guid("7C96CD43-B954-452E-B644-FB64851ECD81"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseLambdaUser, () => LiteralsResx.DeltaDescription_StrengthBaseLambdaUser);
    public static readonly AttributeTypeCore StrengthLambdaUserDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("297822F1-3326-427C-828B-441DCC51443F"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseLambdaUser, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseLambdaUser);
    public static readonly AttributeTypeCore StrengthLambdaUserWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("AB54175B-F306-47E5-8F2E-03F2B9B2E404"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseLambdaUser, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseLambdaUser);
    /// <summary>
    /// Strength methods based on the X, Y and Z tristimulus values, plus sum and weighted-sum
    /// methods, all follow the same seven-entry layout.
    /// </summary>
    public static readonly AttributeTypeCore StrengthXResult = new AttributeTypeCore(new Guid("3A96806D-4B06-477F-8731-19AA8673CAB8"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// The X, Y and Z groups differ only in the letter in field and resource names. Copying a group
    /// to make a new one needs fresh Guids for all seven entries, because a reused Guid would give
    /// two fields the same id.
    /// </summary>
    public static readonly AttributeTypeCore StrengthXColorStrength = new AttributeTypeCore(new Guid("A836EF54-2BB6-4DC7-9F51-932DF03FB0D0"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthX, () => LiteralsResx.DeltaDescription_ColorStrengthX);
    public static readonly AttributeTypeCore StrengthXDeltaColorStrength = new AttributeTypeCore(new Guid("595DC8CB-E7A0-44A8-AFF3-9281A4AFC729"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthX, () => LiteralsResx.DeltaDescription_DeltaColorStrengthX);
    public static readonly AttributeTypeCore StrengthXCorrectionFactor = new AttributeTypeCore(new Guid("22F7C7E8-075F-4F1F-9A63-56E83B0A225B"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthX, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthX);
    public static readonly AttributeTypeCore StrengthXWhitebaseStrength = new AttributeTypeCore(new Guid("987B70C3-3BEF-432D-B1A5-C309323CE206"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseX, () => LiteralsResx.DeltaDescription_StrengthBaseX);
    public static readonly AttributeTypeCore StrengthXDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("B0E40770-CC0D-4AEB-AD01-C8915DD5D546"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseX, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseX);
    public static readonly AttributeTypeCore StrengthXWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("A3495D0C-38D7-46AA-BB20-56E85FEA03E8"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseX, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseX);
    /// <summary>
    /// Head of the Y group. Like every method head in this block, it has both factories null and
    /// TechnicalNorm.Unknown.
    /// </summary>
    public static readonly AttributeTypeCore StrengthYResult = new AttributeTypeCore(new Guid("A467B04F-1842-49B0-961D-45B3CAFEB2DD"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore StrengthYColorStrength = new AttributeTypeCore(new Guid("6C608A02-11B1-4865-8779-7214BF10B1A8"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthY, () => LiteralsResx.DeltaDescription_ColorStrengthY);
    public static readonly AttributeTypeCore StrengthYDeltaColorStrength = new AttributeTypeCore(new Guid("3C57913E-3D73-4CAF-83EE-FB06EA54F5E9"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthY, () => LiteralsResx.DeltaDescription_DeltaColorStrengthY);
    public static readonly AttributeTypeCore StrengthYCorrectionFactor = new AttributeTypeCore(new Guid("FFCAD7BF-2743-4855-A950-A3D2D2AEF714"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthY, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthY);
    public static readonly AttributeTypeCore StrengthYWhitebaseStrength = new AttributeTypeCore(new Guid("D1E3C6C1-FEE5-495A-8109-4168FD748A86"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseY, () => LiteralsResx.DeltaDescription_StrengthBaseY);
    public static readonly AttributeTypeCore StrengthYDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("6D7E7B86-F1C9-4677-A793-CC6F2D22ED88"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseY, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseY);
    public static readonly AttributeTypeCore StrengthYWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("5616E89E-058D-4ABB-A513-36C518F8E4C2"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseY, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseY);
    public static readonly AttributeTypeCore StrengthZResult = new AttributeTypeCore(new Guid("C72AE1A6-7660-451D-9493-2686CD4CCC8A"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore StrengthZColorStrength = new AttributeTypeCore(new Guid("27F94857-FCCF-4A5F-AACC-FC81DC2C8EFA"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthZ, () => LiteralsResx.DeltaDescription_ColorStrengthZ);
    public static readonly AttributeTypeCore StrengthZDeltaColorStrength = new AttributeTypeCore(new Guid("716AF79B-7C40-4DFD-8403-02B4EC934EFC"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthZ, () => LiteralsResx.DeltaDescription_DeltaColorStrengthZ);
    public static readonly AttributeTypeCore StrengthZCorrectionFactor = new AttributeTypeCore(new Guid("6D8E3B3C-7416-42CA-BDB7-A58952A7B053"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthZ, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthZ);
    public static readonly AttributeTypeCore StrengthZWhitebaseStrength = new AttributeTypeCore(new Guid("FF7C5681-90A2-4E83-97D0-7B279ACC9ABB"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseZ, () => LiteralsResx.DeltaDescription_StrengthBaseZ);
    public static readonly AttributeTypeCore StrengthZDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("5E29E8EA-BA99-427B-9632-D707BEDCD3D1"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseZ, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseZ);
    public static readonly AttributeTypeCore StrengthZWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("F07255FD-CEA5-466E-B822-C86E5EDF0FF6"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseZ, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseZ);
    /// <summary>
    /// Resources of the sum group end in SUM and those of the weighted-sum group in WSUM, while the
    /// field names write Sum and Wsum.
    /// </summary>
    public static readonly AttributeTypeCore StrengthSumResult = new AttributeTypeCore(new Guid("AAE659F8-7C6A-4A50-A61E-E54603FCF80E"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore StrengthSumColorStrength = new AttributeTypeCore(new Guid("49842663-1A20-4688-B28D-64D159EE33C8"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthSUM, () => LiteralsResx.DeltaDescription_ColorStrengthSUM);
    public static readonly AttributeTypeCore StrengthSumDeltaColorStrength = new AttributeTypeCore(new Guid("A0B7C10B-C457-4D13-94AF-7EFF6167248A"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthSUM, () => LiteralsResx.DeltaDescription_DeltaColorStrengthSUM);
    public static readonly AttributeTypeCore StrengthSumCorrectionFactor = new AttributeTypeCore(new Guid("2533D131-A91F-475A-A9D5-E6C0D0167752"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthSUM, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthSUM);
    public static readonly AttributeTypeCore StrengthSumWhitebaseStrength = new AttributeTypeCore(new Guid("BBF2AB7D-D758-4426-881A-079D2803694C"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseSUM, () => LiteralsResx.DeltaDescription_StrengthBaseSUM);
    public static readonly AttributeTypeCore StrengthSumDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("FCA6A465-A3D5-44EB-B1D5-20F01FF011A7"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseSUM, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseSUM);
    public static readonly AttributeTypeCore StrengthSumWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("3DA10EE1-0BB8-43E9-8F13-66F2E6B00849"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseSUM, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseSUM);
    public static readonly AttributeTypeCore StrengthWsumResult = new AttributeTypeCore(new Guid("182D4001-3AE6-4F16-BDD2-7735C71117E4"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore StrengthWsumColorStrength = new AttributeTypeCore(new Guid("2BA613F4-F25F-475B-9678-151B8A8872B4"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorStrengthWSUM, () => LiteralsResx.DeltaDescription_ColorStrengthWSUM);
    public static readonly AttributeTypeCore StrengthWsumDeltaColorStrength = new AttributeTypeCore(new Guid("DF038902-3ABE-4C01-BB93-E9AF954F0CB8"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaColorStrengthWSUM, () => LiteralsResx.DeltaDescription_DeltaColorStrengthWSUM);
    public static readonly AttributeTypeCore StrengthWsumCorrectionFactor = new AttributeTypeCore(new Guid("EC916D85-954B-4748-9679-357DC6F73D6E"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorColorStrengthWSUM, () => LiteralsResx.DeltaDescription_CorrectionFactorColorStrengthWSUM);
    public static readonly AttributeTypeCore StrengthWsumWhitebaseStrength = new AttributeTypeCore(new Guid("7964651D-7C59-41B1-8E68-D398DC52D421"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_StrengthBaseWSUM, () => LiteralsResx.DeltaDescription_StrengthBaseWSUM);
    public static readonly AttributeTypeCore StrengthWsumDeltaWhitebaseStrength = new AttributeTypeCore(new Guid("B8D1A57B-224D-4A50-877C-B452633B4D9A"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaStrengthBaseWSUM, () => LiteralsResx.DeltaDescription_DeltaStrengthBaseWSUM);
    /// <summary>
    /// Last member of the weighted-sum group, which ends the run of seven-entry strength groups.
    /// </summary>
    public static readonly AttributeTypeCore StrengthWsumWhitebaseCorrectionFactor = new AttributeTypeCore(new Guid("07804E62-4E9F-4089-8A7E-B8694BCBE5AD"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_CorrectionFactorStrengthBaseWSUM, () => LiteralsResx.DeltaDescription_CorrectionFactorStrengthBaseWSUM);
    /// <summary>
    /// This norm's group has only the three color-strength entries and no whitebase entries.
    /// </summary>
    public static readonly AttributeTypeCore StrengthDin55603Year2003Dash01Result = new AttributeTypeCore(new Guid("AB81E0AE-DAB2-4059-B4D6-9A4BBF40D0F2"), TechnicalNorm.Din55603Year2003Dash01, null, null);
    public static readonly AttributeTypeCore StrengthDin55603Year2003Dash01ColorStrength = new AttributeTypeCore(new Guid("483CF3B6-6273-44C3-A1CA-C3923EE037AB"), TechnicalNorm.Din55603Year2003Dash01, () => LiteralsResx.ColorStrengthDin55603Year2003Dash01, () => LiteralsResx.ColorStrengthDin55603Year2003Dash01Description);
    public static readonly AttributeTypeCore StrengthDin55603Year2003Dash01DeltaColorStrength = new AttributeTypeCore(new Guid("B92E166C-415E-42C2-9419-4D9C8D5404E3"), TechnicalNorm.Din55603Year2003Dash01, () => LiteralsResx.DeltaColorStrengthDin55603Year2003Dash01, () => LiteralsResx.DeltaColorStrengthDin55603Year2003Dash01Description);
    public static readonly AttributeTypeCore StrengthDin55603Year2003Dash01CorrectionFactor = new AttributeTypeCore(new Guid("B856D9EF-AAC0-45C3-A08B-95C974B2E7B1"), TechnicalNorm.Din55603Year2003Dash01, () => LiteralsResx.CorrectionFactorColorStrengtDin55603Year2003Dash01, () => LiteralsResx.CorrectionFactorColorStrengtDin55603Year2003Dash01Description);
    /// <summary>
    /// Jetness entries. Only the MY variant is tied to a norm.
    /// </summary>
    public static readonly AttributeTypeCore JetnessDm = new AttributeTypeCore(new Guid("42FD09A1-3DDD-4E6B-B2AB-54637C002CEC"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_JETNESS_DM, () => LiteralsResx.CoordDescription_JETNESS_DM);
    public static readonly AttributeTypeCore JetnessMc = new AttributeTypeCore(new Guid("E45E81FB-1188-45BA-A3A0-DDC501D743FE"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_JETNESS_MC, () => LiteralsResx.CoordDescription_JETNESS_MC);
    public static readonly AttributeTypeCore JetnessMy = new AttributeTypeCore(new Guid("5C22BE07-B7FC-46ED-8BEE-CE5873DCB223"), TechnicalNorm.Din55979Rev1989, () => LiteralsResx.Coord_JETNESS_MY, () => LiteralsResx.CoordDescription_JETNESS_MY);
    /// <summary>
    /// A verbal assessment linked to the DM jetness entry only by name. It uses
    /// Coord_UNDERTONE_ASSESSMENT for both texts and, like DM, carries no norm.
    /// </summary>
    public static readonly AttributeTypeCore JetnessVerbalDmUndertoneAssessment = new AttributeTypeCore(new Guid("D4046E2D-720A-4B20-A134-D688CACDF413"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_UNDERTONE_ASSESSMENT, () => LiteralsResx.Coord_UNDERTONE_ASSESSMENT);
    /// <summary>
    /// Shares its Delta_ColorInconstancyIndex resources with ColorInconstancyIlluminant below,
    /// which appends the illuminant word. ColorInconstancyResult at the top of the catalogue uses a
    /// third resource, ColorInconstancy.
    /// </summary>
    public static readonly AttributeTypeCore ColorInconstancyValue = new AttributeTypeCore(new Guid("5E336836-9CC7-474C-8FCD-70AF569FFAA9"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorInconstancyIndex, () => LiteralsResx.DeltaDescription_ColorInconstancyIndex);
    /// <summary>
    /// The label and description are built by joining two resources with a space. Both parts are
    /// looked up again on every call, so each part follows the current resource lookup. A change to
    /// either resource changes this text.
    /// </summary>
    public static readonly AttributeTypeCore ColorInconstancyIlluminant = new AttributeTypeCore(new Guid("537FC73A-7872-4C60-A393-D959B904E950"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_ColorInconstancyIndex + " " + LiteralsResx.ILLUMINANT, () => LiteralsResx.DeltaDescription_ColorInconstancyIndex + " " + LiteralsResx.ILLUMINANT);
    /// <summary>
    /// DeltaE is the general color difference. The per-sequence, per-measurement and per-sample
    /// aggregates below each get their own id.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE = new AttributeTypeCore(new Guid("8C8F21E5-DAD2-4223-ABE7-61E1BFBCCA26"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dE, () => LiteralsResx.DeltaDescription_dE);
    /// <summary>
    /// The measurement and sequence aggregates carry TechnicalNorm.Unknown, although DeltaE is
    /// tagged with the D2244 norm. Each feeds one resource to both factories.
    /// </summary>
    public static readonly AttributeTypeCore SumDeltaE = new AttributeTypeCore(new Guid("5E3B870E-1CBC-4DFB-8B19-7ACD3C5174A9"), TechnicalNorm.Unknown, () => LiteralsResx.SumDeltaEOfMeasurement, () => LiteralsResx.SumDeltaEOfMeasurement);
    public static readonly AttributeTypeCore MaxMeasurementDeltaE = new AttributeTypeCore(new Guid("C080CAB0-93E8-4006-B743-964509BACCF3"), TechnicalNorm.Unknown, () => LiteralsResx.MaxDeltaEOfMeasurement, () => LiteralsResx.MaxDeltaEOfMeasurement);
    /// <summary>
    /// The maximum over a sequence and the maximum over a measurement are separate ids, so choose
    /// the one that matches the scope the aggregate was taken over.
    /// </summary>
    public static readonly AttributeTypeCore MaxSequenceDeltaE = new AttributeTypeCore(new Guid("DB531C2C-81D4-4F40-BEA5-0389B70DDE5F"), TechnicalNorm.Unknown, () => LiteralsResx.MaxDeltaEOfSequence, () => LiteralsResx.MaxDeltaEOfSequence);
    public static readonly AttributeTypeCore AverageMeasurementDeltaE = new AttributeTypeCore(new Guid("26F4C4B3-B4D8-48F8-A23A-A4DFE57F0879"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaEOfMeasurement, () => LiteralsResx.AverageDeltaEOfMeasurement);
    public static readonly AttributeTypeCore AverageSequenceDeltaE = new AttributeTypeCore(new Guid("F9032A88-C4B1-4167-A6BF-E7A9D7CA38FD"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaEOfSequence, () => LiteralsResx.AverageDeltaEOfSequence);
    /// <summary>
    /// AverageSampleDeltaE reuses the sequence-average description, so its tooltip text matches
    /// AverageSequenceDeltaE.
    /// </summary>
    public static readonly AttributeTypeCore AverageSampleDeltaE = new AttributeTypeCore(new Guid("8895ACF5-10FB-4B76-812F-CD0DD4C1EE36"), TechnicalNorm.Unknown, () => LiteralsResx.AverageSampleDeltaE, () => LiteralsResx.AverageDeltaEOfSequence);
    /// <summary>
    /// The per-ink aggregates for cyan, magenta, yellow and black come in Average and Sum sets. One
    /// id is kept per ink and per aggregate.
    /// </summary>
    public static readonly AttributeTypeCore AverageDeltaECyan = new AttributeTypeCore(new Guid("42D4EC98-C9CD-4AAA-AAD2-17F40331DAF3"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaECyan, () => LiteralsResx.AverageDeltaECyan);
    /// <summary>
    /// The four ink averages follow the order cyan, magenta, yellow, black, and the sum set below
    /// repeats that order.
    /// </summary>
    public static readonly AttributeTypeCore AverageDeltaEMagenta = new AttributeTypeCore(new Guid("C33A6BDF-C810-47FA-92EF-CD9E38B03187"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaEMagenta, () => LiteralsResx.AverageDeltaEMagenta);
    public static readonly AttributeTypeCore AverageDeltaEYellow = new AttributeTypeCore(new Guid("3E44F364-899E-49D0-AC73-9CFDC5FE0C45"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaEYellow, () => LiteralsResx.AverageDeltaEYellow);
    public static readonly AttributeTypeCore AverageDeltaEBlack = new AttributeTypeCore(new Guid("030792AD-E870-486E-A9F8-C7953E418014"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaEBlack, () => LiteralsResx.AverageDeltaEBlack);
    public static readonly AttributeTypeCore SumDeltaECyan = new AttributeTypeCore(new Guid("8DADCCC4-D400-4E14-B9C4-7FA8BC1F9686"), TechnicalNorm.Unknown, () => LiteralsResx.SumDeltaECyan, () => LiteralsResx.SumDeltaECyan);
    public static readonly AttributeTypeCore SumDeltaEMagenta = new AttributeTypeCore(new Guid("843F81C1-1915-42E9-9A75-4840EB329788"), TechnicalNorm.Unknown, () => LiteralsResx.SumDeltaEMagenta, () => LiteralsResx.SumDeltaEMagenta);
    public static readonly AttributeTypeCore SumDeltaEYellow = new AttributeTypeCore(new Guid("05A5818D-F2CA-4A3A-952D-261CD9177FD8"), TechnicalNorm.Unknown, () => LiteralsResx.SumDeltaEYellow, () => LiteralsResx.SumDeltaEYellow);
    /// <summary>
    /// Last of the eight per-ink entries. Each uses its own resource for both label and
    /// description.
    /// </summary>
    public static readonly AttributeTypeCore SumDeltaEBlack = new AttributeTypeCore(new Guid("498B747C-0C06-401B-BD88-56FEB3BA5E14"), TechnicalNorm.Unknown, () => LiteralsResx.SumDeltaEBlack, () => LiteralsResx.SumDeltaEBlack);
    /// <summary>
    /// Each component difference is followed by its average, both under the D2244 norm. The
    /// averages use resources prefixed Avg_ rather than Average_.
    /// </summary>
    public static readonly AttributeTypeCore DeltaL = new AttributeTypeCore(new Guid("B2544F8B-AF67-45E3-9F59-40897B21E86B"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dL, () => LiteralsResx.DeltaDescription_dL);
    public static readonly AttributeTypeCore AverageDeltaL = new AttributeTypeCore(new Guid("249B0582-98AC-45CA-BC81-6EBF8844E723"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_dL, () => LiteralsResx.Avg_DeltaDescription_dL);
    public static readonly AttributeTypeCore DeltaA = new AttributeTypeCore(new Guid("2EB9B4B1-179B-4837-867D-D3FE4C3E561F"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_da, () => LiteralsResx.DeltaDescription_da);
    public static readonly AttributeTypeCore AverageDeltaA = new AttributeTypeCore(new Guid("DD222650-5E56-4E61-B46F-7586D35268BA"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_da, () => LiteralsResx.Avg_DeltaDescription_da);
    public static readonly AttributeTypeCore DeltaB = new AttributeTypeCore(new Guid("0BF2C762-5396-416C-A7AF-0C6C763CD538"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_db, () => LiteralsResx.DeltaDescription_db);
    public static readonly AttributeTypeCore AverageDeltaB = new AttributeTypeCore(new Guid("51BAD334-5CF6-452D-A257-0C62D609AF1D"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_db, () => LiteralsResx.Avg_DeltaDescription_db);
    public static readonly AttributeTypeCore DeltaC = new AttributeTypeCore(new Guid("C9011681-94A5-46D4-8665-13B22CB38FA9"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dC, () => LiteralsResx.DeltaDescription_dC);
    public static readonly AttributeTypeCore AverageDeltaC = new AttributeTypeCore(new Guid("706730FF-7C1E-4D1F-90A8-4CB75C121E93"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_dC, () => LiteralsResx.Avg_DeltaDescription_dC);
    /// <summary>
    /// This ΔH has an id separate from the hue entry H and from DeltaE94DeltaH and DeltaE99DeltaH,
    /// so each formula's hue difference is stored under its own id.
    /// </summary>
    public static readonly AttributeTypeCore DeltaH = new AttributeTypeCore(new Guid("F83058A9-4779-4EC4-A87B-23B8AE0704B6"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dH, () => LiteralsResx.DeltaDescription_dH);
    public static readonly AttributeTypeCore AverageDeltaH = new AttributeTypeCore(new Guid("BD1873DC-0067-45DB-827A-6E34FB13849F"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_dH, () => LiteralsResx.Avg_DeltaDescription_dH);
    /// <summary>
    /// Placed among the Lab differences but carries no norm, and its label and description are the
    /// same resource.
    /// </summary>
    public static readonly AttributeTypeCore DeltaGloss = new AttributeTypeCore(new Guid("BA48037C-7BA3-4107-A42B-EAECE1209974"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaGloss, () => LiteralsResx.Delta_DeltaGloss);
    /// <summary>
    /// Per-ink hue-difference averages have no description, so their description factory is null.
    /// </summary>
    public static readonly AttributeTypeCore AverageDeltaHCyan = new AttributeTypeCore(new Guid("3DEE9A5C-3A21-43D8-A406-832C3E41771A"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaHCyan, null);
    public static readonly AttributeTypeCore AverageDeltaHMagenta = new AttributeTypeCore(new Guid("2E74D904-A32D-4FB8-85D1-53675D6ECE74"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaHMagenta, null);
    public static readonly AttributeTypeCore AverageDeltaHYellow = new AttributeTypeCore(new Guid("86025113-69A7-4A9F-B998-B8C2E9F2EDE4"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaHYellow, null);
    /// <summary>
    /// The per-ink ΔH entries exist only as averages. This file declares no single or summed
    /// per-ink ΔH.
    /// </summary>
    public static readonly AttributeTypeCore AverageDeltaHBlack = new AttributeTypeCore(new Guid("ECC21CD1-4260-4141-82FF-97CC75432367"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaHBlack, null);
    /// <summary>
    /// Grouping entry for the delta XYZ and delta chromaticity entries below.
    /// </summary>
    public static readonly AttributeTypeCore DeltaXyzResult = new AttributeTypeCore(new Guid("A3AB039D-1FB7-4AAA-B8C3-86D9D52BC09B"), TechnicalNorm.AstmD2244Rev11, null, null);
    /// <summary>
    /// As with the Lab differences, each XYZ difference is followed by its average, which uses Avg_
    /// resources.
    /// </summary>
    public static readonly AttributeTypeCore DeltaX = new AttributeTypeCore(new Guid("38E04AB5-FE9A-4118-886A-97EE6EFC2C43"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dX, () => LiteralsResx.DeltaDescription_dX);
    public static readonly AttributeTypeCore AverageDeltaX = new AttributeTypeCore(new Guid("0AC255AD-F849-4851-B85B-3317D0DC0CA5"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_dX, () => LiteralsResx.Avg_DeltaDescription_dX);
    public static readonly AttributeTypeCore DeltaY = new AttributeTypeCore(new Guid("7B371EEF-E47C-4B8A-86CB-5AD87818ECC4"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dY, () => LiteralsResx.DeltaDescription_dY);
    public static readonly AttributeTypeCore AverageDeltaY = new AttributeTypeCore(new Guid("4A253E3F-369A-4B63-A781-911853DA804C"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_dY, () => LiteralsResx.Avg_DeltaDescription_dY);
    public static readonly AttributeTypeCore DeltaZ = new AttributeTypeCore(new Guid("942E7A21-7381-49F0-9DEE-E7386AB5F10A"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dZ, () => LiteralsResx.DeltaDescription_dZ);
    public static readonly AttributeTypeCore AverageDeltaZ = new AttributeTypeCore(new Guid("7439B547-915A-4B6A-95AF-48B34A970ACB"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_dZ, () => LiteralsResx.Avg_DeltaDescription_dZ);
    /// <summary>
    /// The chromaticity differences have no averages, unlike DeltaX, DeltaY and DeltaZ above.
    /// </summary>
    public static readonly AttributeTypeCore DeltaLowercaseX = new AttributeTypeCore(new Guid("7F5982FC-4690-4B79-98D5-D94F17EB64F5"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaXLowercaseLabel, () => LiteralsResx.DeltaXLowercaseDescription);
    public static readonly AttributeTypeCore DeltaLowercaseY = new AttributeTypeCore(new Guid("4085EADE-7F83-4BFD-808A-C93E3DBD7EBA"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaYLowercaseLabel, () => LiteralsResx.DeltaYLowercaseDescription);
    /// <summary>
    /// CmcResult and AdjustedCmcResult have the same label but different ids. Adjusted values are
    /// stored separately from the plain CMC values.
    /// </summary>
    public static readonly AttributeTypeCore CmcResult = new AttributeTypeCore(new Guid("3AC56C2D-3874-4FCC-B6D3-B194544316AC"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.CMC, null);
    /// <summary>
    /// ΔE CMC and its average each feed one resource to both factories. The component differences
    /// below have separate Delta_ and DeltaDescription_ pairs.
    /// </summary>
    public static readonly AttributeTypeCore DeltaECmc = new AttributeTypeCore(new Guid("A74E8AC0-3F20-4E94-B464-C4E255D55219"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaECmc, () => LiteralsResx.DeltaECmc);
    public static readonly AttributeTypeCore AverageDeltaECmc = new AttributeTypeCore(new Guid("1CDD99F6-4AD0-4BAF-AAC2-D11BE9B78F00"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.AverageDeltaECmc, () => LiteralsResx.AverageDeltaECmc);
    public static readonly AttributeTypeCore DeltaLCmc = new AttributeTypeCore(new Guid("01487EFD-703E-49CD-B773-6062774E7038"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_DeltaLCmc, () => LiteralsResx.DeltaDescription_DeltaLCmc);
    public static readonly AttributeTypeCore DeltaCCmc = new AttributeTypeCore(new Guid("AD6649BE-29C7-4D8F-9B88-789648ECB53E"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_DeltaCCmc, () => LiteralsResx.DeltaDescription_DeltaCCmc);
    public static readonly AttributeTypeCore DeltaHCmc = new AttributeTypeCore(new Guid("03DC9642-E790-475E-B3F2-4C0DD85C0E5D"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_DeltaHCmc, () => LiteralsResx.DeltaDescription_DeltaHCmc);
    public static readonly AttributeTypeCore AdjustedCmcResult = new AttributeTypeCore(new Guid("C7DD323A-6619-4800-B490-7CE17DDADEB0"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.CMC, null);
    /// <summary>
    /// Only the adjusted total exists, with no adjusted ΔL, ΔC or ΔH CMC entries. Its description
    /// is DeltaDescription_CMC, a resource that no plain CMC entry uses.
    /// </summary>
    public static readonly AttributeTypeCore AdjustedDeltaECmc = new AttributeTypeCore(new Guid("E3D161AE-04A2-441E-8F49-CB39C9D2894E"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_AdjustedDeltaECmc, () => LiteralsResx.DeltaDescription_CMC);
    /// <summary>
    /// This Result entry uses the description resource as its label, and it has no description.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE2000Result = new AttributeTypeCore(new Guid("F05F1D08-717C-451F-9E4D-4A4622E10295"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.DeltaDescription_E00, null);
    /// <summary>
    /// Its description resource is the one the head uses as its label, so the head's label and this
    /// member's description read alike.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE2000DeltaE = new AttributeTypeCore(new Guid("4480E64A-0C78-4BF7-898B-28DA68A15618"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Delta_E00, () => LiteralsResx.DeltaDescription_E00);
    public static readonly AttributeTypeCore AverageDeltaE2000DeltaE = new AttributeTypeCore(new Guid("B0230D4C-DEC9-4C28-8CA4-968F57E58720"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.AverageDeltaE00, () => LiteralsResx.AverageDeltaE00);
    /// <summary>
    /// The primed differences come in two triples. These three carry the CIE 15 norm and
    /// Delta_DeltaLprime-style resources; the set below carries TechnicalNorm.Unknown and resources
    /// ending in E00.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE2000DeltaLPrime = new AttributeTypeCore(new Guid("9CCF1A82-76F0-4C5B-AF00-3BE930BE27A8"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Delta_DeltaLprime, () => LiteralsResx.DeltaDescription_DeltaLprime);
    public static readonly AttributeTypeCore DeltaE2000DeltaCPrime = new AttributeTypeCore(new Guid("0FA88FFB-0DB2-472C-86F4-AF9D6DA6529A"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Delta_DeltaCprime, () => LiteralsResx.DeltaDescription_DeltaCprime);
    public static readonly AttributeTypeCore DeltaE2000DeltaHPrime = new AttributeTypeCore(new Guid("246FF42E-1453-4F0E-842F-E0476E247058"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Delta_DeltaHprime, () => LiteralsResx.DeltaDescription_DeltaHprime);
    /// <summary>
    /// Second triple of primed differences. Its ids are separate from those above, so the two
    /// triples never share stored values.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE2000DeltaLPrime00 = new AttributeTypeCore(new Guid("15924371-7684-44C4-8178-4A4DA7C056AE"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaLprimeE00, () => LiteralsResx.DeltaDescription_DeltaLprimeE00);
    public static readonly AttributeTypeCore DeltaE2000DeltaCPrime00 = new AttributeTypeCore(new Guid("FCD4444A-45EA-4707-ADFA-5CB2A94C4697"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaCprimeE00, () => LiteralsResx.DeltaDescription_DeltaCprimeE00);
    public static readonly AttributeTypeCore DeltaE2000DeltaHPrime00 = new AttributeTypeCore(new Guid("E691762D-5ECF-4687-A5A7-9A7A99F56C8E"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaHprimeE00, () => LiteralsResx.DeltaDescription_DeltaHprimeE00);
    /// <summary>
    /// The adjusted ΔE2000 result and its ΔE entry use the same label and description resources.
    /// They differ only by id.
    /// </summary>
    public static readonly AttributeTypeCore AdjustedDeltaE2000Result = new AttributeTypeCore(new Guid("27654D77-1783-4A12-9FA9-37EFB8F4F4E5"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Delta_AdjustedE00, () => LiteralsResx.DeltaDescription_AdjustedE00);
    public static readonly AttributeTypeCore AdjustedDeltaE2000DeltaE = new AttributeTypeCore(new Guid("F78FE205-2475-4F20-AEDC-B58F51587A96"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.Delta_AdjustedE00, () => LiteralsResx.DeltaDescription_AdjustedE00);
    /// <summary>
    /// ΔE2000 variants for process colors, spot colors and substrates. These keep separate ids so
    /// each can carry its own tolerance.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE2000DeltaEForPrintingProcessColors = new AttributeTypeCore(new Guid("40502F78-E816-4A00-AB6F-744CF1555F7A"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.DeltaE00ForProcessColors, () => LiteralsResx.DeltaE00ForProcessColors);
    /// <summary>
    /// The spot-color variant, which like the process-color one uses a single resource for both
    /// texts.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE2000DeltaEForPrintingSpotColors = new AttributeTypeCore(new Guid("DB68D95D-89D9-4E0E-AA16-0FC3A42B7DDD"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.DeltaE00ForSpotColors, () => LiteralsResx.DeltaE00ForSpotColors);
    public static readonly AttributeTypeCore DeltaE2000DeltaEForPrintingSubstrates = new AttributeTypeCore(new Guid("1E24EA4F-D924-4C1E-BCD0-092175BEDF1E"), TechnicalNorm.Cie15Rev2004, () => LiteralsResx.DeltaE00ForSubstrates, () => LiteralsResx.DeltaE00ForSubstrates);
    /// <summary>
    /// ΔE94 and ΔE99 groups each list a total, an average and the component differences under one
    /// norm.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE94Result = new AttributeTypeCore(new Guid("6D086834-F264-48EA-A28C-24879046BC2D"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaE94Label, null);
    /// <summary>
    /// The E94 head has a label, DeltaE94Label, but no description, while the E99 head has neither.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE94DeltaE = new AttributeTypeCore(new Guid("AA1D1AC4-AFF1-4E6A-A8C5-647AEC66F618"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_E94, () => LiteralsResx.DeltaDescription_E94);
    public static readonly AttributeTypeCore AverageDeltaE94DeltaE = new AttributeTypeCore(new Guid("BC27B19C-AC4E-4090-A949-C2A9E4178EB2"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Avg_Delta_E94, () => LiteralsResx.Avg_DeltaDescription_E94);
    /// <summary>
    /// The E94 components are L, C and H. The E99 set below adds a and b, giving five components.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE94DeltaL = new AttributeTypeCore(new Guid("9856109F-582C-4D91-A469-1AA289404F4A"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaL94Label, () => LiteralsResx.DeltaL94Description);
    public static readonly AttributeTypeCore DeltaE94DeltaC = new AttributeTypeCore(new Guid("6A4BB7C0-DE99-4B6C-A261-C172C4722786"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaC94Label, () => LiteralsResx.DeltaC94Description);
    public static readonly AttributeTypeCore DeltaE94DeltaH = new AttributeTypeCore(new Guid("1215EE64-E4A6-4370-BDDA-DE2BA2BDC66B"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaH94Label, () => LiteralsResx.DeltaH94Description);
    public static readonly AttributeTypeCore DeltaE99Result = new AttributeTypeCore(new Guid("FE4D51B0-01F2-4821-860B-FEB65C9FDBA3"), TechnicalNorm.AstmD2244Rev11, null, null);
    /// <summary>
    /// The ΔE99 total uses a Label and Description resource pair, as do its average and each
    /// component.
    /// </summary>
    public static readonly AttributeTypeCore DeltaE99DeltaE = new AttributeTypeCore(new Guid("6B9A7EA9-9563-4199-A89F-D7BA24D9B905"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaE99Label, () => LiteralsResx.DeltaE99Description);
    public static readonly AttributeTypeCore AverageDeltaE99DeltaE = new AttributeTypeCore(new Guid("3E381621-3778-4958-A390-750B28F9EF44"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.AverageDeltaE99Label, () => LiteralsResx.AverageDeltaE99Description);
    public static readonly AttributeTypeCore DeltaE99DeltaL = new AttributeTypeCore(new Guid("8B18A1E0-9F12-4B6E-BB84-A92BB868EF23"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaL99Label, () => LiteralsResx.DeltaL99Description);
    public static readonly AttributeTypeCore DeltaE99DeltaA = new AttributeTypeCore(new Guid("E3C49DED-BFB4-485F-B2AB-324EFF48CFAA"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaA99Label, () => LiteralsResx.DeltaA99Description);
    public static readonly AttributeTypeCore DeltaE99DeltaB = new AttributeTypeCore(new Guid("9F0D89C5-0F83-4725-BBD3-50C5B10CF94A"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaB99Label, () => LiteralsResx.DeltaB99Description);
    public static readonly AttributeTypeCore DeltaE99DeltaC = new AttributeTypeCore(new Guid("85AE3010-A772-40EC-81FB-440D95C8947A"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaC99Label, () => LiteralsResx.DeltaC99Description);
    public static readonly AttributeTypeCore DeltaE99DeltaH = new AttributeTypeCore(new Guid("E66E6EC7-6AC6-4B7A-8438-62FC9531C650"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.DeltaH99Label, () => LiteralsResx.DeltaH99Description);
    /// <summary>
    /// In the Hunter difference group, the average entry reuses the single-value resources, so both
    /// show the same text.
    /// </summary>
    public static readonly AttributeTypeCore DeltaEHunterResult = new AttributeTypeCore(new Guid("61183EB7-C5B8-4EAD-A4CD-0E581307BCFA"), TechnicalNorm.AstmD2244Rev11, null, null);
    public static readonly AttributeTypeCore DeltaEHunterDeltaE = new AttributeTypeCore(new Guid("E6AD738F-B885-4689-B076-AC13846850C1"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dE_Hunter, () => LiteralsResx.DeltaDescription_dE_Hunter);
    public static readonly AttributeTypeCore AverageDeltaEHunterDeltaE = new AttributeTypeCore(new Guid("0B29D3FB-13FF-4BF1-A8CA-3A9F96188BA3"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dE_Hunter, () => LiteralsResx.DeltaDescription_dE_Hunter);
    /// <summary>
    /// L, a and b components only; this group has no C or H difference.
    /// </summary>
    public static readonly AttributeTypeCore DeltaEHunterDeltaL = new AttributeTypeCore(new Guid("D1FA488B-681D-47E6-BD1A-28A7A6A230F8"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_dL_Hunter, () => LiteralsResx.DeltaDescription_dL_Hunter);
    public static readonly AttributeTypeCore DeltaEHunterDeltaA = new AttributeTypeCore(new Guid("915E3165-79CB-4A94-A407-23E830C7A07D"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_da_Hunter, () => LiteralsResx.DeltaDescription_da_Hunter);
    public static readonly AttributeTypeCore DeltaEHunterDeltaB = new AttributeTypeCore(new Guid("C67015C5-16AE-4216-8F92-941150C5400C"), TechnicalNorm.AstmD2244Rev11, () => LiteralsResx.Delta_db_Hunter, () => LiteralsResx.DeltaDescription_db_Hunter);
    /// <summary>
    /// The FMC2 average also reuses the single-value resources.
    /// </summary>
    public static readonly AttributeTypeCore DeltaEFmc2 = new AttributeTypeCore(new Guid("0D4B8361-D394-4FC5-8417-41CAEA96DDE3"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_FMC2, () => LiteralsResx.DeltaDescription_FMC2);
    public static readonly AttributeTypeCore AverageDeltaEFmc2 = new AttributeTypeCore(new Guid("A0EFB391-5A06-4DCD-9AE2-FB63060DCC4C"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_FMC2, () => LiteralsResx.DeltaDescription_FMC2);
    /// <summary>
    /// The difference entries for contrast, opacity and transparency each use one resource, written
    /// in capitals, for both texts.
    /// </summary>
    public static readonly AttributeTypeCore DeltaContrast = new AttributeTypeCore(new Guid("D05AA14F-4C47-4510-8109-BD26C249B49D"), TechnicalNorm.Unknown, () => LiteralsResx.DELTA_CONTRAST, () => LiteralsResx.DELTA_CONTRAST);
    public static readonly AttributeTypeCore DeltaOpacity = new AttributeTypeCore(new Guid("58CC7B3E-0EFE-47CF-AE04-E9A61908AAA7"), TechnicalNorm.Unknown, () => LiteralsResx.DELTA_OPACITY, () => LiteralsResx.DELTA_OPACITY);
    /// <summary>
    /// Of those three differences, only this one carries a norm, DIN 53147, matching Transparency.
    /// </summary>
    public static readonly AttributeTypeCore DeltaTransparency = new AttributeTypeCore(new Guid("647E9D48-DA32-4412-8D9F-726555B780C8"), TechnicalNorm.Din53147Rev1993, () => LiteralsResx.DELTA_TRANSPARENCY_DIN53147, () => LiteralsResx.DELTA_TRANSPARENCY_DIN53147);
    /// <summary>
    /// Weighted and unweighted ΔL and ΔCh entries share one print-production norm. Average and Max
    /// aggregates follow as separate ids.
    /// </summary>
    public static readonly AttributeTypeCore WeightedDeltaL = new AttributeTypeCore(new Guid("5ED6A328-E1D6-43D9-B062-8767042A3F8D"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.WeightedDeltaL, () => LiteralsResx.WeightedDeltaL);
    /// <summary>
    /// Every entry in this print block uses one resource for both texts.
    /// </summary>
    public static readonly AttributeTypeCore WeightedDeltaCh = new AttributeTypeCore(new Guid("E63B855F-3292-4316-94E3-22FC9B6F5302"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.WeightedDeltaCh, () => LiteralsResx.WeightedDeltaCh);
    /// <summary>
    /// The unweighted ΔCh has an average but no max, while both weighted measures have both.
    /// </summary>
    public static readonly AttributeTypeCore DeltaCh = new AttributeTypeCore(new Guid("69C4E047-BFEE-490A-A926-E6D74E7CF100"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.DeltaCh, () => LiteralsResx.DeltaCh);
    public static readonly AttributeTypeCore AverageDeltaCh = new AttributeTypeCore(new Guid("0440D34B-7982-49DA-97A6-70B61B15B715"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.AverageDeltaCh, () => LiteralsResx.AverageDeltaCh);
    public static readonly AttributeTypeCore AverageWeightedDeltaL = new AttributeTypeCore(new Guid("46D35C7D-80E2-48B9-8605-FBC5C5ACE0EB"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.AverageWeightedDeltaL, () => LiteralsResx.AverageWeightedDeltaL);
    public static readonly AttributeTypeCore AverageWeightedDeltaCh = new AttributeTypeCore(new Guid("28E75A7B-9811-491D-BFDB-CB7B8CE39DC6"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.AverageWeightedDeltaCh, () => LiteralsResx.AverageWeightedDeltaCh);
    public static readonly AttributeTypeCore MaxWeightedDeltaL = new AttributeTypeCore(new Guid("F5E14F04-F17E-4B3E-9A67-EA00CF4412E1"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.MaxWeightedDeltaL, () => LiteralsResx.MaxWeightedDeltaL);
    /// <summary>
    /// Last of the print block: two weighted measures, each with single, average and max ids, plus
    /// the unweighted ΔCh and its average, eight ids in all.
    /// </summary>
    public static readonly AttributeTypeCore MaxWeightedDeltaCh = new AttributeTypeCore(new Guid("AA545ADC-8EEF-4A26-82AD-BF994F1C60D1"), TechnicalNorm.G7IdeallianceGuidToPrintProductionV20_1, () => LiteralsResx.MaxWeightedDeltaCh, () => LiteralsResx.MaxWeightedDeltaCh);
    /// <summary>
    /// This member name refers to part A04, but its norm value is the A05 one, the same as
    /// StainingScaleRatingIso105A04 below. The label and tooltip resources follow the member name.
    /// </summary>
    public static readonly AttributeTypeCore DeltaEGreyScaleIso105A04 = new AttributeTypeCore(new Guid("7A4F1D64-B1E9-4805-AC7A-490B1C2C441A"), TechnicalNorm.Iso105A05Rev19891201, () => LiteralsResx.DeltaEGreyScaleIso105A04Label, () => LiteralsResx.DeltaEGreyScaleIso105A04Tooltip);
    public static readonly AttributeTypeCore StainingScaleRatingIso105A04 = new AttributeTypeCore(new Guid("1649AD63-0E91-4290-BF22-8ADD1898BB18"), TechnicalNorm.Iso105A05Rev19891201, () => LiteralsResx.Delta_StainingScaleRatingIso105A04, () => LiteralsResx.DeltaDescription_StainingScaleRatingIso105A04);
    /// <summary>
    /// Count and percentage entries have labels only, so their descriptions are null.
    /// </summary>
    public static readonly AttributeTypeCore NumberOfPassedMeasurements = new AttributeTypeCore(new Guid("543BD129-D4E2-438E-955F-6F58F7F791A9"), TechnicalNorm.Unknown, () => LiteralsResx.NumberOfPassedMeasurements, null);
    /// <summary>
    /// Pass and fail counts have separate ids for measurements and for sequences. Percentages exist
    /// only for passed items, not for failed ones.
    /// </summary>
    public static readonly AttributeTypeCore NumberOfFailedMeasurements = new AttributeTypeCore(new Guid("AFFBCED7-E6DC-4668-9C8D-4A16B286893B"), TechnicalNorm.Unknown, () => LiteralsResx.NumberOfFailedMeasurements, null);
    public static readonly AttributeTypeCore PercentOfPassedMeasurements = new AttributeTypeCore(new Guid("4B0FB9FF-F69C-4008-BF3A-F03F263DD2AD"), TechnicalNorm.Unknown, () => LiteralsResx.PercentageOfPassedMeasurements, null);
    public static readonly AttributeTypeCore NumberOfPassedSequences = new AttributeTypeCore(new Guid("D488651A-83B6-4810-87CD-5362812510F1"), TechnicalNorm.Unknown, () => LiteralsResx.NumberOfPassedSequences, null);
    public static readonly AttributeTypeCore NumberOfFailedSequences = new AttributeTypeCore(new Guid("BA639D5C-4770-41A4-96DE-6087A37ACA6C"), TechnicalNorm.Unknown, () => LiteralsResx.NumberOfFailedSequences, null);
    public static readonly AttributeTypeCore PercentOfPassedSequences = new AttributeTypeCore(new Guid("C2F1FC3C-E7C3-4C0D-B50F-F20A78CC836E"), TechnicalNorm.Unknown, () => LiteralsResx.PercentageOfPassedSequneces, null);
    /// <summary>
    /// Spectrum entries carry the reflectance-curve norm. The adjusted variant uses the SMARTMATCH
    /// resource for both texts.
    /// </summary>
    public static readonly AttributeTypeCore SpectrumOverwhite = new AttributeTypeCore(new Guid("501305E2-2C59-4AB5-8BB5-EC33AFD09C35"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.SPECTRUM_OVER_WHITE, null);
    public static readonly AttributeTypeCore AdjustedSpectrumOverwhite = new AttributeTypeCore(new Guid("A2719F61-E24C-436E-8D72-ECA8F072FFA2"), TechnicalNorm.AstmE308Rev08, () => LiteralsResx.SMARTMATCH, () => LiteralsResx.SMARTMATCH);
    /// <summary>
    /// Tone value increase group. Target entries reuse the description of the measured value.
    /// </summary>
    public static readonly AttributeTypeCore ToneValueIncreaseResult = new AttributeTypeCore(new Guid("E6417E6E-2195-47BF-B6B2-05F6A85A6719"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.Delta_TVI, null);
    /// <summary>
    /// The difference and its average each feed one resource to both factories, while
    /// ToneValueIncrease has a separate description.
    /// </summary>
    public static readonly AttributeTypeCore DeltaToneValueIncrease = new AttributeTypeCore(new Guid("CA15CDD6-0321-4BAD-9991-1088BA50C425"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.DeltaTviLabel, () => LiteralsResx.DeltaTviLabel);
    public static readonly AttributeTypeCore AverageDeltaToneValueIncrease = new AttributeTypeCore(new Guid("B422E908-D375-4A3B-830C-0B889BDAC474"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.AverageDeltaTviLabel, () => LiteralsResx.AverageDeltaTviLabel);
    /// <summary>
    /// Its label resource Delta_TVI is also the label of ToneValueIncreaseResult, so head and
    /// member show the same label and differ only by id.
    /// </summary>
    public static readonly AttributeTypeCore ToneValueIncrease = new AttributeTypeCore(new Guid("A03D7B20-402E-4938-B4DD-7667B286CA88"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.Delta_TVI, () => LiteralsResx.DeltaDescription_Tvi);
    public static readonly AttributeTypeCore AverageToneValueIncrease = new AttributeTypeCore(new Guid("58EA34B0-8899-49AF-8AC3-C3DA5D0758BA"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.Average_TVI, () => LiteralsResx.Average_TVI);
    /// <summary>
    /// Lowercase id strings parse to the same Guid as uppercase ones. The casing of the literal
    /// does not change identity.
    /// </summary>
    public static readonly AttributeTypeCore TargetToneValueIncrease = new AttributeTypeCore(new Guid("0606d11c-4ef7-49f7-a666-dc01fc84434d"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.Target_Delta_TVI, () => LiteralsResx.DeltaDescription_Tvi);
    /// <summary>
    /// Job setup downtime, the target downtime and right-first-time are tagged with the print norm
    /// even though they are job data. They have no descriptions.
    /// </summary>
    public static readonly AttributeTypeCore JobSetupDowntime = new AttributeTypeCore(new Guid("0CBD5D54-FAE6-43F3-9137-CE9D684E1E5D"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.SetupDowntime, null);
    public static readonly AttributeTypeCore TargetSetupDowntime = new AttributeTypeCore(new Guid("8181AFF3-C228-47F6-A510-6740BE7ABD9F"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.TargetDowntime, null);
    public static readonly AttributeTypeCore RightFirstTime = new AttributeTypeCore(new Guid("8330E55F-A548-4A73-AE56-DB7229F30645"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.RightFirstTime, null);
    /// <summary>
    /// Spot color tone value entries come in value, average, increase and delta forms, each also
    /// averaged, and all share the ISO 20654 norm.
    /// </summary>
    public static readonly AttributeTypeCore SpotColorToneValue = new AttributeTypeCore(new Guid("3222F133-B200-433E-86DF-C92EBA04F704"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.Coord_SpotColorToneValue, () => LiteralsResx.CoordDescription_SpotColorToneValue);
    /// <summary>
    /// Most averages here use AverageCoord_ or Average_ resources with their own descriptions.
    /// AverageDeltaSpotColorToneValue is the exception and uses one resource for both texts.
    /// </summary>
    public static readonly AttributeTypeCore AverageSpotColorToneValue = new AttributeTypeCore(new Guid("3051CA4A-C45B-4472-BFDF-F31FFF6FC8B5"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.AverageCoord_SpotColorToneValue, () => LiteralsResx.AverageCoordDescription_SpotColorToneValue);
    public static readonly AttributeTypeCore SpotColorToneValueIncrease = new AttributeTypeCore(new Guid("4DC68411-6521-47EF-A820-56E5FC678769"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.Delta_SpotColorToneValueIncrease, () => LiteralsResx.DeltaDescription_SpotColorToneValueIncrease);
    public static readonly AttributeTypeCore AverageSpotColorToneValueIncrease = new AttributeTypeCore(new Guid("426D77A2-0455-4B06-94FA-DF3795FBC984"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.Average_Delta_SpotColorToneValueIncrease, () => LiteralsResx.Average_Delta_SpotColorToneValueIncrease_Description);
    /// <summary>
    /// The label and the description come from resources named in different patterns:
    /// DeltaSpotColorToneValueLabel and DeltaDescription_DeltaSpotColorToneValue.
    /// </summary>
    public static readonly AttributeTypeCore DeltaSpotColorToneValue = new AttributeTypeCore(new Guid("3720F3F6-FA38-4C58-B969-0F99FB393015"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.DeltaSpotColorToneValueLabel, () => LiteralsResx.DeltaDescription_DeltaSpotColorToneValue);
    public static readonly AttributeTypeCore AverageDeltaSpotColorToneValue = new AttributeTypeCore(new Guid("16EAA2BC-7AF8-41AC-991C-09A2D2724D79"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.AverageDeltaSpotColorToneValue, () => LiteralsResx.AverageDeltaSpotColorToneValue);
    /// <summary>
    /// Unlike tone value increase, the spot tone value has no separate null-text head. Its members
    /// start directly with the measured value.
    /// </summary>
    public static readonly AttributeTypeCore TargetSpotColorToneValue = new AttributeTypeCore(new Guid("c8ea5e04-1a12-4fda-bb4e-22d05c80f261"), TechnicalNorm.Iso20654Rev2017E, () => LiteralsResx.TargetSpotColorToneValue, () => LiteralsResx.CoordDescription_SpotColorToneValue);
    /// <summary>
    /// Returns to the ISO 12647-2 norm after the ISO 20654 spot entries. The spread entries follow
    /// the same order of single value, then average.
    /// </summary>
    public static readonly AttributeTypeCore MidToneSpread = new AttributeTypeCore(new Guid("E7894B18-2024-4D16-9788-DF73459BB89A"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.MidToneSpread, () => LiteralsResx.DeltaDescription_MidToneSpread);
    public static readonly AttributeTypeCore AverageMidToneSpread = new AttributeTypeCore(new Guid("DB6A2BBB-86AB-418B-BCBE-724A856E24E7"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.AverageMidToneSpread, () => LiteralsResx.AverageMidToneSpread);
    public static readonly AttributeTypeCore ToneSpread = new AttributeTypeCore(new Guid("F399599A-B020-43B2-8C5E-9CDB141C0ED7"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.ToneSpread, () => LiteralsResx.DeltaDescription_ToneSpread);
    public static readonly AttributeTypeCore AverageToneSpread = new AttributeTypeCore(new Guid("692E7FBB-0E5B-40E9-A20E-C62B6960A735"), TechnicalNorm.Iso12647Dash2Rev2013, () => LiteralsResx.AverageToneSpread, () => LiteralsResx.AverageToneSpread);
    /// <summary>
    /// The brilliance value, its delta and their averages carry no norm, and each feeds one
    /// resource to both factories.
    /// </summary>
    public static readonly AttributeTypeCore BrillianceIndex = new AttributeTypeCore(new Guid("F3C140F7-84FA-47D5-AFF4-3CEE3EA16F70"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_BrillianceIndex, () => LiteralsResx.Delta_BrillianceIndex);
    public static readonly AttributeTypeCore AverageBrillianceIndex = new AttributeTypeCore(new Guid("C158E3E7-F9B7-468F-94FF-32E7626A7E6F"), TechnicalNorm.Unknown, () => LiteralsResx.Average_BrillianceIndex, () => LiteralsResx.Average_BrillianceIndex);
    public static readonly AttributeTypeCore DeltaBrillianceIndex = new AttributeTypeCore(new Guid("D08AE7E1-9453-4E60-A8CB-F20F46752668"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaBrillianceIndex, () => LiteralsResx.Delta_DeltaBrillianceIndex);
    public static readonly AttributeTypeCore AverageDeltaBrillianceIndex = new AttributeTypeCore(new Guid("38764377-1AD0-4D30-A662-88AC822D8145"), TechnicalNorm.Unknown, () => LiteralsResx.Average_DeltaBrillianceIndex, () => LiteralsResx.Average_DeltaBrillianceIndex);
    /// <summary>
    /// Density entries are split by status filter (E, T, DIN) and by lambda-max. The CMYK entries
    /// hold the filter channel, and the Value entries hold the reading.
    /// </summary>
    public static readonly AttributeTypeCore DensityStatusECmyk = new AttributeTypeCore(new Guid("0A5CCE14-C441-4683-9CDC-232EE4C1714C"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.DensityIsoEFilterLabel, () => LiteralsResx.DensityIsoEFilterDescription);
    public static readonly AttributeTypeCore DensityStatusEValue = new AttributeTypeCore(new Guid("A456F047-6525-4CA1-A93B-57FCC93CEAEF"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.DensityIsoELabel, () => LiteralsResx.DensityIsoEDescription);
    /// <summary>
    /// The average density status E entry uses the same resources as the single value, so it shows
    /// the same text.
    /// </summary>
    public static readonly AttributeTypeCore AverageDensityStatusEValue = new AttributeTypeCore(new Guid("2CBB0564-FE95-4F9E-A0C0-2894B861B3B9"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.DensityIsoELabel, () => LiteralsResx.DensityIsoEDescription);
    public static readonly AttributeTypeCore DensityStatusTCmyk = new AttributeTypeCore(new Guid("33A940C4-0DA3-41F2-A38F-3A39420D4540"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.Delta_Density_ISO_T_Filter, () => LiteralsResx.DeltaDescription_Density_ANSI_T_Filter);
    public static readonly AttributeTypeCore DensityStatusTValue = new AttributeTypeCore(new Guid("B6A951E1-2B71-42B2-A353-B0FBD3E0C276"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.Delta_Density_ISO_T, () => LiteralsResx.DeltaDescription_Density_ISO_T);
    /// <summary>
    /// The DIN density entries carry TechnicalNorm.Unknown, unlike the status E and T entries,
    /// which are tagged with the ISO 5-3 norm value.
    /// </summary>
    public static readonly AttributeTypeCore DensityDinCmyk = new AttributeTypeCore(new Guid("70B51CB4-9294-4C1E-A7FD-F964D2DF7E8B"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_Density_DIN_Filter, () => LiteralsResx.DeltaDescription_Density_DIN_Filter);
    public static readonly AttributeTypeCore DensityDinValue = new AttributeTypeCore(new Guid("7269E4B6-F7C1-4DFC-BB49-DD55B626323E"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_Density_DIN, () => LiteralsResx.DeltaDescription_Density_DIN);
    /// <summary>
    /// Its id is unrelated to StrengthLambdaMaxWavelength, so a wavelength stored for density is
    /// never taken for the strength one.
    /// </summary>
    public static readonly AttributeTypeCore DensityLambdaMaxWavelength = new AttributeTypeCore(new Guid("8C0BC61D-C604-4313-8C16-7828E110A5A3"), TechnicalNorm.Unknown, () => LiteralsResx.DensityLambdaMaxWavelengthLabel, () => LiteralsResx.DensityLambdaMaxWavelengthDescription);
    public static readonly AttributeTypeCore DensityLambdaMaxValue = new AttributeTypeCore(new Guid("33B61991-6817-4EA1-84E4-D42A7514C60F"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DensityLambdaMax, () => LiteralsResx.Delta_DensityLambdaMax);
    /// <summary>
    /// General density entries without a filter or method in their names. Each uses one resource
    /// for both texts.
    /// </summary>
    public static readonly AttributeTypeCore Density = new AttributeTypeCore(new Guid("F753F69E-58C9-4114-B580-8EF20CD38E8C"), TechnicalNorm.Unknown, () => LiteralsResx.Density, () => LiteralsResx.Density);
    public static readonly AttributeTypeCore AverageDensity = new AttributeTypeCore(new Guid("9DD11406-1422-4ECD-83C9-D01F95668ECE"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDensity, () => LiteralsResx.AverageDensity);
    /// <summary>
    /// Note how close this id is to Density's id. Ids are compared as whole Guids, so a single
    /// changed digit gives a different attribute.
    /// </summary>
    public static readonly AttributeTypeCore DeltaDensity = new AttributeTypeCore(new Guid("F653F69E-58C8-4114-A580-8EF40CD37E8C"), TechnicalNorm.Unknown, () => LiteralsResx.DeltaDensity, () => LiteralsResx.DeltaDensity);
    public static readonly AttributeTypeCore AverageDeltaDensity = new AttributeTypeCore(new Guid("5E81129F-4846-4FAE-AE4D-2632AFC81964"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaDensity, () => LiteralsResx.AverageDeltaDensity);
    /// <summary>
    /// Manual density entries use lowercase id literals. These parse the same as uppercase.
    /// </summary>
    public static readonly AttributeTypeCore DensityManual = new AttributeTypeCore(new Guid("31585d35-e73b-46db-ba4e-11522d59ecfc"), TechnicalNorm.Unknown, () => LiteralsResx.DensityManual, () => LiteralsResx.DensityManual);
    public static readonly AttributeTypeCore DeltaDensityManual = new AttributeTypeCore(new Guid("cb042db2-e029-45b2-b484-734c73d5d073"), TechnicalNorm.Unknown, () => LiteralsResx.DeltaDensityManual, () => LiteralsResx.DeltaDensityManual);
    /// <summary>
    /// The field puts Manual first while the resource is named DensityManualLambdaMax. Unlike
    /// DensityManual, this Guid literal is written in upper case.
    /// </summary>
    public static readonly AttributeTypeCore ManualDensityLambdaMax = new AttributeTypeCore(new Guid("6CCF631A-896A-44D6-AA0C-B9CD5757A1BB"), TechnicalNorm.Unknown, () => LiteralsResx.DensityManualLambdaMax, () => LiteralsResx.DensityManualLambdaMax);
    public static readonly AttributeTypeCore DeltaDensityLambdaMax = new AttributeTypeCore(new Guid("E4C506AD-A152-43A8-A977-6DAD0FA6373D"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaDensityLambdaMax, () => LiteralsResx.Delta_DeltaDensityLambdaMax);
    public static readonly AttributeTypeCore DeltaDensityDin = new AttributeTypeCore(new Guid("96B4CE0C-8EA4-439D-A0BA-FC347BE51F56"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_DeltaDensityDIN, () => LiteralsResx.Delta_DeltaDensityDIN);
    /// <summary>
    /// Only the ISO T and ISO E differences have averages; the DIN and lambda-max density
    /// differences have none.
    /// </summary>
    public static readonly AttributeTypeCore DeltaDensityIsoT = new AttributeTypeCore(new Guid("096D270D-56AF-4950-B10A-C27D29180CD1"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.Delta_DeltaDensityISO_T, () => LiteralsResx.Delta_DeltaDensityISO_T);
    public static readonly AttributeTypeCore AverageDeltaDensityIsoT = new AttributeTypeCore(new Guid("0BA53B67-A46D-4E2C-97DF-022DFE588851"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.AverageDelta_DeltaDensityISO_T, () => LiteralsResx.AverageDelta_DeltaDensityISO_T);
    public static readonly AttributeTypeCore DeltaDensityIsoE = new AttributeTypeCore(new Guid("C896708A-6F7B-4D83-A31D-D54B62FB9C7B"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.Delta_DeltaDensityISO_E, () => LiteralsResx.Delta_DeltaDensityISO_E);
    public static readonly AttributeTypeCore AverageDeltaDensityIsoE = new AttributeTypeCore(new Guid("68436F4E-8D96-4C31-BC8B-8E77F623D20E"), TechnicalNorm.Iso5dash3Rev2009, () => LiteralsResx.Avg_Delta_DeltaDensityISO_E, () => LiteralsResx.Avg_Delta_DeltaDensityISO_E);
    /// <summary>
    /// Grouping entry with no text for the color depth correction factor.
    /// </summary>
    public static readonly AttributeTypeCore ActualColorDepthLevel = new AttributeTypeCore(new Guid("85C444B7-1711-4216-8F85-DCE373826048"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// The only member of the ActualColorDepthLevel group.
    /// </summary>
    public static readonly AttributeTypeCore ColorDepthCorrectionFactor = new AttributeTypeCore(new Guid("6E830747-7AF4-49C1-85DE-B498955B5F51"), TechnicalNorm.Unknown, () => LiteralsResx.Coord_ColorDepthCorrectionFactor, () => LiteralsResx.CoordDescription_ColorDepthCorrectionFactor);
    /// <summary>
    /// Result entries here have labels but no descriptions. The delta entries below carry full
    /// text.
    /// </summary>
    public static readonly AttributeTypeCore SmartmatchResult = new AttributeTypeCore(new Guid("47DAE9F8-26F5-491A-9081-BA04483ACA99"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_SmartmatchDelta, null);
    public static readonly AttributeTypeCore SmartmatchUndertoneResult = new AttributeTypeCore(new Guid("78DE58B9-2458-44ED-BB6F-69520027EA4A"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_SmartmatchUndertoneDelta, null);
    public static readonly AttributeTypeCore SmartmatchCorrection = new AttributeTypeCore(new Guid("F78EAA6F-088D-4450-899B-819296CEADD8"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_SmartmatchCorrection, () => LiteralsResx.Delta_SmartmatchCorrection);
    public static readonly AttributeTypeCore SmartmatchDelta = new AttributeTypeCore(new Guid("838006FD-F995-4674-AE27-E6D1A9487F97"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_SmartmatchDelta, () => LiteralsResx.Delta_SmartmatchDelta);
    public static readonly AttributeTypeCore SmartmatchUndertoneDelta = new AttributeTypeCore(new Guid("52EF0989-866F-47E9-898F-FB55BC641423"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_SmartmatchUndertoneDelta, () => LiteralsResx.DeltaDescription_SmartmatchUndertoneDelta);
    public static readonly AttributeTypeCore SmartmatchUndertoneLevel = new AttributeTypeCore(new Guid("55010000-19A9-4863-A781-C65C0190BAFC"), TechnicalNorm.Unknown, () => LiteralsResx.Delta_SmartmatchUndertoneLevel, () => LiteralsResx.DeltaDescription_SmartmatchUndertoneLevel);
    /// <summary>
    /// Pass/fail entries. Those with null text act as groups for the option arrays at the end of
    /// the file.
    /// </summary>
    public static readonly AttributeTypeCore AllActiveLimitsPassed = new AttributeTypeCore(new Guid("46F536A4-378E-4073-8C47-A01F57DF8075"), TechnicalNorm.Unknown, () => LiteralsResx.AllActiveLimitsPassed, null);
    /// <summary>
    /// Both factories are null, so this entry supplies no label of its own. The labelled pass/fail
    /// entries after it carry the text.
    /// </summary>
    public static readonly AttributeTypeCore JobSequenceEvaluationPassed = new AttributeTypeCore(new Guid("89DF3CA3-6DB6-46E2-8979-B6A3C4F36231"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore AllMeasurementsPassed = new AttributeTypeCore(new Guid("6E5FC7E0-3412-41C9-9C0A-D65A2CC70D45"), TechnicalNorm.Unknown, () => LiteralsResx.AllMeasurmentsPassed, () => LiteralsResx.AllMeasurmentsPassedTooltip);
    public static readonly AttributeTypeCore JobEvaluationPassed = new AttributeTypeCore(new Guid("99A7D0F9-1D3B-49A9-B20A-59AE37985E87"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore AllSequencesPassed = new AttributeTypeCore(new Guid("540911CA-C713-4BE4-8747-821D8C7B7EF6"), TechnicalNorm.Unknown, () => LiteralsResx.AllSequencesPassed, () => LiteralsResx.AllSequencesPassedTooltip);
    /// <summary>
    /// In JobEvalPassedFailedOptions this entry comes after AllActiveStatisticalLimitsPassed,
    /// although it is declared before it. Element order in the array is independent of declaration
    /// order.
    /// </summary>
    public static readonly AttributeTypeCore AllSequencesAndActiveStatisticalLimitsPassed = new AttributeTypeCore(new Guid("45E43266-7C6C-400F-B64D-90DF0E082BCE"), TechnicalNorm.Unknown, () => LiteralsResx.AllSequencesAndActiveStatisticalLimitsPassed, () => LiteralsResx.AllSequencesAndActiveStatisticalLimitsPassedTooltip);
    public static readonly AttributeTypeCore AllActiveStatisticalLimitsPassed = new AttributeTypeCore(new Guid("7CBE6C60-FEFD-4717-9A65-34D473EF9253"), TechnicalNorm.Unknown, () => LiteralsResx.AllActiveStatisticalLimitsPassed, () => LiteralsResx.AllActiveStatisticalLimitsPassedTooltip);
    public static readonly AttributeTypeCore LastSequencePassed = new AttributeTypeCore(new Guid("57108A22-5695-474E-B335-3BFC92E26027"), TechnicalNorm.Unknown, () => LiteralsResx.LastSequencePassed, () => LiteralsResx.LastSequencePassedTooltip);
    /// <summary>
    /// Uses the generic Passed resource as its label and has no description. It is not listed in
    /// any option array, unlike AllJobEvalPassed.
    /// </summary>
    public static readonly AttributeTypeCore JobPassed = new AttributeTypeCore(new Guid("A24B1211-85F4-4C64-ACE4-B80327658A32"), TechnicalNorm.Unknown, () => LiteralsResx.Passed, null);
    public static readonly AttributeTypeCore AllJobEvalPassed = new AttributeTypeCore(new Guid("F1E3183F-9F7C-42F0-B2D5-CE37370E7838"), TechnicalNorm.Unknown, () => LiteralsResx.AllJobEvalPassed, () => LiteralsResx.AllJobEvalPassedTooltip);
    /// <summary>
    /// Scoring groups with no text. The scoring entries with labels follow each one.
    /// </summary>
    public static readonly AttributeTypeCore MeasEvalScore = new AttributeTypeCore(new Guid("520779A0-0896-4849-9105-28D74CEAFE65"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// The only element of MeasurementEvalScoringOptions. Its description comes from a Tooltip
    /// resource.
    /// </summary>
    public static readonly AttributeTypeCore MeasEvalPenalityScoring = new AttributeTypeCore(new Guid("64D9AB5E-21D9-41C2-A63B-6357B963E56C"), TechnicalNorm.Unknown, () => LiteralsResx.MeasEvalPenalityScoring, () => LiteralsResx.MeasEvalPenalityScoringTooltip);
    public static readonly AttributeTypeCore JobSeqEvalScore = new AttributeTypeCore(new Guid("7D494E6B-E4FB-4408-ACD0-FB88586130E5"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore JobSeqEvalAverageScoring = new AttributeTypeCore(new Guid("E9670CBE-EFAA-43EB-9A1D-46EAF58BD488"), TechnicalNorm.Unknown, () => LiteralsResx.JobSeqEvalAverageScoring, () => LiteralsResx.JobSeqEvalAverageScoringTooltip);
    public static readonly AttributeTypeCore JobEvalScore = new AttributeTypeCore(new Guid("00BA6B55-55B5-4C76-89DE-7A6196FE3036"), TechnicalNorm.Unknown, null, null);
    public static readonly AttributeTypeCore JobEvalAverageScoring = new AttributeTypeCore(new Guid("112F19C9-54F9-4C76-B5B1-E18E66209DAE"), TechnicalNorm.Unknown, () => LiteralsResx.JobEvalAverageScoring, () => LiteralsResx.JobEvalAverageScoringTooltip);
    public static readonly AttributeTypeCore JobScore = new AttributeTypeCore(new Guid("C6216548-0B90-496E-98DD-D51B1BE03CAA"), TechnicalNorm.Unknown, null, null);
    /// <summary>
    /// Each score head is followed by exactly one labelled scoring entry. Each of those is the
    /// single element of one scoring array at the end of the file.
    /// </summary>
    public static readonly AttributeTypeCore JobAverageScoring = new AttributeTypeCore(new Guid("5CA4A6E5-BEE8-440E-93A3-42D33C739E54"), TechnicalNorm.Unknown, () => LiteralsResx.JobAverageScoring, () => LiteralsResx.JobAverageScoringTooltip);
    /// <summary>
    /// Display-string entry for spectral data that uses one resource for both texts.
    /// </summary>
    public static readonly AttributeTypeCore SpectralDataDisplayString = new AttributeTypeCore(new Guid("9D218DA6-40B6-49FF-9E27-7AB27666D56D"), TechnicalNorm.Unknown, () => LiteralsResx.SpectrumData, () => LiteralsResx.SpectrumData);
    /// <summary>
    /// Measured and target entries for thickness and concentration share resources. Only the id
    /// separates the measured value from the target.
    /// </summary>
    public static readonly AttributeTypeCore Thickness = new AttributeTypeCore(new Guid("F9F97DF5-7E8A-4F2D-A468-EDDF446758C0"), TechnicalNorm.Unknown, () => LiteralsResx.THICKNESS, () => LiteralsResx.THICKNESS);
    public static readonly AttributeTypeCore TargetThickness = new AttributeTypeCore(new Guid("DD4894E2-307B-4BA6-8792-A283910EDD61"), TechnicalNorm.Unknown, () => LiteralsResx.THICKNESS, () => LiteralsResx.THICKNESS);
    public static readonly AttributeTypeCore SampleConcentration = new AttributeTypeCore(new Guid("8311F1C0-9440-417C-B0FD-5178A5F5CCDC"), TechnicalNorm.Unknown, () => LiteralsResx.CONCENTRATION, () => LiteralsResx.CONCENTRATION);
    public static readonly AttributeTypeCore TargetSampleConcentration = new AttributeTypeCore(new Guid("DEB435C4-3CBB-44DE-A120-65D3EB55F3B1"), TechnicalNorm.Unknown, () => LiteralsResx.CONCENTRATION, () => LiteralsResx.CONCENTRATION);
    /// <summary>
    /// Job and instrument metadata entries. The label and description are usually the same
    /// resource.
    /// </summary>
    public static readonly AttributeTypeCore User = new AttributeTypeCore(new Guid("4F648A05-27D7-4BAC-8B40-E1CFA50B10E5"), TechnicalNorm.Unknown, () => LiteralsResx.USER, () => LiteralsResx.USER);
    /// <summary>
    /// The temperatures are among the few metadata entries with separate description resources.
    /// </summary>
    public static readonly AttributeTypeCore SurfaceTemperature = new AttributeTypeCore(new Guid("49C40B68-1554-458A-83F8-853AF4B9551F"), TechnicalNorm.Unknown, () => LiteralsResx.SurfaceTemperature, () => LiteralsResx.SurfaceTemperatureDescription);
    public static readonly AttributeTypeCore AmbientTemperature = new AttributeTypeCore(new Guid("2909DB43-7718-4506-8C30-C055F195426F"), TechnicalNorm.Unknown, () => LiteralsResx.AmbientTemperature, () => LiteralsResx.AmbientTemperatureDescription);
    public static readonly AttributeTypeCore Aperture = new AttributeTypeCore(new Guid("86D2C743-E8DF-4987-B62F-91817EAB49E2"), TechnicalNorm.Unknown, () => LiteralsResx.Aperture, () => LiteralsResx.Aperture);
    public static readonly AttributeTypeCore ConditionDisplayString = new AttributeTypeCore(new Guid("149D4B3A-FAA4-4516-BC67-70EB838562A3"), TechnicalNorm.Unknown, () => LiteralsResx.SpectrumConditions, () => LiteralsResx.SpectrumConditions);
    public static readonly AttributeTypeCore Filter = new AttributeTypeCore(new Guid("39D6DAA1-7BFE-4B8F-B240-349A4D58753E"), TechnicalNorm.Unknown, () => LiteralsResx.Filter, () => LiteralsResx.Filter);
    public static readonly AttributeTypeCore Geometry = new AttributeTypeCore(new Guid("6F88FCAC-7443-4773-9B99-1AE947E3815D"), TechnicalNorm.Unknown, () => LiteralsResx.GEOMETRY, () => LiteralsResx.GEOMETRY);
    /// <summary>
    /// The instrument metadata entries carry no norm. Their resources need not match the field
    /// names: SerialNo serves InstrumentSerialNumber and Specular serves SpecularComponent.
    /// </summary>
    public static readonly AttributeTypeCore Instrument = new AttributeTypeCore(new Guid("5C0287C2-202C-4417-9630-934F98B11939"), TechnicalNorm.Unknown, () => LiteralsResx.Instrument, () => LiteralsResx.Instrument);
    public static readonly AttributeTypeCore InstrumentSerialNumber = new AttributeTypeCore(new Guid("764547CE-7E13-45D9-83E0-241D938A8885"), TechnicalNorm.Unknown, () => LiteralsResx.SerialNo, () => LiteralsResx.SerialNo);
    public static readonly AttributeTypeCore Resolution = new AttributeTypeCore(new Guid("B153DFE6-A75D-4E3D-B43B-7CF2DC646F96"), TechnicalNorm.Unknown, () => LiteralsResx.Resolution, () => LiteralsResx.Resolution);
    public static readonly AttributeTypeCore SpecularComponent = new AttributeTypeCore(new Guid("3EE6EE5F-F143-48FA-B7F8-EFDFB4EB0028"), TechnicalNorm.Unknown, () => LiteralsResx.Specular, () => LiteralsResx.Specular);
    public static readonly AttributeTypeCore InstrumentFactor = new AttributeTypeCore(new Guid("8BF4F726-D6F8-4F90-8383-E35A4A31D475"), TechnicalNorm.Unknown, () => LiteralsResx.InstrumentFactor, () => LiteralsResx.InstrumentFactor);
    public static readonly AttributeTypeCore InstrumentOffset = new AttributeTypeCore(new Guid("2BD7CF49-2454-4CD0-9C22-8B1AD5C0CF40"), TechnicalNorm.Unknown, () => LiteralsResx.InstrumentOffset, () => LiteralsResx.InstrumentOffset);
    /// <summary>
    /// Reads ILLUMINANT, the same resource that ColorInconstancyIlluminant appends to its text.
    /// </summary>
    public static readonly AttributeTypeCore IlluminantObserverDisplayString = new AttributeTypeCore(new Guid("02AF5D2D-AE95-42F9-A9C6-BDB810FDCA47"), TechnicalNorm.Unknown, () => LiteralsResx.ILLUMINANT, () => LiteralsResx.ILLUMINANT);
    /// <summary>
    /// Reads the Condition resource. ConditionDisplayString above reads SpectrumConditions instead,
    /// so the two show different text.
    /// </summary>
    public static readonly AttributeTypeCore ConditionName = new AttributeTypeCore(new Guid("9d26639c-4c3b-444f-8f0a-0116f19c4d43"), TechnicalNorm.Unknown, () => LiteralsResx.Condition, () => LiteralsResx.Condition);
    public static readonly AttributeTypeCore Graininess = new AttributeTypeCore(new Guid("42FEE8F9-418A-4ED1-BB02-4CDE47253D30"), TechnicalNorm.Unknown, () => LiteralsResx.Graininess, () => LiteralsResx.Graininess);
    /// <summary>
    /// Sparkle entries come in area, grade and intensity at three angles, and each combination has
    /// its own id.
    /// </summary>
    public static readonly AttributeTypeCore SparkleArea15 = new AttributeTypeCore(new Guid("64AFAC8F-A6F4-49E2-99EE-BE932A997A89"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleArea15, () => LiteralsResx.SparkleArea15);
    /// <summary>
    /// The resource names match the field names exactly, so the nine sparkle entries can be checked
    /// against the resources by name.
    /// </summary>
    public static readonly AttributeTypeCore SparkleArea45 = new AttributeTypeCore(new Guid("9A87842F-F61F-467D-A41E-3875ADC462EC"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleArea45, () => LiteralsResx.SparkleArea45);
    public static readonly AttributeTypeCore SparkleArea75 = new AttributeTypeCore(new Guid("CAF14293-593A-4C7D-B98A-F575FA30F555"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleArea75, () => LiteralsResx.SparkleArea75);
    public static readonly AttributeTypeCore SparkleGrade15 = new AttributeTypeCore(new Guid("9CBDB9E7-D3AC-49FA-8B8F-F53256ADBCD1"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleGrade15, () => LiteralsResx.SparkleGrade15);
    public static readonly AttributeTypeCore SparkleGrade45 = new AttributeTypeCore(new Guid("8D11DCC6-EFED-43B1-BDDB-7ACEB27C33D1"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleGrade45, () => LiteralsResx.SparkleGrade45);
    public static readonly AttributeTypeCore SparkleGrade75 = new AttributeTypeCore(new Guid("521E6D62-8163-4BD5-BDB6-BE774FE97BA2"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleGrade75, () => LiteralsResx.SparkleGrade75);
    public static readonly AttributeTypeCore SparkleInt15 = new AttributeTypeCore(new Guid("D8850064-B3BF-4FB8-8429-5968C64B2EFC"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleInt15, () => LiteralsResx.SparkleInt15);
    public static readonly AttributeTypeCore SparkleInt45 = new AttributeTypeCore(new Guid("AD57ABE9-E37C-46C8-88CB-4E024F4C529D"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleInt45, () => LiteralsResx.SparkleInt45);
    public static readonly AttributeTypeCore SparkleInt75 = new AttributeTypeCore(new Guid("BF7B0642-9FFF-4F95-81B4-AF549E7B8129"), TechnicalNorm.Unknown, () => LiteralsResx.SparkleInt75, () => LiteralsResx.SparkleInt75);
    /// <summary>
    /// Job-level text entries follow: id, name, creation and modification, and target details. Each
    /// reads one resource for both texts.
    /// </summary>
    public static readonly AttributeTypeCore JobId = new AttributeTypeCore(new Guid("A2C95820-E768-4AF4-83F4-A994EC9AB9A9"), TechnicalNorm.Unknown, () => LiteralsResx.JobID, () => LiteralsResx.JobID);
    public static readonly AttributeTypeCore JobName = new AttributeTypeCore(new Guid("153B3603-9765-4ADE-9232-235B365F051B"), TechnicalNorm.Unknown, () => LiteralsResx.JobName, () => LiteralsResx.JobName);
    public static readonly AttributeTypeCore CreationDate = new AttributeTypeCore(new Guid("054CC394-1AD3-4338-83F5-1B18FDE58BF3"), TechnicalNorm.Unknown, () => LiteralsResx.CREATION_DATE, () => LiteralsResx.CREATION_DATE);
    /// <summary>
    /// Uses the _LONG resource, while CreationDate uses the plain CREATION_DATE.
    /// </summary>
    public static readonly AttributeTypeCore ModificationDate = new AttributeTypeCore(new Guid("6DA27AA8-F953-45B4-B582-F254E67D882A"), TechnicalNorm.Unknown, () => LiteralsResx.MODIFICATION_DATE_LONG, () => LiteralsResx.MODIFICATION_DATE_LONG);
    public static readonly AttributeTypeCore TargetName = new AttributeTypeCore(new Guid("BFF79D24-9153-4EFF-88D9-3E8A9252C0AE"), TechnicalNorm.Unknown, () => LiteralsResx.TargetName, () => LiteralsResx.TargetName);
    /// <summary>
    /// The field is named MeasurementPoints but reads the TargetMeasurementPoints resource.
    /// </summary>
    public static readonly AttributeTypeCore MeasurementPoints = new AttributeTypeCore(new Guid("2AC0BFAC-E002-4F25-9CDB-E760A5A98233"), TechnicalNorm.Unknown, () => LiteralsResx.TargetMeasurementPoints, () => LiteralsResx.TargetMeasurementPoints);
    public static readonly AttributeTypeCore TargetPosition = new AttributeTypeCore(new Guid("183CDF13-CDDB-40DC-AF14-2BE9AB6043ED"), TechnicalNorm.Unknown, () => LiteralsResx.TargetPosition, () => LiteralsResx.TargetPosition);
    /// <summary>
    /// The sample name uses a generic label with a job-specific description.
    /// </summary>
    public static readonly AttributeTypeCore SampleName = new AttributeTypeCore(new Guid("214AFF81-CDF7-402F-9759-4C5FD20502DE"), TechnicalNorm.Unknown, () => LiteralsResx.NAME, () => LiteralsResx.JobSampleName);
    /// <summary>
    /// NameAndSequence below gets its combined text from one resource, SequenceAndTargetName,
    /// rather than joining two at call time as ColorInconstancyIlluminant does.
    /// </summary>
    public static readonly AttributeTypeCore JobSequenceNumber = new AttributeTypeCore(new Guid("61CF2E0A-9FD7-4DFC-9061-07DF969C31CE"), TechnicalNorm.Unknown, () => LiteralsResx.SEQUENCE, () => LiteralsResx.SEQUENCE);
    public static readonly AttributeTypeCore NameAndSequence = new AttributeTypeCore(new Guid("90B6E532-EA0D-41B7-978E-7589455807F6"), TechnicalNorm.Unknown, () => LiteralsResx.SequenceAndTargetName, () => LiteralsResx.SequenceAndTargetName);
    public static readonly AttributeTypeCore SubstrateName = new AttributeTypeCore(new Guid("76950D71-968F-4B18-A4E5-646E777600DB"), TechnicalNorm.Unknown, () => LiteralsResx.SUBSTRATE, () => LiteralsResx.SUBSTRATE);
    public static readonly AttributeTypeCore SampleMemo = new AttributeTypeCore(new Guid("140B3E74-B665-4A3C-9DC7-D169198D8208"), TechnicalNorm.Unknown, () => LiteralsResx.MEMO, () => LiteralsResx.MEMO);
    /// <summary>
    /// The chroma index and its delta each have an average, and all four use Abbreviation and
    /// Tooltip resource pairs.
    /// </summary>
    public static readonly AttributeTypeCore ChromaIndex = new AttributeTypeCore(new Guid("49B63406-6FBA-4715-93D9-87DC319E8931"), TechnicalNorm.Unknown, () => LiteralsResx.ChromaIndexAbbreviation, () => LiteralsResx.ChromaIndexTooltip);
    public static readonly AttributeTypeCore AverageChromaIndex = new AttributeTypeCore(new Guid("B6B11CC2-843D-4914-BCD9-0BE6E2936085"), TechnicalNorm.Unknown, () => LiteralsResx.AverageChromaIndexAbbreviation, () => LiteralsResx.AverageChromaIndexTooltip);
    public static readonly AttributeTypeCore DeltaChromaIndex = new AttributeTypeCore(new Guid("C6EC838B-641D-4857-9564-04AEF56EBF42"), TechnicalNorm.Unknown, () => LiteralsResx.DeltaChromaIndexAbbreviation, () => LiteralsResx.DeltaChromaIndexTooltip);
    /// <summary>
    /// Last catalogue entry. Every option array below refers only to fields initialized above this
    /// point.
    /// </summary>
    public static readonly AttributeTypeCore AverageDeltaChromaIndex = new AttributeTypeCore(new Guid("2A6F294C-33C2-4D4B-8D99-04EA26C3714F"), TechnicalNorm.Unknown, () => LiteralsResx.AverageDeltaChromaIndexAbbreviation, () => LiteralsResx.AverageDeltaChromaIndexTooltip);
    /// <summary>
    /// Selectable options for each evaluation level. These arrays must stay below the fields they
    /// list: initializers run in file order, so moving an array above its members would fill it
    /// with null elements. Each array holds the same instances as the fields, not copies.
    /// </summary>
    public static readonly AttributeTypeCore[] SequencePassedFailedOptions = new[] {AttributeTypeCore.AllMeasurementsPassed};
    /// <summary>
    /// The job-evaluation pass/fail choice can be all sequences, the last sequence, the statistical
    /// limits, or both sequences and statistical limits.
    /// </summary>
    public static readonly AttributeTypeCore[] JobEvalPassedFailedOptions = new[] {AttributeTypeCore.AllSequencesPassed, AttributeTypeCore.LastSequencePassed, AttributeTypeCore.AllActiveStatisticalLimitsPassed, AttributeTypeCore.AllSequencesAndActiveStatisticalLimitsPassed};
    /// <summary>
    /// The job level offers one pass/fail option, AllJobEvalPassed; JobPassed is not among the
    /// options.
    /// </summary>
    public static readonly AttributeTypeCore[] JobPassedFailedOptions = new[] {AttributeTypeCore.AllJobEvalPassed};
    /// <summary>
    /// Measurement-level scoring has one option, the penalty scoring entry.
    /// </summary>
    public static readonly AttributeTypeCore[] MeasurementEvalScoringOptions = new[] {AttributeTypeCore.MeasEvalPenalityScoring};
    public static readonly AttributeTypeCore[] SequenceEvalScoringOptions = new[] {AttributeTypeCore.JobSeqEvalAverageScoring};
    public static readonly AttributeTypeCore[] JobEvalScoringOptions = new[] {AttributeTypeCore.JobEvalAverageScoring};
    /// <summary>
    /// All four scoring arrays hold one element each: the labelled entry that follows the matching
    /// null-text score head.
    /// </summary>
    public static readonly AttributeTypeCore[] JobScoringOptions = new[] {AttributeTypeCore.JobAverageScoring};
}
