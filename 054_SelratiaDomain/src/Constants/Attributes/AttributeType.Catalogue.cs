/*
 * Declares the catalogue of attribute types as static readonly fields of a partial class. Each
 * entry is built from a core value, an implementation type, a bool, an optional parent entry, an
 * optional parameter type, optional tags and, for four entries, a permission. The parent argument
 * links entries into trees: a group root is usually built with the short two-argument form, its
 * members name it, and one chain runs three levels deep. Below the entries come option arrays for
 * the pass/fail and scoring choices, followed by two private ordered pick lists, one for printing
 * and one for industrial use. Because initializers run in textual order, parents must sit above
 * their members and arrays below their elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Prototypes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Differences.CmykPrint;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobMeasurementEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.PassedDecision.JobSequenceEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.JobSeqEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes.Scoring.MeasEvalAttributes;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.ColorInconstancy;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.DIN99;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.Hunter;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.RGB;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.CustomerSpecific;
using Selratia.Domain.Attributes.AttributeImplementation.Density;
using Selratia.Domain.Attributes.AttributeImplementation.Differences;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Automotive;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Cie94;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Cmc;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Din99;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.FMC2;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.GreyScale;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Hunter;
using Selratia.Domain.Attributes.AttributeImplementation.Differences.Metamerism;
using Selratia.Domain.Attributes.AttributeImplementation.DotGain;
using Selratia.Domain.Attributes.AttributeImplementation.Info;
using Selratia.Domain.Attributes.AttributeImplementation.Info.Extended;
using Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SequenceInfo;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.AttributeImplementation.Smartmatch;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Ralletec;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Depth;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Din55986;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Iso787Dash26;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.X;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Y;
using Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Z;
using Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Brightness;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Jetness;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.MultiAngle;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Scale;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Tint;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;
using Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Yellowness;
using Selratia.Permissions;

namespace Selratia.Domain.Constants.Attributes
{
    public partial class AttributeType : IAttributeType
    {

        /// <summary>
        /// Static field initializers run top to bottom, so these four maps are created before the
        /// first AttributeType below is constructed. That order is only guaranteed inside this
        /// file. C# leaves the order between parts of a partial class unspecified, so an
        /// initializer in another part cannot count on these maps, or on any field here, already
        /// being set.
        /// </summary>
        private static readonly Dictionary<Guid, AttributeType> AllAttributes = new();        
        /// <summary>
        /// This map is keyed by a string rather than a Guid. A Dictionary&lt;string, ...&gt;
        /// created with new() uses the default string equality, which is ordinal and
        /// case-sensitive, so two keys that differ only in letter case count as separate entries. A
        /// Dictionary holds one value per key. Writing a second entry under an existing key through
        /// the indexer replaces the first, and writing it through Add throws ArgumentException.
        /// </summary>
        private static readonly Dictionary<string, AttributeType> AllAttributesByTypeName = new();
        /// <summary>
        /// This map runs from an implementation Type back to a Guid, the opposite direction to the
        /// Guid-keyed map. Because each key maps to a single value, a Type can stand for at most
        /// one Guid here. For example, X passes typeof(AttrX) and XOverBlack passes
        /// typeof(AttrXOverBlack), so the two entries get separate keys.
        /// </summary>
        private static readonly Dictionary<Type, Guid> AllAttributesReverse = new();
        /// <summary>
        /// This map is keyed by Type, like the reverse map, but it stores the whole AttributeType
        /// instead of its Guid. On all four maps the readonly modifier fixes only the field's
        /// reference. The dictionaries can still gain or lose entries after the type initializer
        /// finishes, through any code inside AttributeType, since the fields are private.
        /// </summary>
        private static readonly Dictionary<Type, AttributeType> AllAttributesWithParameters = new();



        /// <summary>
        /// ColorInconstancyResult sits here, far above its members at 359–360, so that they receive
        /// it as a non-null parent. It also owns ParameterColorInconstancy.
        /// </summary>
        public static readonly AttributeType ColorInconstancyResult = new(AttributeTypeCore.ColorInconstancyResult, typeof(AttrColorInconstancyResult), false, null, typeof(ParameterColorInconstancy));
        /// <summary>
        /// CostOfJobSetupDowntime owns ParametersCostOfSetupDowntime, and no entry in this file
        /// names it as parent. The related downtime values at 499–500 carry no parameter type.
        /// </summary>
        public static readonly AttributeType CostOfJobSetupDowntime = new(AttributeTypeCore.CostOfJobSetupDowntime, typeof(AttrCostOfJobSetupDowntime), false, null, typeof(ParametersCostOfSetupDowntime));



        /// <summary>
        /// Every entry that names a parent depends on the parent being declared earlier in this
        /// file. C# accepts a forward reference to a static field and simply reads null. For
        /// example, moving XyzAndNormalized below line 93 would hand X through NormalizedY a null
        /// parent, and nothing would fail to compile.
        /// </summary>
        public static readonly AttributeType XyzAndNormalized = new(AttributeTypeCore.XyzAndNormalized, typeof(AttrXYZxy));
        /// <summary>
        /// Arguments in order: core value, implementation type, a bool, parent or null, parameter
        /// type or null, tags. The short two-argument form used for group entries leaves the
        /// remaining arguments to the constructor's defaults.
        /// </summary>
        public static readonly AttributeType X = new(AttributeTypeCore.X, typeof(AttrX), true,  XyzAndNormalized, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz });
        /// <summary>
        /// Each new[] { ... } here is its own array creation. X, Y and Z therefore each receive a
        /// separate tag array, even though the contents are identical. Editing the tag list of Y
        /// leaves X and Z untouched, so a change meant for the whole group has to be repeated on
        /// every member line. The same holds for every tagged entry in this file, because no tag
        /// array is shared through a field.
        /// </summary>
        public static readonly AttributeType Y = new(AttributeTypeCore.Y, typeof(AttrY), true,  XyzAndNormalized, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz });
        /// <summary>
        /// X, Y and Z pass true and name XyzAndNormalized. That root uses the two-argument form, so
        /// its bool, parent, parameter type and tags all come from the constructor defaults, while
        /// the members spell theirs out. Both pick lists place X, Y and Z after L to H, even though
        /// this group is declared before the LabCh group. Field order never sets list order; the
        /// arrays alone do.
        /// </summary>
        public static readonly AttributeType Z = new(AttributeTypeCore.Z, typeof(AttrZ), true,  XyzAndNormalized, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz });
        /// <summary>
        /// NormalizedX and NormalizedY are implemented by AttrXLowercase and AttrYLowercase. The
        /// over-black variants at 101–102 use LowercaseX and LowercaseY in the field name instead.
        /// Search for both spellings when tracing one of these.
        /// </summary>
        public static readonly AttributeType NormalizedX = new(AttributeTypeCore.NormalizedX, typeof(AttrXLowercase), true,  XyzAndNormalized, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz });
        /// <summary>
        /// NormalizedX and NormalizedY close the plain xyz group, and both pick lists place them
        /// directly after Z. Their tags, ColorCoordinate and Xyz, match those of X, Y and Z
        /// exactly, so the tags cannot separate normalized values from absolute ones; only the core
        /// value and the implementation type can. A new member of this group must name
        /// XyzAndNormalized and be declared below it.
        /// </summary>
        public static readonly AttributeType NormalizedY = new(AttributeTypeCore.NormalizedY, typeof(AttrYLowercase), true,  XyzAndNormalized, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz });



        /// <summary>
        /// The over-black group mirrors the group above. Each member carries the same
        /// ColorCoordinate and Xyz tags plus OverBlack, which is the only tag difference.
        /// </summary>
        public static readonly AttributeType XyzAndNormalizedOverBlack = new(AttributeTypeCore.XyzAndNormalizedOverBlack, typeof(AttrXYZxyOverBlack));
        /// <summary>
        /// Every member here names XyzAndNormalizedOverBlack as parent, not XyzAndNormalized. A
        /// line copied from the plain group without changing that argument would still compile and
        /// would still carry OverBlack, but it would hang under the plain root. The over-black root
        /// uses the two-argument form, like its plain counterpart, so the root carries no tags and
        /// no OverBlack marker of its own.
        /// </summary>
        public static readonly AttributeType XOverBlack = new(AttributeTypeCore.XOverBlack, typeof(AttrXOverBlack), true,  XyzAndNormalizedOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz, AttributeTag.OverBlack });
        public static readonly AttributeType YOverBlack = new(AttributeTypeCore.YOverBlack, typeof(AttrYOverBlack), true,  XyzAndNormalizedOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz, AttributeTag.OverBlack });
        /// <summary>
        /// Both pick lists order the over-black values in a fixed way: LOverBlack to HOverBlack
        /// first, then XOverBlack, YOverBlack, ZOverBlack and the two lowercase forms. The xyz
        /// over-black values therefore come second in the lists, although they are declared first
        /// here. Declaring a new over-black field does not place it in a list; it must also be
        /// added to each array that should offer it.
        /// </summary>
        public static readonly AttributeType ZOverBlack = new(AttributeTypeCore.ZOverBlack, typeof(AttrZOverBlack), true,  XyzAndNormalizedOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz, AttributeTag.OverBlack });
        public static readonly AttributeType LowercaseXOverBlack = new(AttributeTypeCore.LowercaseXOverBlack, typeof(AttrXLowercaseOverBlack), true,  XyzAndNormalizedOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz, AttributeTag.OverBlack });
        /// <summary>
        /// The two lowercase entries are built from implementation types that end in OverBlack,
        /// matching the field names' suffix. Like the other four over-black members, they pass
        /// true, leave the parameter type null and give their three tags in the same order:
        /// ColorCoordinate, Xyz, OverBlack.
        /// </summary>
        public static readonly AttributeType LowercaseYOverBlack = new(AttributeTypeCore.LowercaseYOverBlack, typeof(AttrYLowercaseOverBlack), true,  XyzAndNormalizedOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Xyz, AttributeTag.OverBlack });



        /// <summary>
        /// LabCh is the parent of L, A, B, C and H only. Gloss and AverageGloss below carry the
        /// same ColorCoordinate and Lab tags but have no parent. Only Gloss appears in a pick list,
        /// and only the industrial one.
        /// </summary>
        public static readonly AttributeType LabCh = new(AttributeTypeCore.LabCh, typeof(AttrLabCh));
        /// <summary>
        /// L to H each pass true, name LabCh and carry ColorCoordinate and Lab. Both pick lists
        /// open their coordinate section with exactly these five, in this order, right after the
        /// sample info entries. The tag pair does not mark the group: Gloss, AverageGloss and Lrv
        /// carry the same two tags with no parent. Membership comes from the parent argument, not
        /// from the tags.
        /// </summary>
        public static readonly AttributeType L = new(AttributeTypeCore.L, typeof(AttrL), true,  LabCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });
        public static readonly AttributeType A = new(AttributeTypeCore.A, typeof(AttrA), true,  LabCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });
        public static readonly AttributeType B = new(AttributeTypeCore.B, typeof(AttrB), true,  LabCh,  null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });
        public static readonly AttributeType C = new(AttributeTypeCore.C, typeof(AttrC), true,  LabCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });
        public static readonly AttributeType H = new(AttributeTypeCore.H, typeof(AttrH), true,  LabCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });
        /// <summary>
        /// In the industrial list, Gloss follows H directly and is followed by the haze pair, which
        /// is declared much further down. An array element can be any field declared above the
        /// array, wherever it sits in the file. Gloss passes true with no parameter type, the same
        /// shape as the five LabCh members, so only its null parent keeps it out of that group.
        /// </summary>
        public static readonly AttributeType Gloss = new(AttributeTypeCore.Gloss, typeof(AttrGloss), true,  null, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });
        /// <summary>
        /// AverageGloss passes the same arguments as Gloss apart from the core value and the
        /// implementation type. Among the coordinate entries it is the only average. The difference
        /// entries further down include DeltaGloss but no average of it.
        /// </summary>
        public static readonly AttributeType AverageGloss = new(AttributeTypeCore.AverageGloss, typeof(AttrAverageGloss), true,  null, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });



        /// <summary>
        /// Over-black counterpart of the LabCh group. Each member adds the OverBlack tag, and there
        /// is no over-black gloss entry.
        /// </summary>
        public static readonly AttributeType LabChOverBlack = new(AttributeTypeCore.LabChOverBlack, typeof(AttrLabChOverBlack));
        /// <summary>
        /// These five name LabChOverBlack, pass true and carry the LabCh members' two tags plus
        /// OverBlack. Both pick lists place them immediately after NormalizedY and ahead of the xyz
        /// over-black members. In the lists the coordinates therefore run plain L to H, plain xyz,
        /// over-black L to H, then over-black xyz.
        /// </summary>
        public static readonly AttributeType LOverBlack = new(AttributeTypeCore.LOverBlack, typeof(AttrLOverBlack), true,  LabChOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.OverBlack });
        public static readonly AttributeType AOverBlack = new(AttributeTypeCore.AOverBlack, typeof(AttrAOverBlack), true,  LabChOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.OverBlack });
        public static readonly AttributeType BOverBlack = new(AttributeTypeCore.BOverBlack, typeof(AttrBOverBlack), true,  LabChOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.OverBlack });
        public static readonly AttributeType COverBlack = new(AttributeTypeCore.COverBlack, typeof(AttrCOverBlack), true,  LabChOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.OverBlack });
        public static readonly AttributeType HOverBlack = new(AttributeTypeCore.HOverBlack, typeof(AttrHOverBlack), true,  LabChOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.OverBlack });



        /// <summary>
        /// LabCh99 is a group entry that also owns a parameter type. Both the DIN99 coordinates
        /// below and the DIN99 differences at 440–446 name it as parent, so those differences share
        /// its parameter type. DeltaE99Result at 439 is also a member.
        /// </summary>
        public static readonly AttributeType LabCh99 = new(AttributeTypeCore.LabCh99, typeof(AttrLabCh99), false, null, typeof(ParametersDinE99));
        /// <summary>
        /// These fields share their names with their implementation types: the field AttrL99 is
        /// built from typeof(AttrL99). The two do not collide. Inside typeof, name lookup considers
        /// only types and namespaces, so it finds the type. The bare AttrL99 in the pick lists is
        /// an expression, and simple-name lookup finds this field first. Each member adds Din99 as
        /// a third tag after ColorCoordinate and Lab.
        /// </summary>
        public static readonly AttributeType AttrL99 = new(AttributeTypeCore.AttrL99, typeof(AttrL99), true,  LabCh99, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Din99 });
        public static readonly AttributeType AttrA99 = new(AttributeTypeCore.AttrA99, typeof(AttrA99), true,  LabCh99, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Din99 });
        public static readonly AttributeType AttrB99 = new(AttributeTypeCore.AttrB99, typeof(AttrB99), true,  LabCh99, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Din99 });
        /// <summary>
        /// The root LabCh99 passes false and a parameter type, while each of its five coordinate
        /// members passes true and null for the parameter type. The same root also parents the
        /// Din99 differences further down, so LabCh99 must stay above both the coordinate members
        /// and those differences. If it were moved below either set, every entry it passed would be
        /// built with a null parent.
        /// </summary>
        public static readonly AttributeType AttrC99 = new(AttributeTypeCore.AttrC99, typeof(AttrC99), true,  LabCh99, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Din99 });
        public static readonly AttributeType AttrH99 = new(AttributeTypeCore.AttrH99, typeof(AttrH99), true,  LabCh99, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Din99 });



        /// <summary>
        /// The Hunter group has members for L, a and b only; there are no Hunter C or h entries.
        /// </summary>
        public static readonly AttributeType SelreRelCh = new(AttributeTypeCore.SelreRelCh, typeof(AttrSelreRelCh));
        /// <summary>
        /// The root's name does not follow the Result or group naming that the other coordinate
        /// groups use. Find its members by their parent argument, not by a name pattern. Each
        /// member passes true and carries ColorCoordinate, Lab and Hunter. The Lab tag is shared
        /// with L to H and with the Din99 members, so only the third tag sets these three apart.
        /// </summary>
        public static readonly AttributeType HunterL = new(AttributeTypeCore.HunterL, typeof(AttrHunterL), true,  SelreRelCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Hunter });
        public static readonly AttributeType HunterA = new(AttributeTypeCore.HunterA, typeof(AttrHunterA), true,  SelreRelCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Hunter });
        public static readonly AttributeType HunterB = new(AttributeTypeCore.HunterB, typeof(AttrHunterB), true,  SelreRelCh, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab, AttributeTag.Hunter });



        /// <summary>
        /// StandardRgbResult parents the three channel values and StandardRgbValueInt at 147.
        /// StandardRgbValueInt passes false for the bool where its siblings pass true, and it
        /// appears in neither pick list.
        /// </summary>
        public static readonly AttributeType StandardRgbResult = new(AttributeTypeCore.StandardRgbResult, typeof(AttrStandardRgbResult));
        /// <summary>
        /// R, G and B pass true, carry ColorCoordinate and Rgb, and name StandardRgbResult. Both
        /// pick lists give these three first and then the three over-black channels. The plain and
        /// over-black RGB values therefore stand together in the lists, although their two roots
        /// are declared apart.
        /// </summary>
        public static readonly AttributeType StandardRgbValueR = new(AttributeTypeCore.StandardRgbValueR, typeof(AttrStandardRgbValueR), true,  StandardRgbResult, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb });
        public static readonly AttributeType StandardRgbValueG = new(AttributeTypeCore.StandardRgbValueG, typeof(AttrStandardRgbValueG), true,  StandardRgbResult, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb });
        public static readonly AttributeType StandardRgbValueB = new(AttributeTypeCore.StandardRgbValueB, typeof(AttrStandardRgbValueB), true,StandardRgbResult, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb });

        public static readonly AttributeType StandardRgbValueInt = new(AttributeTypeCore.StandardRgbValueInt, typeof(AttrStandardRgbValueInt), false, StandardRgbResult, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb });


        /// <summary>
        /// Over-black counterpart of StandardRgbResult. It has no integer member.
        /// </summary>
        public static readonly AttributeType StandardRgbResultOverBlack = new(AttributeTypeCore.StandardRgbResultOverBlack, typeof(AttrStandardRgbResultOverBlack));
        /// <summary>
        /// The over-black channels name StandardRgbResultOverBlack and add OverBlack as a third
        /// tag, in the same position as in the other over-black groups. Their root uses the
        /// two-argument form, so it carries no tags, parameter type or parent of its own; only the
        /// members mark themselves as over-black.
        /// </summary>
        public static readonly AttributeType StandardRgbValueROverBlack = new(AttributeTypeCore.StandardRgbValueROverBlack, typeof(AttrStandardRgbValueROverBlack), true,  StandardRgbResultOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb, AttributeTag.OverBlack });
        public static readonly AttributeType StandardRgbValueGOverBlack = new(AttributeTypeCore.StandardRgbValueGOverBlack, typeof(AttrStandardRgbValueGOverBlack), true,  StandardRgbResultOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb, AttributeTag.OverBlack });
        public static readonly AttributeType StandardRgbValueBOverBlack = new(AttributeTypeCore.StandardRgbValueBOverBlack, typeof(AttrStandardRgbValueBOverBlack), true,  StandardRgbResultOverBlack, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Rgb, AttributeTag.OverBlack });

        /// <summary>
        /// Lrv has no parent, yet it shares the ColorCoordinate and Lab tags with the LabCh
        /// members.
        /// </summary>
        public static readonly AttributeType Lrv = new(AttributeTypeCore.Lrv, typeof(AttrLrv), true,  null, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.Lab });


        /// <summary>
        /// These four absolute values carry NoDelta. The matching difference entries at 460–462
        /// carry Delta with the same sub-tag (Contrast, Opacity or Transparency). InverseOpacity
        /// has no delta counterpart.
        /// </summary>
        public static readonly AttributeType Contrast = new(AttributeTypeCore.Contrast, typeof(AttrContrast), true,  null, null,new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Contrast, AttributeTag.NoDelta });
        /// <summary>
        /// Opacity and InverseOpacity carry the same three tags, including the Opacity sub-tag, so
        /// tags cannot tell them apart; only the core value and the implementation type can. All
        /// four values in this block pass true with no parent and no parameter type. Both pick
        /// lists list them together, in declaration order, right after the over-black coordinates.
        /// </summary>
        public static readonly AttributeType Opacity = new(AttributeTypeCore.Opacity, typeof(AttrOpacity), true,  null, null, new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Opacity, AttributeTag.NoDelta });
        public static readonly AttributeType InverseOpacity = new(AttributeTypeCore.InverseOpacity, typeof(AttrInverseOpacity), true,  null, null, new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Opacity, AttributeTag.NoDelta });
        /// <summary>
        /// Transparency is the last absolute value in this block. Both lists follow it directly
        /// with the Din99 coordinates, starting at AttrL99. Its delta counterpart is declared far
        /// below, next to DeltaContrast and DeltaOpacity.
        /// </summary>
        public static readonly AttributeType Transparency = new(AttributeTypeCore.Transparency, typeof(AttrTransparency), true,  null, null, new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Transparency, AttributeTag.NoDelta });



        /// <summary>
        /// MetamerismIndexResult owns ParametersIndexOfMetamerism. Its six members pair each index
        /// with an average, and only MetamerismIndex1 to 3 appear in the pick lists.
        /// </summary>
        public static readonly AttributeType MetamerismIndexResult = new(AttributeTypeCore.MetamerismIndexResult, typeof(AttrMetamerismResultIndex), false, null, typeof(ParametersIndexOfMetamerism));
        /// <summary>
        /// The members alternate index and average: index 1, average 1, index 2, average 2, index
        /// 3, average 3. All six pass true, name MetamerismIndexResult, carry ColorDifference and
        /// Metamerism, and pass null for the parameter type. In both pick lists the three indices
        /// close the automotive section, after the six paint-batch and car-part differences and
        /// before DeltaE.
        /// </summary>
        public static readonly AttributeType MetamerismIndex1 = new(AttributeTypeCore.MetamerismIndex1, typeof(AttrMetamerismIndex1), true,  MetamerismIndexResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Metamerism });
        public static readonly AttributeType AverageMetamerismIndex1 = new(AttributeTypeCore.AverageMetamerismIndex1, typeof(AttrAverageMetamerismIndex1), true,  MetamerismIndexResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Metamerism });
        public static readonly AttributeType MetamerismIndex2 = new(AttributeTypeCore.MetamerismIndex2, typeof(AttrMetamerismIndex2), true,  MetamerismIndexResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Metamerism });
        public static readonly AttributeType AverageMetamerismIndex2 = new(AttributeTypeCore.AverageMetamerismIndex2, typeof(AttrAverageMetamerismIndex2), true,  MetamerismIndexResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Metamerism });
        public static readonly AttributeType MetamerismIndex3 = new(AttributeTypeCore.MetamerismIndex3, typeof(AttrMetamerismIndex3), true,  MetamerismIndexResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Metamerism });
        /// <summary>
        /// A further index would follow the same pattern: one index line and one average line, both
        /// naming MetamerismIndexResult and declared below it, with the index added after
        /// MetamerismIndex3 in each pick list that should offer it.
        /// </summary>
        public static readonly AttributeType AverageMetamerismIndex3 = new(AttributeTypeCore.AverageMetamerismIndex3, typeof(AttrAverageMetamerismIndex3), true,  MetamerismIndexResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Metamerism });


        /// <summary>
        /// None of these three has a parent. The haze pair differs by the Delta tag and the bool
        /// argument, and both haze entries appear only in the industrial pick list.
        /// </summary>
        public static readonly AttributeType GreyScaleIso105A05 = new(AttributeTypeCore.GreyScaleIso105A05, typeof(AttrGreyScaleIso105A05), true,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Scale });
        /// <summary>
        /// GreyScaleIso105A05 pairs ColorDifference with Scale, while the haze pair uses Haze
        /// instead. In the industrial list the haze pair sits among the coordinates, right after
        /// Gloss, although both haze entries are tagged ColorDifference. GreyScaleIso105A05 is in
        /// both lists, directly after DeltaTransparency and ahead of the two Iso105A04 entries.
        /// </summary>
        public static readonly AttributeType CorrelatedHazeAstmD1003Rev11E1 = new(AttributeTypeCore.CorrelatedHazeAstmD1003Rev11E1, typeof(AttrCorrelatedHazeAstmD1003Rev11E1), true,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Haze });
        public static readonly AttributeType DeltaCorrelatedHazeAstmD1003Rev11E1 = new(AttributeTypeCore.DeltaCorrelatedHazeAstmD1003Rev11E1, typeof(AttrDeltaCorrelatedHazeAstmD1003Rev11E1), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Haze, AttributeTag.Delta });



        /// <summary>
        /// The L, a, b and C assessments have no parent. The hue assessment is split into short and
        /// long forms under HAssessmentBase at 186–188.
        /// </summary>
        public static readonly AttributeType LAssessment = new(AttributeTypeCore.LAssessment, typeof(AttrLAssessment), true,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Assessment });
        /// <summary>
        /// The L, a, b and C assessments each pass true with ColorDifference and Assessment and
        /// leave parent and parameter type null. Both pick lists place them right after Lrv and
        /// follow them with HAssessmentShort and HAssessmentLong. The six listed assessments
        /// therefore appear together, even though the hue root is declared between them here.
        /// </summary>
        public static readonly AttributeType AAssessment = new(AttributeTypeCore.AAssessment, typeof(AttrAAssessment), true,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Assessment });
        public static readonly AttributeType BAssessment = new(AttributeTypeCore.BAssessment, typeof(AttrBAssessment), true,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Assessment });
        public static readonly AttributeType CAssessment = new(AttributeTypeCore.CAssessment, typeof(AttrCAssessment), true,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Assessment });


        /// <summary>
        /// HAssessmentBase carries no tags and is in neither pick list. Only its two members are
        /// listed.
        /// </summary>
        public static readonly AttributeType HAssessmentBase = new(AttributeTypeCore.HAssessmentBase, typeof(AttrHAssessmentBase), true);
        /// <summary>
        /// HAssessmentBase passes three arguments, so its parent, parameter type and tags come from
        /// the constructor defaults. Its two members pass all six arguments and use the same two
        /// tags as the L to C assessments. Because the members name HAssessmentBase, it must stay
        /// declared above them; the L to C assessments do not depend on it.
        /// </summary>
        public static readonly AttributeType HAssessmentShort = new(AttributeTypeCore.HAssessmentShort, typeof(AttrHAssessmentShort), true, HAssessmentBase, null, new[] { AttributeTag.ColorDifference, AttributeTag.Assessment });
        /// <summary>
        /// In both lists HAssessmentShort comes before HAssessmentLong, matching declaration order,
        /// and the pair is followed by ParameterAspecularAngle, which opens the automotive entries.
        /// </summary>
        public static readonly AttributeType HAssessmentLong = new(AttributeTypeCore.HAssessmentLong, typeof(AttrHAssessmentLong), true, HAssessmentBase, null, new[] { AttributeTag.ColorDifference, AttributeTag.Assessment });



        /// <summary>
        /// ParameterAspecularAngle is tagged Info only. In both pick lists it sits at the head of
        /// the automotive differences.
        /// </summary>
        public static readonly AttributeType ParameterAspecularAngle = new(AttributeTypeCore.ParameterAspecularAngle, typeof(AttrParameterAspecularAngle), true,  null, null, new[] { AttributeTag.Info });


        /// <summary>
        /// The Part1 entries use the two-argument form, with no parent, parameter type or tags. The
        /// Part2 entries below carry ColorDifference and Automotive. Only DeltaDin6175Part2 and
        /// DeltaDin6175Part2Paintout appear in the pick lists.
        /// </summary>
        public static readonly AttributeType DeltaDin6175Part1 = new(AttributeTypeCore.DeltaDin6175Part1, typeof(AttrDeltaDin6175Part1));
        /// <summary>
        /// The two Part1 entries use the two-argument form, so they do not even pass false for the
        /// bool; every argument after the type comes from the constructor defaults. Part2, its
        /// average and its paintout form pass false and carry ColorDifference and Automotive, the
        /// same tag pair used by the six paint-batch and car-part entries below.
        /// </summary>
        public static readonly AttributeType AverageDeltaDin6175Part1 = new(AttributeTypeCore.AverageDeltaDin6175Part1, typeof(AttrAverageDeltaDin6175Part1));
        public static readonly AttributeType DeltaDin6175Part2 = new(AttributeTypeCore.DeltaDin6175Part2, typeof(AttrDeltaDin6175Part2), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        public static readonly AttributeType AverageDeltaDin6175Part2 = new(AttributeTypeCore.AverageDeltaDin6175Part2, typeof(AttrAverageDeltaDin6175Part2), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        /// <summary>
        /// In both pick lists, Part2 and Part2Paintout follow ParameterAspecularAngle directly and
        /// come before the six paint-batch and car-part entries. AverageDeltaDin6175Part2, declared
        /// between them, is not listed.
        /// </summary>
        public static readonly AttributeType DeltaDin6175Part2Paintout = new(AttributeTypeCore.DeltaDin6175Part2Paintout, typeof(AttrDeltaDin6175Part2Paintout), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });



        /// <summary>
        /// These six split into mean, max and plain values for two sample kinds, paint batches and
        /// car parts. None has a parent, and all six appear in both pick lists.
        /// </summary>
        public static readonly AttributeType DeltaMeanAudi2000PaintBatches = new(AttributeTypeCore.DeltaMeanAudi2000PaintBatches, typeof(AttrDeltaAudi2000MeanPaintBatches), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        /// <summary>
        /// The field names put Mean or Max right after Delta, while the implementation type names
        /// put it after the digits. For example, the mean paint-batch field uses a type whose name
        /// ends in MeanPaintBatches, so a text search on the field name will not find the type. All
        /// six pass false with ColorDifference and Automotive, and both lists keep them in
        /// declaration order.
        /// </summary>
        public static readonly AttributeType DeltaMaxAudi2000PaintBatches = new(AttributeTypeCore.DeltaMaxAudi2000PaintBatches, typeof(AttrDeltaAudi2000MaxPaintBatches), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        public static readonly AttributeType DeltaAudi2000PaintBatches = new(AttributeTypeCore.DeltaAudi2000PaintBatches, typeof(AttrDeltaAudi2000PaintBatches), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        public static readonly AttributeType DeltaMeanAudi2000CarParts = new(AttributeTypeCore.DeltaMeanAudi2000CarParts, typeof(AttrDeltaAudi2000MeanCarParts), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        public static readonly AttributeType DeltaMaxAudi2000CarParts = new(AttributeTypeCore.DeltaMaxAudi2000CarParts, typeof(AttrDeltaAudi2000MaxCarParts), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });
        /// <summary>
        /// The car-part triple mirrors the paint-batch triple line for line: mean, max, then plain.
        /// In both lists the plain car-part entry ends the six and is followed by MetamerismIndex1.
        /// </summary>
        public static readonly AttributeType DeltaAudi2000CarParts = new(AttributeTypeCore.DeltaAudi2000CarParts, typeof(AttrDeltaAudi2000CarParts), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Automotive });



        /// <summary>
        /// These index entries have no parent. AngleSequence carries no tags and is in neither pick
        /// list.
        /// </summary>
        public static readonly AttributeType FlopIndex = new(AttributeTypeCore.FlopIndex, typeof(AttrFlopIndex), true,  null, null, new[] { AttributeTag.Index });
        /// <summary>
        /// FlopIndex and MfxIndex pass true, carry Index as their only tag and have no parent. Both
        /// pick lists place them together after the four jetness entries and before the colour
        /// scale display string, among the index families rather than near where they are declared.
        /// </summary>
        public static readonly AttributeType MfxIndex = new(AttributeTypeCore.MfxIndex, typeof(AttrMfxIndex), true,  null, null, new[] { AttributeTag.Index });
        /// <summary>
        /// AngleSequence passes five arguments and stops before the tags, so its tags come from the
        /// constructor default rather than from an explicit array.
        /// </summary>
        public static readonly AttributeType AngleSequence = new(AttributeTypeCore.AngleSequence, typeof(AttrAngleSequence), true,  null, null);
        /// <summary>
        /// ColorPreview is tagged Info alone and is the second element of both pick lists, right
        /// after TargetPosition, even though TargetPosition is declared many entries below it. Only
        /// an array's own order decides where an entry appears in it.
        /// </summary>
        public static readonly AttributeType ColorPreview = new(AttributeTypeCore.ColorPreview, typeof(AttrColorPreview), true,  null, null, new[] { AttributeTag.Info });
        /// <summary>
        /// SolvotiaColorScaleResult parents only the display string. Only the display string appears
        /// in the pick lists.
        /// </summary>
        public static readonly AttributeType SolvotiaColorScaleResult = new(AttributeTypeCore.SolvotiaColorScaleResult, typeof(AttrSolvotiaColorScaleResult), true,  null, null);
        /// <summary>
        /// The display string is the only member of its root and carries Index and Scale, while the
        /// root passes true with no tags. In both pick lists the display string opens the tint,
        /// whiteness and yellowness run, ahead of TintIndexAstmE313Rev05.
        /// </summary>
        public static readonly AttributeType SolvotiaColorScaleDisplayString = new(AttributeTypeCore.SolvotiaColorScaleDisplayString, typeof(AttrSolvotiaColorScaleDisplayString), true,  SolvotiaColorScaleResult, null, new[] { AttributeTag.Index, AttributeTag.Scale });

        /// <summary>
        /// The tint and whiteness entries pass true, have no parent and pair Index with a family
        /// tag, either Tint or Whiteness. Both pick lists list TintIndexAstmE313Rev05 and then
        /// WhitenessAstmE313Rev96. Neither the delta nor the average whiteness entry is listed.
        /// </summary>
        public static readonly AttributeType TintIndexAstmE313Rev05 = new(AttributeTypeCore.TintIndexAstmE313Rev05, typeof(AttrTintIndexAstmE313Rev05), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Tint });
        public static readonly AttributeType WhitenessAstmE313Rev96 = new(AttributeTypeCore.WhitenessAstmE313Rev96, typeof(AttrWhitenessAstmE313Rev96), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Whiteness });
        /// <summary>
        /// This is the only entry in the run that carries Delta, and it puts Delta first in its tag
        /// array, ahead of Index and Whiteness. It still passes true, as the plain and average
        /// whiteness entries do.
        /// </summary>
        public static readonly AttributeType DeltaWhitenessAstmE313Rev96 = new(AttributeTypeCore.DeltaWhitenessAstmE313Rev96, typeof(AttrDeltaWhitenessAstmE313Rev96), true,  null, null, new[] { AttributeTag.Delta, AttributeTag.Index, AttributeTag.Whiteness });
        public static readonly AttributeType AverageWhitenessAstmE313Rev96 = new(AttributeTypeCore.AverageWhitenessAstmE313Rev96, typeof(AttrAverageWhitenessAstmE313Rev96), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Whiteness });
        public static readonly AttributeType WhitenessBerger = new(AttributeTypeCore.WhitenessBerger, typeof(AttrWhitenessBerger), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Whiteness });
        /// <summary>
        /// Ita shares Index and Whiteness with the whiteness entries and has no parent. In the
        /// industrial list it follows the whiteness entries and is followed by Mi and then
        /// Din55980.
        /// </summary>
        public static readonly AttributeType Ita = new(AttributeTypeCore.Ita, typeof(AttrIta), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Whiteness });
        /// <summary>
        /// MiResult owns ParameterMelaninIndex and is the parent of Mi. Both carry the same Index
        /// and Whiteness tags. Mi and Ita appear only in the industrial pick list.
        /// </summary>
        public static readonly AttributeType MiResult = new(AttributeTypeCore.MiResult, typeof(AttrMiResult), true, null, typeof(ParameterMelaninIndex), new[] { AttributeTag.Index, AttributeTag.Whiteness });
        public static readonly AttributeType Mi = new(AttributeTypeCore.Mi, typeof(AttrMi), true,  MiResult, null, new[] { AttributeTag.Index, AttributeTag.Whiteness });
        /// <summary>
        /// Din55980 carries Index and Whiteness and has no parent. The two pick lists place it
        /// differently. The printing list puts it after AttrBrightnessIso2470, at the end of the
        /// index families; the industrial list puts it after Mi and before the yellowness entries.
        /// Moving it therefore means editing each list separately.
        /// </summary>
        public static readonly AttributeType Din55980 = new(AttributeTypeCore.Din55980, typeof(AttrDin55980), true, null, null, new[] { AttributeTag.Index, AttributeTag.Whiteness });



        /// <summary>
        /// Six entries, one per method revision, each with its own implementation type. Unlike most
        /// fields here, these field names repeat the Attr prefix of their types.
        /// </summary>
        public static readonly AttributeType AttrYellownessAstmD1925Rev70 = new(AttributeTypeCore.AttrYellownessAstmD1925Rev70, typeof(AttrYellownessAstmD1925Rev70), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Yellowness });
        /// <summary>
        /// The six yellowness entries pass true, have no parent and carry Index and Yellowness.
        /// Both pick lists keep them as one block in declaration order: the two D1925 revisions,
        /// then the four E313 revisions. A further revision would need its own core value, its own
        /// implementation type and a slot in each list that should offer it.
        /// </summary>
        public static readonly AttributeType AttrYellownessAstmD1925Rev73 = new(AttributeTypeCore.AttrYellownessAstmD1925Rev73, typeof(AttrYellownessAstmD1925Rev73), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Yellowness });
        public static readonly AttributeType AttrYellownessAstmE313Rev05 = new(AttributeTypeCore.AttrYellownessAstmE313Rev05, typeof(AttrYellownessAstmE313Rev05), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Yellowness });
        public static readonly AttributeType AttrYellownessAstmE313Rev15 = new(AttributeTypeCore.AttrYellownessAstmE313Rev15, typeof(AttrYellownessAstmE313Rev15), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Yellowness });
        public static readonly AttributeType AttrYellownessAstmE313Rev73 = new(AttributeTypeCore.AttrYellownessAstmE313Rev73, typeof(AttrYellownessAstmE313Rev73), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Yellowness });
        /// <summary>
        /// The last yellowness entry shares its revision suffix with WhitenessAstmE313Rev96, but it
        /// is a separate entry with its own type and tags, and the two sit in different blocks of
        /// both pick lists.
        /// </summary>
        public static readonly AttributeType AttrYellownessAstmE313Rev96 = new(AttributeTypeCore.AttrYellownessAstmE313Rev96, typeof(AttrYellownessAstmE313Rev96), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Yellowness });



        /// <summary>
        /// This is the only brightness entry, tagged Index and Brightness. Like the yellowness
        /// fields, it shares its name with its implementation type: typeof resolves the type, and
        /// the bare name in the pick lists resolves this field. Both lists place it directly after
        /// the yellowness block.
        /// </summary>
        public static readonly AttributeType AttrBrightnessIso2470 = new(AttributeTypeCore.AttrBrightnessIso2470, typeof(AttrBrightnessIso2470), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Brightness });



        /// <summary>
        /// StrengthRelated and Strength carry identical tags. Only Strength owns a parameter type,
        /// and that type is ParametersStrengthRelated. Neither has a parent, and both pick lists
        /// put Strength before StrengthRelated.
        /// </summary>
        public static readonly AttributeType StrengthRelated = new(AttributeTypeCore.StrengthRelated, typeof(AttrStrengthRelated), true,  null, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        /// <summary>
        /// No entry in this file names Strength as parent, so the parameter type it passes belongs
        /// to this one entry. StrengthRelated, with identical tags, passes none. The strength
        /// method blocks below use neither as root; each hangs from its own Result entry or, in one
        /// block, from its wavelength entry.
        /// </summary>
        public static readonly AttributeType Strength = new(AttributeTypeCore.Strength, typeof(AttrStrength), true,  null, typeof(ParametersStrengthRelated), new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });




        /// <summary>
        /// Each strength method below follows the same layout under a Result entry: colour
        /// strength, delta colour strength, correction factor, whitebase strength, delta whitebase
        /// strength and whitebase correction factor. The two delta members pass false and carry the
        /// Delta tag. Tags on the other members vary from block to block, so copy tags from the
        /// block being mirrored. Both pick lists list each block's members in this same order.
        /// </summary>
        public static readonly AttributeType StrengthIso787Dash26Result = new(AttributeTypeCore.StrengthIso787Dash26Result, typeof(AttrStrengthIso787Dash26Result));
        /// <summary>
        /// In this block, as in every strength block, the colour strength and whitebase strength
        /// pass true, while both delta members and both correction factors pass false. Here the two
        /// correction factors reuse the fourth tag of the value they follow: ColorStrength for the
        /// first, WhiteBaseStrength for the second. Each correction factor therefore carries the
        /// same four tags as its strength value.
        /// </summary>
        public static readonly AttributeType StrengthIso787Dash26ColorStrength = new(AttributeTypeCore.StrengthIso787Dash26ColorStrength, typeof(AttrStrengthIso787Dash26ColorStrength), true,  StrengthIso787Dash26Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        /// <summary>
        /// The delta members swap NoDelta for Delta and change the fourth tag to its delta form,
        /// DeltaColorStrength or DeltaWhiteBaseStrength, while keeping StrengthAndDepth and
        /// Strength in front. These two are the only members of the block that carry Delta.
        /// </summary>
        public static readonly AttributeType StrengthIso787Dash26DeltaColorStrength = new(AttributeTypeCore.StrengthIso787Dash26DeltaColorStrength, typeof(AttrStrengthIso787Dash26DeltaColorStrength), false,  StrengthIso787Dash26Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthIso787Dash26CorrectionFactor = new(AttributeTypeCore.StrengthIso787Dash26CorrectionFactor, typeof(AttrStrengthIso787Dash26CorrectionFactor), false,  StrengthIso787Dash26Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthIso787Dash26WhitebaseStrength = new(AttributeTypeCore.StrengthIso787Dash26WhitebaseStrength, typeof(AttrStrengthIso787Dash26WhitebaseStrength), true,  StrengthIso787Dash26Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthIso787Dash26DeltaWhitebaseStrength = new(AttributeTypeCore.StrengthIso787Dash26DeltaWhitebaseStrength, typeof(AttrStrengthIso787Dash26DeltaWhitebaseStrength), false,  StrengthIso787Dash26Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        /// <summary>
        /// The whitebase correction factor passes false and uses WhiteBaseStrength as its fourth
        /// tag. It therefore differs from StrengthIso787Dash26WhitebaseStrength only in the bool,
        /// the core value and the implementation type.
        /// </summary>
        public static readonly AttributeType StrengthIso787Dash26WhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthIso787Dash26WhitebaseCorrectionFactor, typeof(AttrStrengthIso787Dash26WhitebaseCorrectionFactor), false,  StrengthIso787Dash26Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        
        

        /// <summary>
        /// Member for member, this block passes the same bool and tag arguments as the Iso787Dash26
        /// block, including ColorStrength and WhiteBaseStrength on the correction factors. Copying
        /// a member from that block means changing the field name, the core value, the
        /// implementation type and the parent, which must be StrengthDin55986Result.
        /// </summary>
        public static readonly AttributeType StrengthDin55986Result = new(AttributeTypeCore.StrengthDin55986Result, typeof(AttrStrengthDin55986Result));
        public static readonly AttributeType StrengthDin55986ColorStrength = new(AttributeTypeCore.StrengthDin55986ColorStrength, typeof(AttrStrengthDin55986ColorStrength), true,  StrengthDin55986Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthDin55986DeltaColorStrength = new(AttributeTypeCore.StrengthDin55986DeltaColorStrength, typeof(AttrStrengthDin55986DeltaColorStrength), false,  StrengthDin55986Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthDin55986CorrectionFactor = new(AttributeTypeCore.StrengthDin55986CorrectionFactor, typeof(AttrStrengthDin55986CorrectionFactor), false,  StrengthDin55986Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthDin55986WhitebaseStrength = new(AttributeTypeCore.StrengthDin55986WhitebaseStrength, typeof(AttrStrengthDin55986WhitebaseStrength), true,  StrengthDin55986Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthDin55986DeltaWhitebaseStrength = new(AttributeTypeCore.StrengthDin55986DeltaWhitebaseStrength, typeof(AttrStrengthDin55986DeltaWhitebaseStrength), false,  StrengthDin55986Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        /// <summary>
        /// This member closes the Din55986 block. Both lists give its six members in this order,
        /// directly after the Iso787Dash26 block and before the next strength block.
        /// </summary>
        public static readonly AttributeType StrengthDin55986WhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthDin55986WhitebaseCorrectionFactor, typeof(AttrStrengthDin55986WhitebaseCorrectionFactor), false,  StrengthDin55986Result, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// This block tags its two correction factors with CorrectionFactor and
        /// WhiteBaseCorrectionFactor. The other strength blocks reuse ColorStrength or
        /// WhiteBaseStrength for those members.
        /// </summary>
        public static readonly AttributeType StrengthRalletecResult = new(AttributeTypeCore.StrengthRalletecResult, typeof(AttrStrengthRalletecResult));
        /// <summary>
        /// In this block the whitebase members are named WhitebaseColorStrength and
        /// WhitebaseDeltaColorStrength, where the other blocks use WhitebaseStrength and
        /// DeltaWhitebaseStrength, so a search on the usual member names will miss them. Their tags
        /// still follow the usual pattern: WhiteBaseStrength on the first, and Delta with
        /// DeltaWhiteBaseStrength on the second.
        /// </summary>
        public static readonly AttributeType StrengthRalletecColorStrength = new(AttributeTypeCore.StrengthRalletecColorStrength, typeof(AttrStrengthRalletecColorStrength), true,  StrengthRalletecResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthRalletecDeltaColorStrength = new(AttributeTypeCore.StrengthRalletecDeltaColorStrength, typeof(AttrStrengthRalletecDeltaColorStrength), false,  StrengthRalletecResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthRalletecCorrectionFactor = new(AttributeTypeCore.StrengthRalletecCorrectionFactor, typeof(AttrStrengthRalletecCorrectionFactor), false,  StrengthRalletecResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.CorrectionFactor });
        public static readonly AttributeType StrengthRalletecWhitebaseColorStrength = new(AttributeTypeCore.StrengthRalletecWhitebaseColorStrength, typeof(AttrStrengthRalletecWhitebaseColorStrength), true,  StrengthRalletecResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthRalletecWhitebaseDeltaColorStrength = new(AttributeTypeCore.StrengthRalletecWhitebaseDeltaColorStrength, typeof(AttrStrengthRalletecWhitebaseDeltaColorStrength), false,  StrengthRalletecResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        public static readonly AttributeType StrengthRalletecWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthRalletecWhitebaseCorrectionFactor, typeof(AttrStrengthRalletecWhitebaseCorrectionFactor), false,  StrengthRalletecResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseCorrectionFactor });



        /// <summary>
        /// This block adds StrengthLambdaMaxWavelength, which carries an extra Wavelength tag. Both
        /// pick lists place it after the correction factor.
        /// </summary>
        public static readonly AttributeType StrengthLambdaMaxResult = new(AttributeTypeCore.StrengthLambdaMaxResult, typeof(AttrStrengthLambdaMaxResult));
        /// <summary>
        /// With its wavelength member this block has seven members rather than the usual six, but
        /// its root is still a two-argument Result entry. The wavelength member passes true, as the
        /// strength values do, while the correction factors pass false.
        /// </summary>
        public static readonly AttributeType StrengthLambdaMaxColorStrength = new(AttributeTypeCore.StrengthLambdaMaxColorStrength, typeof(AttrStrengthLambdaMaxColorStrength), true,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthLambdaMaxDeltaColorStrength = new(AttributeTypeCore.StrengthLambdaMaxDeltaColorStrength, typeof(AttrStrengthLambdaMaxDeltaColorStrength), false,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthLambdaMaxCorrectionFactor = new(AttributeTypeCore.StrengthLambdaMaxCorrectionFactor, typeof(AttrStrengthLambdaMaxCorrectionFactor), false,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthLambdaMaxWavelength = new(AttributeTypeCore.StrengthLambdaMaxWavelength, typeof(AttrStrengthLambdaMaxWavelength), true,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength, AttributeTag.Wavelength });
        public static readonly AttributeType StrengthLambdaMaxWhitebaseStrength = new(AttributeTypeCore.StrengthLambdaMaxWhitebaseStrength, typeof(AttrStrengthLambdaMaxWhitebaseStrength), true,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthLambdaMaxDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthLambdaMaxDeltaWhitebaseStrength, typeof(AttrStrengthLambdaMaxDeltaWhitebaseStrength), false,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        /// <summary>
        /// The whitebase correction factor here uses the usual WhiteBaseStrength tag, so the
        /// wavelength member is the only one whose tags differ from the standard strength layout.
        /// </summary>
        public static readonly AttributeType StrengthLambdaMaxWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthLambdaMaxWhitebaseCorrectionFactor, typeof(AttrStrengthLambdaMaxWhitebaseCorrectionFactor), false,  StrengthLambdaMaxResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// In this block the wavelength entry is the root. It owns ParametersStrengthLambdaUser and
        /// is declared first because the seven entries after it, StrengthLambdaUserResult included,
        /// all name it as parent. Every other strength block hangs its members from a Result entry
        /// instead.
        /// </summary>
        public static readonly AttributeType StrengthLambdaUserWavelength = new(AttributeTypeCore.StrengthLambdaUserWavelength, typeof(AttrStrengthLambdaUserWavelength), false, null, typeof(ParametersStrengthLambdaUser), new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength, AttributeTag.Wavelength });
        /// <summary>
        /// Here the Result entry is a member rather than the group root. It carries no tags and
        /// appears in neither pick list.
        /// </summary>
        public static readonly AttributeType StrengthLambdaUserResult = new(AttributeTypeCore.StrengthLambdaUserResult, typeof(AttrStrengthLambdaUserResult), false,  StrengthLambdaUserWavelength, null);
        /// <summary>
        /// The six members after StrengthLambdaUserResult follow the usual strength layout and
        /// bools, but all of them name the wavelength root as parent. Both pick lists give that
        /// root the slot the wavelength member takes in the LambdaMax block, between the correction
        /// factor and the whitebase strength. The root is listed there, while
        /// StrengthLambdaUserResult is not.
        /// </summary>
        public static readonly AttributeType StrengthLambdaUserColorStrength = new(AttributeTypeCore.StrengthLambdaUserColorStrength, typeof(AttrStrengthLambdaUserColorStrength), true,  StrengthLambdaUserWavelength, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthLambdaUserDeltaColorStrength = new(AttributeTypeCore.StrengthLambdaUserDeltaColorStrength, typeof(AttrStrengthLambdaUserDeltaColorStrength), false,  StrengthLambdaUserWavelength, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthLambdaUserCorrectionFactor = new(AttributeTypeCore.StrengthLambdaUserCorrectionFactor, typeof(AttrStrengthLambdaUserCorrectionFactor), false,  StrengthLambdaUserWavelength, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthLambdaUserWhitebaseStrength = new(AttributeTypeCore.StrengthLambdaUserWhitebaseStrength, typeof(AttrStrengthLambdaUserWhitebaseStrength), true,  StrengthLambdaUserWavelength, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthLambdaUserDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthLambdaUserDeltaWhitebaseStrength, typeof(AttrStrengthLambdaUserDeltaWhitebaseStrength), false,  StrengthLambdaUserWavelength, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        /// <summary>
        /// This is the last LambdaUser member. Like the others it names the wavelength root, so
        /// none of this block's members hangs from StrengthLambdaUserResult.
        /// </summary>
        public static readonly AttributeType StrengthLambdaUserWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthLambdaUserWhitebaseCorrectionFactor, typeof(AttrStrengthLambdaUserWhitebaseCorrectionFactor), false,  StrengthLambdaUserWavelength, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// The StrengthX, StrengthY, StrengthZ, Sum and Wsum blocks repeat the Iso787Dash26 pattern
        /// exactly: a two-argument Result entry, then six members with the same bool and tag
        /// arguments in the same order. Between blocks, only the core values, the implementation
        /// types and the parent each member names differ.
        /// </summary>
        public static readonly AttributeType StrengthXResult = new(AttributeTypeCore.StrengthXResult, typeof(AttrStrengthXResult));
        public static readonly AttributeType StrengthXColorStrength = new(AttributeTypeCore.StrengthXColorStrength, typeof(AttrStrengthXColorStrength), true,  StrengthXResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthXDeltaColorStrength = new(AttributeTypeCore.StrengthXDeltaColorStrength, typeof(AttrStrengthXDeltaColorStrength), false,  StrengthXResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthXCorrectionFactor = new(AttributeTypeCore.StrengthXCorrectionFactor, typeof(AttrStrengthXCorrectionFactor), false,  StrengthXResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthXWhitebaseStrength = new(AttributeTypeCore.StrengthXWhitebaseStrength, typeof(AttrStrengthXWhitebaseStrength), true,  StrengthXResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthXDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthXDeltaWhitebaseStrength, typeof(AttrStrengthXDeltaWhitebaseStrength), false,  StrengthXResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        public static readonly AttributeType StrengthXWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthXWhitebaseCorrectionFactor, typeof(AttrStrengthXWhitebaseCorrectionFactor), false,  StrengthXResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// Each member here names StrengthYResult. A member copied from the StrengthX block with
        /// its parent left as StrengthXResult would compile and join the wrong group without any
        /// other sign.
        /// </summary>
        public static readonly AttributeType StrengthYResult = new(AttributeTypeCore.StrengthYResult, typeof(AttrStrengthYResult));
        public static readonly AttributeType StrengthYColorStrength = new(AttributeTypeCore.StrengthYColorStrength, typeof(AttrStrengthYColorStrength), true,  StrengthYResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthYDeltaColorStrength = new(AttributeTypeCore.StrengthYDeltaColorStrength, typeof(AttrStrengthYDeltaColorStrength), false,  StrengthYResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthYCorrectionFactor = new(AttributeTypeCore.StrengthYCorrectionFactor, typeof(AttrStrengthYCorrectionFactor), false,  StrengthYResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthYWhitebaseStrength = new(AttributeTypeCore.StrengthYWhitebaseStrength, typeof(AttrStrengthYWhitebaseStrength), true,  StrengthYResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthYDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthYDeltaWhitebaseStrength, typeof(AttrStrengthYDeltaWhitebaseStrength), false,  StrengthYResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        public static readonly AttributeType StrengthYWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthYWhitebaseCorrectionFactor, typeof(AttrStrengthYWhitebaseCorrectionFactor), false,  StrengthYResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// This is the same six-member pattern under StrengthZResult. Both pick lists keep these
        /// blocks in declaration order after the LambdaUser block.
        /// </summary>
        public static readonly AttributeType StrengthZResult = new(AttributeTypeCore.StrengthZResult, typeof(AttrStrengthZResult));
        public static readonly AttributeType StrengthZColorStrength = new(AttributeTypeCore.StrengthZColorStrength, typeof(AttrStrengthZColorStrength), true,  StrengthZResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthZDeltaColorStrength = new(AttributeTypeCore.StrengthZDeltaColorStrength, typeof(AttrStrengthZDeltaColorStrength), false,  StrengthZResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthZCorrectionFactor = new(AttributeTypeCore.StrengthZCorrectionFactor, typeof(AttrStrengthZCorrectionFactor), false,  StrengthZResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthZWhitebaseStrength = new(AttributeTypeCore.StrengthZWhitebaseStrength, typeof(AttrStrengthZWhitebaseStrength), true,  StrengthZResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthZDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthZDeltaWhitebaseStrength, typeof(AttrStrengthZDeltaWhitebaseStrength), false,  StrengthZResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        public static readonly AttributeType StrengthZWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthZWhitebaseCorrectionFactor, typeof(AttrStrengthZWhitebaseCorrectionFactor), false,  StrengthZResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// The Sum block uses the same six-member layout and the same arguments as the StrengthX,
        /// StrengthY and StrengthZ blocks, under StrengthSumResult.
        /// </summary>
        public static readonly AttributeType StrengthSumResult = new(AttributeTypeCore.StrengthSumResult, typeof(AttrStrengthSumResult));
        public static readonly AttributeType StrengthSumColorStrength = new(AttributeTypeCore.StrengthSumColorStrength, typeof(AttrStrengthSumColorStrength), true,  StrengthSumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthSumDeltaColorStrength = new(AttributeTypeCore.StrengthSumDeltaColorStrength, typeof(AttrStrengthSumDeltaColorStrength), false,  StrengthSumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthSumCorrectionFactor = new(AttributeTypeCore.StrengthSumCorrectionFactor, typeof(AttrStrengthSumCorrectionFactor), false,  StrengthSumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthSumWhitebaseStrength = new(AttributeTypeCore.StrengthSumWhitebaseStrength, typeof(AttrStrengthSumWhitebaseStrength), true,  StrengthSumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthSumDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthSumDeltaWhitebaseStrength, typeof(AttrStrengthSumDeltaWhitebaseStrength), false,  StrengthSumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        public static readonly AttributeType StrengthSumWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthSumWhitebaseCorrectionFactor, typeof(AttrStrengthSumWhitebaseCorrectionFactor), false,  StrengthSumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// Wsum is the last strength block. In both pick lists its six members are followed by
        /// ColorDepthCorrectionFactor and then the jetness entries.
        /// </summary>
        public static readonly AttributeType StrengthWsumResult = new(AttributeTypeCore.StrengthWsumResult, typeof(AttrStrengthWsumResult));
        public static readonly AttributeType StrengthWsumColorStrength = new(AttributeTypeCore.StrengthWsumColorStrength, typeof(AttrStrengthWsumColorStrength), true,  StrengthWsumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthWsumDeltaColorStrength = new(AttributeTypeCore.StrengthWsumDeltaColorStrength, typeof(AttrStrengthWsumDeltaColorStrength), false,  StrengthWsumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaColorStrength });
        public static readonly AttributeType StrengthWsumCorrectionFactor = new(AttributeTypeCore.StrengthWsumCorrectionFactor, typeof(AttrStrengthWsumCorrectionFactor), false,  StrengthWsumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.ColorStrength });
        public static readonly AttributeType StrengthWsumWhitebaseStrength = new(AttributeTypeCore.StrengthWsumWhitebaseStrength, typeof(AttrStrengthWsumWhitebaseStrength), true,  StrengthWsumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });
        public static readonly AttributeType StrengthWsumDeltaWhitebaseStrength = new(AttributeTypeCore.StrengthWsumDeltaWhitebaseStrength, typeof(AttrStrengthWsumDeltaWhitebaseStrength), false,  StrengthWsumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.Delta, AttributeTag.DeltaWhiteBaseStrength });
        public static readonly AttributeType StrengthWsumWhitebaseCorrectionFactor = new(AttributeTypeCore.StrengthWsumWhitebaseCorrectionFactor, typeof(AttrStrengthWsumWhitebaseCorrectionFactor), false,  StrengthWsumResult, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.Strength, AttributeTag.NoDelta, AttributeTag.WhiteBaseStrength });



        /// <summary>
        /// The jetness entries have no parent. Both pick lists put the verbal undertone assessment
        /// ahead of the three numeric values.
        /// </summary>
        public static readonly AttributeType JetnessDm = new(AttributeTypeCore.JetnessDm, typeof(AttrJetnessDm), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Jetness });
        /// <summary>
        /// All four jetness entries pass true, carry Index and Jetness, and have no parent. The
        /// tags therefore do not set the verbal assessment apart from the three numeric values;
        /// only the core value and the type do.
        /// </summary>
        public static readonly AttributeType JetnessMc = new(AttributeTypeCore.JetnessMc, typeof(AttrJetnessMc), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Jetness });
        public static readonly AttributeType JetnessMy = new(AttributeTypeCore.JetnessMy, typeof(AttrJetnessMy), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Jetness });
        public static readonly AttributeType JetnessVerbalDmUndertoneAssessment = new(AttributeTypeCore.JetnessVerbalDmUndertoneAssessment, typeof(AttrJetnessVerbalDmUndertoneAssessment), true,  null, null, new[] { AttributeTag.Index, AttributeTag.Jetness });



        /// <summary>
        /// These two name ColorInconstancyResult as parent. That is why the group entry is declared
        /// at the top of the class rather than next to them.
        /// </summary>
        public static readonly AttributeType ColorInconstancyValue = new(AttributeTypeCore.ColorInconstancyValue, typeof(AttrColorInconstancyValue), true,  ColorInconstancyResult, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.ColorInconstancy });
        /// <summary>
        /// Both members pass true and carry ColorCoordinate and ColorInconstancy. Both pick lists
        /// place them directly after the over-black RGB channels, at the end of the coordinate
        /// families and before Lrv.
        /// </summary>
        public static readonly AttributeType ColorInconstancyIlluminant = new(AttributeTypeCore.ColorInconstancyIlluminant, typeof(AttrColorInconstancyIlluminant), true,  ColorInconstancyResult, null, new[] { AttributeTag.ColorCoordinate, AttributeTag.ColorInconstancy });
        /// <summary>
        /// The plain differences and their aggregates have no parent. The sum, max and average
        /// aggregates carry only ColorDifference, while DeltaL to DeltaH, their averages and
        /// DeltaGloss add Lab.
        /// </summary>
        public static readonly AttributeType DeltaE = new(AttributeTypeCore.DeltaE, typeof(AttrDeltaE), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        /// <summary>
        /// DeltaE and the aggregates that follow it pass false. SumDeltaE is built with
        /// AttrSumMeasurementDeltaE, so its field name lacks the Measurement that the type name
        /// carries, while MaxMeasurementDeltaE and AverageMeasurementDeltaE keep it in both names.
        /// Of these aggregates only MaxMeasurementDeltaE is listed; both lists place it near the
        /// end of the difference entries.
        /// </summary>
        public static readonly AttributeType SumDeltaE = new(AttributeTypeCore.SumDeltaE, typeof(AttrSumMeasurementDeltaE), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType MaxMeasurementDeltaE = new(AttributeTypeCore.MaxMeasurementDeltaE, typeof(AttrMaxMeasurementDeltaE), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType MaxSequenceDeltaE = new(AttributeTypeCore.MaxSequenceDeltaE, typeof(AttrMaxSequenceDeltaE), false,  null, null, new[] { AttributeTag.ColorDifference });
        /// <summary>
        /// The measurement, sequence and sample averages are separate entries with the same single
        /// tag and the same bool. Only the field names and types record which average each entry
        /// is, and none of the three is in either pick list.
        /// </summary>
        public static readonly AttributeType AverageMeasurementDeltaE = new(AttributeTypeCore.AverageMeasurementDeltaE, typeof(AttrAverageMeasurementDeltaE), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType AverageSequenceDeltaE = new(AttributeTypeCore.AverageSequenceDeltaE, typeof(AttrAverageSequenceDeltaE), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType AverageSampleDeltaE = new(AttributeTypeCore.AverageSampleDeltaE, typeof(AttrAverageSampleDeltaE), false,  null, null, new[] { AttributeTag.ColorDifference });
        /// <summary>
        /// Per-ink aggregates for cyan, magenta, yellow and black. Of these, only the four ΔE
        /// averages appear in a pick list, and only in the printing one.
        /// </summary>
        public static readonly AttributeType AverageDeltaECyan = new(AttributeTypeCore.AverageDeltaECyan, typeof(AttrAverageDeltaECyan), false,  null, null, new[] { AttributeTag.ColorDifference });
        /// <summary>
        /// The per-ink averages follow a fixed ink order: cyan, magenta, yellow, black. The
        /// printing list keeps that order and places all four after StainingScaleRatingIso105A04
        /// and before MaxMeasurementDeltaE.
        /// </summary>
        public static readonly AttributeType AverageDeltaEMagenta = new(AttributeTypeCore.AverageDeltaEMagenta, typeof(AttrAverageDeltaEMagenta), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType AverageDeltaEYellow = new(AttributeTypeCore.AverageDeltaEYellow, typeof(AttrAverageDeltaEYellow), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType AverageDeltaEBlack = new(AttributeTypeCore.AverageDeltaEBlack, typeof(AttrAverageDeltaEBlack), false,  null, null, new[] { AttributeTag.ColorDifference });
        /// <summary>
        /// The four per-ink sums repeat the averages' bool, parent and tag arguments in the same
        /// ink order, but none of them is an element of either pick list.
        /// </summary>
        public static readonly AttributeType SumDeltaECyan = new(AttributeTypeCore.SumDeltaECyan, typeof(AttrSumDeltaECyan), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType SumDeltaEMagenta = new(AttributeTypeCore.SumDeltaEMagenta, typeof(AttrSumDeltaEMagenta), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType SumDeltaEYellow = new(AttributeTypeCore.SumDeltaEYellow, typeof(AttrSumDeltaEYellow), false,  null, null, new[] { AttributeTag.ColorDifference });
        public static readonly AttributeType SumDeltaEBlack = new(AttributeTypeCore.SumDeltaEBlack, typeof(AttrSumDeltaEBlack), false,  null, null, new[] { AttributeTag.ColorDifference });
        /// <summary>
        /// Each plain difference is followed by its average, from DeltaL with AverageDeltaL through
        /// DeltaH with AverageDeltaH. All of them pass false, carry ColorDifference and Lab, and
        /// have no parent. Both pick lists take only the plain forms, listing DeltaE and then
        /// DeltaL to DeltaH in declaration order.
        /// </summary>
        public static readonly AttributeType DeltaL = new(AttributeTypeCore.DeltaL, typeof(AttrDeltaL), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType AverageDeltaL = new(AttributeTypeCore.AverageDeltaL, typeof(AttrAverageDeltaL), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType DeltaA = new(AttributeTypeCore.DeltaA, typeof(AttrDeltaA), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType AverageDeltaA = new(AttributeTypeCore.AverageDeltaA, typeof(AttrAverageDeltaA), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType DeltaB = new(AttributeTypeCore.DeltaB, typeof(AttrDeltaB), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType AverageDeltaB = new(AttributeTypeCore.AverageDeltaB, typeof(AttrAverageDeltaB), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType DeltaC = new(AttributeTypeCore.DeltaC, typeof(AttrDeltaC), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType AverageDeltaC = new(AttributeTypeCore.AverageDeltaC, typeof(AttrAverageDeltaC), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType DeltaH = new(AttributeTypeCore.DeltaH, typeof(AttrDeltaH), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        public static readonly AttributeType AverageDeltaH = new(AttributeTypeCore.AverageDeltaH, typeof(AttrAverageDeltaH), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        /// <summary>
        /// DeltaGloss has no average entry in this file. It is listed only in the industrial list,
        /// directly after DeltaH, just as Gloss follows H among the industrial coordinates.
        /// </summary>
        public static readonly AttributeType DeltaGloss = new(AttributeTypeCore.DeltaGloss, typeof(AttrDeltaGloss), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab });
        /// <summary>
        /// The per-ink hue-difference averages carry no tags and are in neither pick list.
        /// </summary>
        public static readonly AttributeType AverageDeltaHCyan = new(AttributeTypeCore.AverageDeltaHCyan, typeof(AttrAverageDeltaHCyan), false,  null, null);
        public static readonly AttributeType AverageDeltaHMagenta = new(AttributeTypeCore.AverageDeltaHMagenta, typeof(AttrAverageDeltaHMagenta), false,  null, null);
        public static readonly AttributeType AverageDeltaHYellow = new(AttributeTypeCore.AverageDeltaHYellow, typeof(AttrAverageDeltaHYellow), false,  null, null);
        public static readonly AttributeType AverageDeltaHBlack = new(AttributeTypeCore.AverageDeltaHBlack, typeof(AttrAverageDeltaHBlack), false,  null, null);
        /// <summary>
        /// DeltaXyzResult groups the XYZ and xy differences. Lowercase x and y have no average
        /// counterparts.
        /// </summary>
        public static readonly AttributeType DeltaXyzResult = new(AttributeTypeCore.DeltaXyzResult, typeof(AttrDeltaXYZxy));
        /// <summary>
        /// Unlike DeltaL to DeltaH, which have no parent, these differences name DeltaXyzResult,
        /// and the plain and average forms still alternate. DeltaX, DeltaY and DeltaZ follow DeltaH
        /// in the printing list and DeltaGloss in the industrial list.
        /// </summary>
        public static readonly AttributeType DeltaX = new(AttributeTypeCore.DeltaX, typeof(AttrDeltaX), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        public static readonly AttributeType AverageDeltaX = new(AttributeTypeCore.AverageDeltaX, typeof(AttrAverageDeltaX), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        public static readonly AttributeType DeltaY = new(AttributeTypeCore.DeltaY, typeof(AttrDeltaY), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        public static readonly AttributeType AverageDeltaY = new(AttributeTypeCore.AverageDeltaY, typeof(AttrAverageDeltaY), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        public static readonly AttributeType DeltaZ = new(AttributeTypeCore.DeltaZ, typeof(AttrDeltaZ), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        public static readonly AttributeType AverageDeltaZ = new(AttributeTypeCore.AverageDeltaZ, typeof(AttrAverageDeltaZ), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        /// <summary>
        /// The lowercase differences are built from types named XLowercase and YLowercase, while
        /// the fields say LowercaseX and LowercaseY. Both pick lists place them after DeltaZ and
        /// before DeltaE2000DeltaE.
        /// </summary>
        public static readonly AttributeType DeltaLowercaseX = new(AttributeTypeCore.DeltaLowercaseX, typeof(AttrDeltaXLowercase), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        public static readonly AttributeType DeltaLowercaseY = new(AttributeTypeCore.DeltaLowercaseY, typeof(AttrDeltaYLowercase), false,  DeltaXyzResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Xyz });
        /// <summary>
        /// CmcResult owns ParametersCmc. DeltaECmc and the CMC differences below name it as parent.
        /// </summary>
        public static readonly AttributeType CmcResult = new(AttributeTypeCore.CmcResult, typeof(AttrCmcResult), true, null, typeof(ParametersCmc));
        /// <summary>
        /// The CMC members pass false, carry ColorDifference and Cmc, and pass null for the
        /// parameter type, leaving ParametersCmc on CmcResult alone. Both pick lists list
        /// DeltaECmc, DeltaLCmc, DeltaCCmc and DeltaHCmc; AverageDeltaECmc is in neither list.
        /// </summary>
        public static readonly AttributeType DeltaECmc = new(AttributeTypeCore.DeltaECmc, typeof(AttrCmcDeltaE), false,  CmcResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cmc });
        public static readonly AttributeType AverageDeltaECmc = new(AttributeTypeCore.AverageDeltaECmc, typeof(AttrAverageCmcDeltaE), false,  CmcResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cmc });
        public static readonly AttributeType DeltaLCmc = new(AttributeTypeCore.DeltaLCmc, typeof(AttrCmcDeltaL), false,  CmcResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cmc });
        public static readonly AttributeType DeltaCCmc = new(AttributeTypeCore.DeltaCCmc, typeof(AttrCmcDeltaC), false,  CmcResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cmc });
        /// <summary>
        /// The CMC group has ΔL, ΔC and ΔH members and no ΔA or ΔB. The lists give them in this L,
        /// C, H order after DeltaECmc.
        /// </summary>
        public static readonly AttributeType DeltaHCmc = new(AttributeTypeCore.DeltaHCmc, typeof(AttrCmcDeltaH), false,  CmcResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cmc });
        
        public static readonly AttributeType AdjustedCmcResult = new(AttributeTypeCore.AdjustedCmcResult, typeof(AttrAdjustedCmcResult));
        /// <summary>
        /// AdjustedDeltaECmc is listed only in the printing list, right after DeltaHCmc and before
        /// the Cie94 entries.
        /// </summary>
        public static readonly AttributeType AdjustedDeltaECmc = new(AttributeTypeCore.AdjustedDeltaECmc, typeof(AttrAdjustedCmcDeltaE), false,  CmcResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cmc });



        /// <summary>
        /// DeltaE2000Result owns ParametersDeltaE2000. Lines 418–420, with the 00 suffix, are
        /// separate entries from 415–417 with their own implementation types, and both sets appear
        /// in both pick lists.
        /// </summary>
        public static readonly AttributeType DeltaE2000Result = new(AttributeTypeCore.DeltaE2000Result, typeof(AttrDeltaE2000Result), false, null , typeof(ParametersDeltaE2000));
        /// <summary>
        /// All eight ΔE2000 members pass false, carry ColorDifference and Cie2000, and have no
        /// parameter type. AverageDeltaE2000DeltaE is the only member left out of both pick lists.
        /// The others are listed in declaration order, the plain prime entries first and the 00
        /// entries after them.
        /// </summary>
        public static readonly AttributeType DeltaE2000DeltaE = new(AttributeTypeCore.DeltaE2000DeltaE, typeof(AttrDeltaE2000DeltaE), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType AverageDeltaE2000DeltaE = new(AttributeTypeCore.AverageDeltaE2000DeltaE, typeof(AttrAverageDeltaE2000DeltaE), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType DeltaE2000DeltaLPrime = new(AttributeTypeCore.DeltaE2000DeltaLPrime, typeof(AttrDeltaE2000DeltaLPrime), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType DeltaE2000DeltaCPrime = new(AttributeTypeCore.DeltaE2000DeltaCPrime, typeof(AttrDeltaE2000DeltaCPrime), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType DeltaE2000DeltaHPrime = new(AttributeTypeCore.DeltaE2000DeltaHPrime, typeof(AttrDeltaE2000DeltaHPrime), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        /// <summary>
        /// The implementation type names of the 00 entries use a different suffix from the field
        /// names, so a single search term will not find both field and type. In both lists the 00
        /// entries keep the L, C, H order of the plain prime entries.
        /// </summary>
        public static readonly AttributeType DeltaE2000DeltaLPrime00 = new(AttributeTypeCore.DeltaE2000DeltaLPrime00, typeof(AttrDeltaE2000DeltaLPrimeSpectromagic), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType DeltaE2000DeltaCPrime00 = new(AttributeTypeCore.DeltaE2000DeltaCPrime00, typeof(AttrDeltaE2000DeltaCPrimeSpectromagic), false, DeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType DeltaE2000DeltaHPrime00 = new(AttributeTypeCore.DeltaE2000DeltaHPrime00, typeof(AttrDeltaE2000DeltaHPrimeSpectromagic), false, DeltaE2000Result , null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        /// <summary>
        /// AdjustedDeltaE2000Result is declared between members of the ΔE2000 group because
        /// AdjustedDeltaE2000DeltaE on 423 names it as parent. It must stay above 423.
        /// </summary>
        public static readonly AttributeType AdjustedDeltaE2000Result = new(AttributeTypeCore.AdjustedDeltaE2000Result, typeof(AttrAdjustedDeltaE2000Result));
        
        /// <summary>
        /// AdjustedDeltaE2000DeltaE passes false with the same two tags as the ΔE2000 members. It
        /// is listed only in the printing list, after DeltaE2000DeltaHPrime00 and before the three
        /// printing entries.
        /// </summary>
        public static readonly AttributeType AdjustedDeltaE2000DeltaE = new(AttributeTypeCore.AdjustedDeltaE2000DeltaE, typeof(AttrAdjustedDeltaE2000DeltaE), false,  AdjustedDeltaE2000Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        /// <summary>
        /// These three name DeltaE2000DeltaE as parent, and DeltaE2000DeltaE is itself a member of
        /// DeltaE2000Result. That makes a three-level chain, so these lines must stay below 413.
        /// All three appear only in the printing pick list.
        /// </summary>
        public static readonly AttributeType DeltaE2000DeltaEForPrintingProcessColors = new(AttributeTypeCore.DeltaE2000DeltaEForPrintingProcessColors, typeof(AttrDeltaE2000DeltaEForPrintingProcessColors), false, DeltaE2000DeltaE, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        /// <summary>
        /// The three printing entries carry the same two tags as DeltaE2000DeltaE, their parent, so
        /// the tags do not separate them from it; only the core values and types do.
        /// </summary>
        public static readonly AttributeType DeltaE2000DeltaEForPrintingSpotColors = new(AttributeTypeCore.DeltaE2000DeltaEForPrintingSpotColors, typeof(AttrDeltaE2000DeltaEForPrintingSpotColors), false, DeltaE2000DeltaE, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });
        public static readonly AttributeType DeltaE2000DeltaEForPrintingSubstrates = new(AttributeTypeCore.DeltaE2000DeltaEForPrintingSubstrates, typeof(AttrDeltaE2000DeltaEForPrintingSubstrates), false, DeltaE2000DeltaE, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie2000 });



        /// <summary>
        /// DeltaE94Result owns ParametersDeltaE94 and parents the five CIE94 values.
        /// </summary>
        public static readonly AttributeType DeltaE94Result = new(AttributeTypeCore.DeltaE94Result, typeof(AttrDeltaE94Result), false, null, typeof(ParametersDeltaE94));
        /// <summary>
        /// The Cie94 group has ΔE, its average, ΔL, ΔC and ΔH, with no a or b members and no prime
        /// variants. All five pass false with ColorDifference and Cie94. The average is left out of
        /// both pick lists, and the other four follow the CMC entries.
        /// </summary>
        public static readonly AttributeType DeltaE94DeltaE = new(AttributeTypeCore.DeltaE94DeltaE, typeof(AttrDeltaE94DeltaE), false, DeltaE94Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie94 });
        public static readonly AttributeType AverageDeltaE94DeltaE = new(AttributeTypeCore.AverageDeltaE94DeltaE, typeof(AttrAverageDeltaE94DeltaE), false, DeltaE94Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie94 });
        public static readonly AttributeType DeltaE94DeltaL = new(AttributeTypeCore.DeltaE94DeltaL, typeof(AttrDeltaE94DeltaL), false, DeltaE94Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie94 });
        public static readonly AttributeType DeltaE94DeltaC = new(AttributeTypeCore.DeltaE94DeltaC, typeof(AttrDeltaE94DeltaC), false, DeltaE94Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie94 });
        public static readonly AttributeType DeltaE94DeltaH = new(AttributeTypeCore.DeltaE94DeltaH, typeof(AttrDeltaE94DeltaH), false, DeltaE94Result, null, new[] { AttributeTag.ColorDifference, AttributeTag.Cie94 });



        /// <summary>
        /// The DIN99 differences name LabCh99 as parent, not DeltaE99Result. They therefore sit
        /// under the same entry, and the same ParametersDinE99, as the DIN99 coordinates at
        /// 127–131. DeltaE99Result is itself a member of LabCh99, and no entry names it as parent.
        /// </summary>
        public static readonly AttributeType DeltaE99Result = new(AttributeTypeCore.DeltaE99Result, typeof(AttrDinE99Result), false, LabCh99);
        /// <summary>
        /// DeltaE99Result passes four arguments, so its parameter type and tags come from the
        /// constructor defaults. The seven entries after it pass false with ColorDifference and
        /// Din99. They share only the Din99 tag with the Din99 coordinates, which also carry
        /// ColorCoordinate and Lab. The average is in neither pick list; the other six follow the
        /// Cie94 entries.
        /// </summary>
        public static readonly AttributeType DeltaE99DeltaE = new(AttributeTypeCore.DeltaE99DeltaE, typeof(AttrDinE99DeltaE), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });
        public static readonly AttributeType AverageDeltaE99DeltaE = new(AttributeTypeCore.AverageDeltaE99DeltaE, typeof(AttrAverageDinE99DeltaE), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });
        public static readonly AttributeType DeltaE99DeltaL = new(AttributeTypeCore.DeltaE99DeltaL, typeof(AttrDinE99DeltaL), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });
        /// <summary>
        /// Unlike the Cie94 group, this group has ΔA and ΔB members as well as ΔC and ΔH, and both
        /// lists give all five component differences in declaration order.
        /// </summary>
        public static readonly AttributeType DeltaE99DeltaA = new(AttributeTypeCore.DeltaE99DeltaA, typeof(AttrDinE99DeltaA), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });
        public static readonly AttributeType DeltaE99DeltaB = new(AttributeTypeCore.DeltaE99DeltaB, typeof(AttrDinE99DeltaB), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });
        public static readonly AttributeType DeltaE99DeltaC = new(AttributeTypeCore.DeltaE99DeltaC, typeof(AttrDinE99DeltaC), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });
        public static readonly AttributeType DeltaE99DeltaH = new(AttributeTypeCore.DeltaE99DeltaH, typeof(AttrDinE99DeltaH), false, LabCh99, null, new[] { AttributeTag.ColorDifference, AttributeTag.Din99 });



        /// <summary>
        /// The Hunter difference group has no parameter type. The Fmc2 entries at 456–457 stand
        /// alone, and only DeltaEFmc2 is in the pick lists.
        /// </summary>
        public static readonly AttributeType DeltaEHunterResult = new(AttributeTypeCore.DeltaEHunterResult, typeof(AttrHunterDeltaResult), false, null, null);
        /// <summary>
        /// Each member passes false and carries ColorDifference, Lab and Hunter, the
        /// difference-side match of the Hunter coordinate tags. Their root passes false and null
        /// for both parent and parameter type. The average is in neither pick list, and the other
        /// four follow the Din99 differences.
        /// </summary>
        public static readonly AttributeType DeltaEHunterDeltaE = new(AttributeTypeCore.DeltaEHunterDeltaE, typeof(AttrHunterDeltaE), false, DeltaEHunterResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab, AttributeTag.Hunter });
        public static readonly AttributeType AverageDeltaEHunterDeltaE = new(AttributeTypeCore.AverageDeltaEHunterDeltaE, typeof(AttrAverageHunterDeltaE), false, DeltaEHunterResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab, AttributeTag.Hunter });
        public static readonly AttributeType DeltaEHunterDeltaL = new(AttributeTypeCore.DeltaEHunterDeltaL, typeof(AttrHunterDeltaL), false, DeltaEHunterResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab, AttributeTag.Hunter });
        public static readonly AttributeType DeltaEHunterDeltaA = new(AttributeTypeCore.DeltaEHunterDeltaA, typeof(AttrHunterDeltaA), false, DeltaEHunterResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab, AttributeTag.Hunter });
        public static readonly AttributeType DeltaEHunterDeltaB = new(AttributeTypeCore.DeltaEHunterDeltaB, typeof(AttrHunterDeltaB), false, DeltaEHunterResult, null, new[] { AttributeTag.ColorDifference, AttributeTag.Lab, AttributeTag.Hunter });
        /// <summary>
        /// The two Fmc2 entries pass false, carry ColorDifference and Fmc2, and have no parent. In
        /// both lists DeltaEFmc2 ends the run of ΔE-family differences, directly before
        /// DeltaContrast.
        /// </summary>
        public static readonly AttributeType DeltaEFmc2 = new(AttributeTypeCore.DeltaEFmc2, typeof(AttrFmc2DeltaE), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Fmc2 });
        public static readonly AttributeType AverageDeltaEFmc2 = new(AttributeTypeCore.AverageDeltaEFmc2, typeof(AttrAverageFmc2DeltaE), false, null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Fmc2 });


        /// <summary>
        /// Delta counterparts of Contrast, Opacity and Transparency at 158–161. They carry Delta in
        /// place of NoDelta.
        /// </summary>
        public static readonly AttributeType DeltaContrast = new(AttributeTypeCore.DeltaContrast, typeof(AttrDeltaContrast), false,  null, null, new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Contrast, AttributeTag.Delta });
        /// <summary>
        /// The delta entries keep TransparencyContrastOpacity and the sub-tag of their absolute
        /// value, and they pass false where the absolute values pass true. Both lists give
        /// DeltaContrast, DeltaOpacity and DeltaTransparency together right after DeltaEFmc2. With
        /// no InverseOpacity delta, the lists hold three delta entries against four absolute ones.
        /// </summary>
        public static readonly AttributeType DeltaOpacity = new(AttributeTypeCore.DeltaOpacity, typeof(AttrDeltaOpacity), false,  null, null, new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Opacity, AttributeTag.Delta });
        public static readonly AttributeType DeltaTransparency = new(AttributeTypeCore.DeltaTransparency, typeof(AttrDeltaTransparency), false,  null, null, new[] { AttributeTag.TransparencyContrastOpacity, AttributeTag.Transparency, AttributeTag.Delta });



        /// <summary>
        /// Of these eight, only WeightedDeltaL, WeightedDeltaCh and their averages appear, and only
        /// in the printing pick list.
        /// </summary>
        public static readonly AttributeType WeightedDeltaL = new(AttributeTypeCore.WeightedDeltaL, typeof(AttrWeightedDeltaL), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        /// <summary>
        /// All eight pass false, have no parent and carry PrintingIndustry, ColorDifference and
        /// Delta, in that order. The printing list gives WeightedDeltaL and WeightedDeltaCh first
        /// and then their averages, placed after ToneSpread near the end of the printing-specific
        /// entries.
        /// </summary>
        public static readonly AttributeType WeightedDeltaCh = new(AttributeTypeCore.WeightedDeltaCh, typeof(AttrWeightedDeltaCh), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        public static readonly AttributeType DeltaCh = new(AttributeTypeCore.DeltaCh, typeof(AttrDeltaCh), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        public static readonly AttributeType AverageDeltaCh = new(AttributeTypeCore.AverageDeltaCh, typeof(AttrAverageDeltaCh), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        public static readonly AttributeType AverageWeightedDeltaL = new(AttributeTypeCore.AverageWeightedDeltaL, typeof(AttrAverageWeightedDeltaL), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        public static readonly AttributeType AverageWeightedDeltaCh = new(AttributeTypeCore.AverageWeightedDeltaCh, typeof(AttrAverageWeightedDeltaCh), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        public static readonly AttributeType MaxWeightedDeltaL = new(AttributeTypeCore.MaxWeightedDeltaL, typeof(AttrMaxWeightedDeltaL), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        public static readonly AttributeType MaxWeightedDeltaCh = new(AttributeTypeCore.MaxWeightedDeltaCh, typeof(AttrMaxWeightedDeltaCh), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.ColorDifference, AttributeTag.Delta });
        
        
        
        /// <summary>
        /// DeltaEGreyScaleIso105A04 is a value in its own right and also the parent of
        /// StainingScaleRatingIso105A04, so it must stay above 478. Both of them, together with
        /// GreyScaleIso105A05, appear in both pick lists.
        /// </summary>
        public static readonly AttributeType DeltaEGreyScaleIso105A04 = new(AttributeTypeCore.DeltaEGreyScaleIso105A04, typeof(AttrDeltaEGreyScaleIso105A04), false,  null, null, new[] { AttributeTag.ColorDifference, AttributeTag.Scale });
        public static readonly AttributeType StainingScaleRatingIso105A04 = new(AttributeTypeCore.StainingScaleRatingIso105A04, typeof(AttrStainingScaleRatingIso105A04), false,  DeltaEGreyScaleIso105A04, null, new[] { AttributeTag.ColorDifference, AttributeTag.Scale });
        /// <summary>
        /// The pass/fail counts and percentages carry no tags and no parent, and none appears in
        /// the pick lists.
        /// </summary>
        public static readonly AttributeType NumberOfPassedMeasurements = new(AttributeTypeCore.NumberOfPassedMeasurements, typeof(AttrNumberOfPassedMeasurements), true,  null, null);
        /// <summary>
        /// The counts and percentages come in two sets of three, measurements first and then
        /// sequences. Each set runs passed count, failed count, passed percentage. All six pass
        /// true and leave parent and parameter type null.
        /// </summary>
        public static readonly AttributeType NumberOfFailedMeasurements = new(AttributeTypeCore.NumberOfFailedMeasurements, typeof(AttrNumberOfFailedMeasurements), true,  null, null);
        public static readonly AttributeType PercentOfPassedMeasurements = new(AttributeTypeCore.PercentOfPassedMeasurements, typeof(AttrPercentOfPassedMeasurements), true,  null, null);
        public static readonly AttributeType NumberOfPassedSequences = new(AttributeTypeCore.NumberOfPassedSequences, typeof(AttrNumberOfPassedSequences), true,  null, null);
        public static readonly AttributeType NumberOfFailedSequences = new(AttributeTypeCore.NumberOfFailedSequences, typeof(AttrNumberOfFailedSequences), true,  null, null);
        public static readonly AttributeType PercentOfPassedSequences = new(AttributeTypeCore.PercentOfPassedSequences, typeof(AttrPercentOfPassedSequences), true,  null, null);
        /// <summary>
        /// Both spectrum entries stay out of the pick lists. The adjusted spectrum owns
        /// ParameterSpectrumAdjustement, spelled as the type is.
        /// </summary>
        public static readonly AttributeType SpectrumOverwhite = new(AttributeTypeCore.SpectrumOverwhite, typeof(AttrSpectrum), true,  null, null);
        /// <summary>
        /// Both spectrum entries pass true and leave the tags to the default. The plain entry is
        /// built with AttrSpectrum, whose name lacks Overwhite, and the adjusted one with
        /// AttrExtraAdjustedSpectrum, so neither type name matches its field name.
        /// </summary>
        public static readonly AttributeType AdjustedSpectrumOverwhite = new(AttributeTypeCore.AdjustedSpectrumOverwhite, typeof(AttrExtraAdjustedSpectrum), true,  null, typeof(ParameterSpectrumAdjustement));



        /// <summary>
        /// ToneValueIncreaseResult owns ParametersDotGain and parents only ToneValueIncrease.
        /// DeltaToneValueIncrease owns ParameterDeltaTvi instead. The averages and the target have
        /// neither a parent nor a parameter type.
        /// </summary>
        public static readonly AttributeType ToneValueIncreaseResult = new(AttributeTypeCore.ToneValueIncreaseResult, typeof(AttrTviResult), true, null, typeof(ParametersDotGain));
        /// <summary>
        /// The tone value entries carry PrintingIndustry and DotGain, with Delta on the two delta
        /// forms and NoDelta on the rest. The printing list holds DeltaToneValueIncrease,
        /// ToneValueIncrease and TargetToneValueIncrease, in that order, after Din55980. The root
        /// and both averages are not listed, and the industrial list holds none of these entries.
        /// </summary>
        public static readonly AttributeType DeltaToneValueIncrease = new(AttributeTypeCore.DeltaToneValueIncrease, typeof(AttrDeltaTvi), false, null, typeof(ParameterDeltaTvi), new[] { AttributeTag.PrintingIndustry, AttributeTag.DotGain, AttributeTag.Delta });
        public static readonly AttributeType AverageDeltaToneValueIncrease = new(AttributeTypeCore.AverageDeltaToneValueIncrease, typeof(AttrAverageDeltaTvi), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.DotGain, AttributeTag.Delta });
        public static readonly AttributeType ToneValueIncrease = new(AttributeTypeCore.ToneValueIncrease, typeof(AttrTviValue), false, ToneValueIncreaseResult, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.DotGain, AttributeTag.NoDelta });
        public static readonly AttributeType AverageToneValueIncrease = new(AttributeTypeCore.AverageToneValueIncrease, typeof(AttrAverageTviValue), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.DotGain, AttributeTag.NoDelta });
        /// <summary>
        /// TargetToneValueIncrease passes false and NoDelta with no parameter type. In the printing
        /// list it ends the tone value run, just before DensityStatusECmyk.
        /// </summary>
        public static readonly AttributeType TargetToneValueIncrease = new(AttributeTypeCore.TargetToneValueIncrease, typeof(AttrTargetTvi), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.DotGain, AttributeTag.NoDelta });



        /// <summary>
        /// Neither downtime entry has tags. The parameter type for downtime cost belongs to
        /// CostOfJobSetupDowntime at 84.
        /// </summary>
        public static readonly AttributeType JobSetupDowntime = new(AttributeTypeCore.JobSetupDowntime, typeof(AttrJobSetupDowntime), true, null, null);
        /// <summary>
        /// The downtime pair passes true with no parent, no parameter type and no tags, and neither
        /// entry is an element of a pick list.
        /// </summary>
        public static readonly AttributeType TargetSetupDowntime = new(AttributeTypeCore.TargetSetupDowntime, typeof(AttrTargetSetupDowntime), true, null, null);



        /// <summary>
        /// RightFirstTime stands alone: it passes true, leaves parent and parameter type null,
        /// takes no tags and is in neither pick list.
        /// </summary>
        public static readonly AttributeType RightFirstTime = new(AttributeTypeCore.RightFirstTime, typeof(AttrRightFirstTime), true, null, null);



        /// <summary>
        /// SpotColorToneValue and TargetSpotColorToneValue each own a parameter type, ParameterSctv
        /// and ParameterTargetSctv. The average, increase and delta variants own none.
        /// </summary>
        public static readonly AttributeType SpotColorToneValue = new(AttributeTypeCore.SpotColorToneValue, typeof(AttrSpotColorToneValue), false, null, typeof(ParameterSctv), new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The spot colour entries carry PrintingIndustry and Density, with Delta added on the two
        /// delta forms. The printing list holds SpotColorToneValue, DeltaSpotColorToneValue and
        /// TargetSpotColorToneValue, after the undertone entries and before MidToneSpread. The
        /// averages and the increase pair are not listed.
        /// </summary>
        public static readonly AttributeType AverageSpotColorToneValue = new(AttributeTypeCore.AverageSpotColorToneValue, typeof(AttrAverageSpotColorToneValue), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The increase pair passes true, while the plain, average, delta and target values pass
        /// false, even though all of them share the same first two tags.
        /// </summary>
        public static readonly AttributeType SpotColorToneValueIncrease = new(AttributeTypeCore.SpotColorToneValueIncrease, typeof(AttrSpotColorToneValueIncrease), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType AverageSpotColorToneValueIncrease = new(AttributeTypeCore.AverageSpotColorToneValueIncrease, typeof(AttrAverageSpotColorToneValueIncrease), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DeltaSpotColorToneValue = new(AttributeTypeCore.DeltaSpotColorToneValue, typeof(AttrDeltaSpotColorToneValue), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType AverageDeltaSpotColorToneValue = new(AttributeTypeCore.AverageDeltaSpotColorToneValue ,typeof(AttrAverageDeltaSpotColorToneValue), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType TargetSpotColorToneValue = new(AttributeTypeCore.TargetSpotColorToneValue, typeof(AttrTargetSctv), false, null, typeof(ParameterTargetSctv), new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The spread entries add Density to PrintingIndustry and pass true. Only MidToneSpread and
        /// ToneSpread are listed, and only in the printing list, right after
        /// TargetSpotColorToneValue.
        /// </summary>
        public static readonly AttributeType MidToneSpread = new(AttributeTypeCore.MidToneSpread, typeof(AttrMidToneSpread), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType AverageMidToneSpread = new(AttributeTypeCore.AverageMidToneSpread, typeof(AttrAverageMidToneSpread), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType ToneSpread = new(AttributeTypeCore.ToneSpread, typeof(AttrToneSpread), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType AverageToneSpread = new(AttributeTypeCore.AverageToneSpread, typeof(AttrAverageToneSpread), true, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The brilliance entries carry PrintingIndustry alone, none of them has the Delta tag, and
        /// none is listed. The plain and average forms pass true; the two delta forms pass false.
        /// </summary>
        public static readonly AttributeType BrillianceIndex = new(AttributeTypeCore.BrillianceIndex, typeof(AttrBrillianceIndex), true, null, null, new[] { AttributeTag.PrintingIndustry });
        public static readonly AttributeType AverageBrillianceIndex = new(AttributeTypeCore.AverageBrillianceIndex, typeof(AttrAverageBrillianceIndex), true, null, null, new[] { AttributeTag.PrintingIndustry });
        public static readonly AttributeType DeltaBrillianceIndex = new(AttributeTypeCore.DeltaBrillianceIndex, typeof(AttrDeltaBrillianceIndex), false, null, null, new[] { AttributeTag.PrintingIndustry });
        public static readonly AttributeType AverageDeltaBrillianceIndex = new(AttributeTypeCore.AverageDeltaBrillianceIndex, typeof(AttrAverageDeltaBrillianceIndex), false, null, null, new[] { AttributeTag.PrintingIndustry });



        /// <summary>
        /// Density, DeltaDensity and DeltaDensityLambdaMax own parameter types; the other density
        /// entries own none. Density entries appear only in the printing pick list.
        /// </summary>
        public static readonly AttributeType DensityStatusECmyk = new(AttributeTypeCore.DensityStatusECmyk, typeof(AttrDensityStatusECmyk), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The density entries pair a Cmyk form with a Value form for status E, status T and DIN,
        /// and the printing list keeps each pair together in that order. AverageDensityStatusEValue
        /// is declared between the status E and status T pairs and is not listed.
        /// </summary>
        public static readonly AttributeType DensityStatusEValue = new(AttributeTypeCore.DensityStatusEValue, typeof(AttrDensityStatusEValue), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType AverageDensityStatusEValue = new(AttributeTypeCore.AverageDensityStatusEValue, typeof(AttrAverageDensityStatusEValue), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DensityStatusTCmyk = new(AttributeTypeCore.DensityStatusTCmyk, typeof(AttrDensityStatusTCmyk), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DensityStatusTValue = new(AttributeTypeCore.DensityStatusTValue, typeof(AttrDensityStatusTValue), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DensityDinCmyk = new(AttributeTypeCore.DensityDinCmyk, typeof(AttrDensityDinCmyk), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DensityDinValue = new(AttributeTypeCore.DensityDinValue, typeof(AttrDensityDinValue), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The printing list orders these as DensityLambdaMaxWavelength, DensityLambdaMaxValue,
        /// ManualDensityLambdaMax and then DensityManual, although DensityManual is declared before
        /// ManualDensityLambdaMax.
        /// </summary>
        public static readonly AttributeType DensityLambdaMaxWavelength = new(AttributeTypeCore.DensityLambdaMaxWavelength, typeof(AttrDensityLambdaMaxWavelength), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DensityLambdaMaxValue = new(AttributeTypeCore.DensityLambdaMaxValue, typeof(AttrDensityLambdaMaxValue), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// Density passes its own parameter type, yet neither it nor AverageDensity is an element
        /// of either pick list.
        /// </summary>
        public static readonly AttributeType Density = new(AttributeTypeCore.Density, typeof(AttrDensity), true, null, typeof(ParameterDensity), new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType AverageDensity = new(AttributeTypeCore.AverageDensity, typeof(AttrAverageDensity), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// The delta part of the printing list runs DeltaDensityIsoE, DeltaDensityIsoT,
        /// DeltaDensityDin, DeltaDensityLambdaMax and DeltaDensityManual; DeltaDensity and
        /// AverageDeltaDensity are not listed. DeltaDensity, AverageDeltaDensity and
        /// DeltaDensityManual pass true, while DeltaDensityLambdaMax, DeltaDensityDin and the Iso
        /// deltas pass false.
        /// </summary>
        public static readonly AttributeType DeltaDensity = new(AttributeTypeCore.DeltaDensity, typeof(AttrDeltaDensity), true, null, typeof(ParameterDeltaDensity), new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType AverageDeltaDensity = new(AttributeTypeCore.AverageDeltaDensity, typeof(AttrAverageDeltaDensity), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType DensityManual = new(AttributeTypeCore.DensityManual, typeof(AttrDensityManual), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        public static readonly AttributeType DeltaDensityManual = new(AttributeTypeCore.DeltaDensityManual, typeof(AttrDeltaDensityManual), true,  null, null,new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType ManualDensityLambdaMax = new(AttributeTypeCore.ManualDensityLambdaMax, typeof(AttrDensityLambdaMaxManual), true,  null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density });
        /// <summary>
        /// DeltaDensityLambdaMax passes its own parameter type, while DeltaDensityDin and the four
        /// Iso entries below pass none.
        /// </summary>
        public static readonly AttributeType DeltaDensityLambdaMax = new(AttributeTypeCore.DeltaDensityLambdaMax, typeof(AttrDeltaDensityLambdaMax), false, null, typeof(ParameterDeltaDensityLambdaMax), new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType DeltaDensityDin = new(AttributeTypeCore.DeltaDensityDin, typeof(AttrDeltaDensityDin), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        /// <summary>
        /// The IsoT and IsoE fields here and below are implemented by the AnsiT and AnsiE types.
        /// Search for both spellings when tracing one of these entries.
        /// </summary>
        public static readonly AttributeType DeltaDensityIsoT = new(AttributeTypeCore.DeltaDensityIsoT, typeof(AttrDeltaDensityAnsiT), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        /// <summary>
        /// Neither Iso average is listed. In the printing list DeltaDensityIsoE comes before
        /// DeltaDensityIsoT, the reverse of their declaration order.
        /// </summary>
        public static readonly AttributeType AverageDeltaDensityIsoT = new(AttributeTypeCore.AverageDeltaDensityIsoT, typeof(AttrAverageDeltaDensityAnsiT), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType DeltaDensityIsoE = new(AttributeTypeCore.DeltaDensityIsoE, typeof(AttrDeltaDensityAnsiE), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
        public static readonly AttributeType AverageDeltaDensityIsoE = new(AttributeTypeCore.AverageDeltaDensityIsoE, typeof(AttrAverageDeltaDensityAnsiE), false, null, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Density, AttributeTag.Delta });
       


        /// <summary>
        /// ActualColorDepthLevel owns ParametersColorDepthLevel and parents
        /// ColorDepthCorrectionFactor. Only the factor appears in the pick lists.
        /// </summary>
        public static readonly AttributeType ActualColorDepthLevel = new(AttributeTypeCore.ActualColorDepthLevel, typeof(AttrActualColorDepthLevel), true, null, typeof(ParametersColorDepthLevel));
        /// <summary>
        /// ColorDepthCorrectionFactor carries StrengthAndDepth, NoDelta, CorrectionFactor and
        /// Depth, without the Strength tag the strength members carry. It passes true, as does its
        /// root. Both lists place it after the last strength block and before the jetness entries.
        /// </summary>
        public static readonly AttributeType ColorDepthCorrectionFactor = new(AttributeTypeCore.ColorDepthCorrectionFactor, typeof(AttrColorDepthCorrectionFactor), true,  ActualColorDepthLevel, null, new[] { AttributeTag.StrengthAndDepth, AttributeTag.NoDelta, AttributeTag.CorrectionFactor, AttributeTag.Depth });

        
        /// <summary>
        /// Each of these two roots owns its own parameter type. The correction and delta entries
        /// hang under the first root, and the undertone delta and level hang under the second. All
        /// four members appear only in the printing pick list.
        /// </summary>
        public static readonly AttributeType SmartmatchResult = new(AttributeTypeCore.SmartmatchResult, typeof(AttrSmartmatchResult), true, null, typeof(ParametersSmartmatchDelta));
        /// <summary>
        /// Both roots pass true and their own parameter types. They are declared ahead of all four
        /// members because each member names one of them.
        /// </summary>
        public static readonly AttributeType SmartmatchUndertoneResult = new(AttributeTypeCore.SmartmatchUndertoneResult, typeof(AttrSmartmatchUndertoneResult), true, null, typeof(ParametersSmartmatchUndertoneDelta));
        public static readonly AttributeType SmartmatchCorrection = new(AttributeTypeCore.SmartmatchCorrection, typeof(AttrSmartmatchCorrection), false,  SmartmatchResult, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Smartmatch });
        /// <summary>
        /// The four members pass false with PrintingIndustry and Smartmatch. The printing list
        /// places them after DeltaDensityManual, in the order delta, correction, undertone delta,
        /// undertone level, so the first two are swapped relative to declaration.
        /// </summary>
        public static readonly AttributeType SmartmatchDelta = new(AttributeTypeCore.SmartmatchDelta, typeof(AttrSmartmatchDelta), false,  SmartmatchResult, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Smartmatch });
        public static readonly AttributeType SmartmatchUndertoneDelta = new(AttributeTypeCore.SmartmatchUndertoneDelta, typeof(AttrSmartmatchUndertoneDelta), false,  SmartmatchUndertoneResult, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Smartmatch });
        public static readonly AttributeType SmartmatchUndertoneLevel = new(AttributeTypeCore.SmartmatchUndertoneLevel, typeof(AttrSmartmatchUndertoneLevel), false,  SmartmatchUndertoneResult, null, new[] { AttributeTag.PrintingIndustry, AttributeTag.Smartmatch });



        /// <summary>
        /// The pass/fail and scoring entries have no parent, no parameter type and no tags. The
        /// option arrays at 678–684 choose from them. AllActiveLimitsPassed,
        /// JobSequenceEvaluationPassed, JobEvaluationPassed, JobPassed, MeasEvalScore,
        /// JobSeqEvalScore, JobEvalScore and JobScore are in none of those arrays.
        /// </summary>
        public static readonly AttributeType AllActiveLimitsPassed = new(AttributeTypeCore.AllActiveLimitsPassed, typeof(AttrAllActiveLimitsPassed), false,  null, null);
        public static readonly AttributeType JobSequenceEvaluationPassed = new(AttributeTypeCore.JobSequenceEvaluationPassed, typeof(AttrJobSequenceEvalPassed), false,  null, null);
        public static readonly AttributeType AllMeasurementsPassed = new(AttributeTypeCore.AllMeasurementsPassed, typeof(AttrAllMeasurementsPassed), false,  null, null);
        public static readonly AttributeType JobEvaluationPassed = new(AttributeTypeCore.JobEvaluationPassed, typeof(AttrJobEvalPassed), false,  null, null);
        /// <summary>
        /// AllSequencesPassed, LastSequencePassed and the two statistical entries make up the four
        /// elements of JobEvalPassedFailedOptions. AllMeasurementsPassed, declared above, is the
        /// only element of SequencePassedFailedOptions.
        /// </summary>
        public static readonly AttributeType AllSequencesPassed = new(AttributeTypeCore.AllSequencesPassed, typeof(AttrAllSequencesPassed), false,  null, null);
        public static readonly AttributeType AllSequencesAndActiveStatisticalLimitsPassed = new(AttributeTypeCore.AllSequencesAndActiveStatisticalLimitsPassed, typeof(AttrAllSequencesAndActiveStatisticalLimitsPassed), false,  null, null);
        /// <summary>
        /// AllActiveStatisticalLimitsPassed is built with AttrAllStatisticalLimitsPassed, whose
        /// name lacks Active, so the field and its type need separate searches.
        /// </summary>
        public static readonly AttributeType AllActiveStatisticalLimitsPassed = new(AttributeTypeCore.AllActiveStatisticalLimitsPassed, typeof(AttrAllStatisticalLimitsPassed), false,  null, null);
        public static readonly AttributeType LastSequencePassed = new(AttributeTypeCore.LastSequencePassed, typeof(AttrLastSequencePassed), false,  null, null);
        public static readonly AttributeType JobPassed = new(AttributeTypeCore.JobPassed, typeof(AttrJobPassed), false,  null, null);
        /// <summary>
        /// AllJobEvalPassed is the only element of JobPassedFailedOptions.
        /// </summary>
        public static readonly AttributeType AllJobEvalPassed = new(AttributeTypeCore.AllJobEvalPassed, typeof(AttrAllJobEvalPassed), false,  null, null);
        public static readonly AttributeType MeasEvalScore = new(AttributeTypeCore.MeasEvalScore, typeof(AttrMeasEvalScore), false,  null, null);
        /// <summary>
        /// The field name is spelled Penality, while its implementation type,
        /// AttrMeasEvalPenaltyScoring, is spelled Penalty. A text search for one spelling will not
        /// find the other. MeasurementEvalScoringOptions at 681 refers to the field.
        /// </summary>
        public static readonly AttributeType MeasEvalPenalityScoring = new(AttributeTypeCore.MeasEvalPenalityScoring, typeof(AttrMeasEvalPenaltyScoring), false,  null, null);
        public static readonly AttributeType JobSeqEvalScore = new(AttributeTypeCore.JobSeqEvalScore, typeof(AttrJobSeqEvalScore), false,  null, null);
        /// <summary>
        /// Each scoring level pairs a score entry with an average-scoring entry. For the sequence,
        /// job evaluation and job levels, only the average-scoring entry goes into that level's
        /// options array; at the measurement level the penalty entry takes that place.
        /// </summary>
        public static readonly AttributeType JobSeqEvalAverageScoring = new(AttributeTypeCore.JobSeqEvalAverageScoring, typeof(AttrJobSeqEvalAverageScoring), false,  null, null);
        public static readonly AttributeType JobEvalScore = new(AttributeTypeCore.JobEvalScore, typeof(AttrJobEvalScore), false,  null, null);
        public static readonly AttributeType JobEvalAverageScoring = new(AttributeTypeCore.JobEvalAverageScoring, typeof(AttrJobEvalAverageScoring), false,  null, null);
        public static readonly AttributeType JobScore = new(AttributeTypeCore.JobScore, typeof(AttrJobScore), false,  null, null);
        /// <summary>
        /// JobAverageScoring is the only element of JobScoringOptions.
        /// </summary>
        public static readonly AttributeType JobAverageScoring = new(AttributeTypeCore.JobAverageScoring, typeof(AttrJobAverageScoring), false,  null, null);



        /// <summary>
        /// SpectralDataDisplayString owns ParametersDesiredUserWavelengths and is in neither pick
        /// list.
        /// </summary>
        public static readonly AttributeType SpectralDataDisplayString = new(AttributeTypeCore.SpectralDataDisplayString, typeof(AttrSpectralDataDisplayString), true, null, typeof(ParametersDesiredUserWavelengths), new[] { AttributeTag.Info });



        /// <summary>
        /// The target entries in this section pass false, while the measured values pass true.
        /// TargetSampleConcentration is tagged Info only, without SampleInfo.
        /// </summary>
        public static readonly AttributeType Thickness = new(AttributeTypeCore.Thickness, typeof(AttrThickness), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        public static readonly AttributeType TargetThickness = new (AttributeTypeCore.TargetThickness, typeof(AttrTargetThickness), false,  null,null,new[] { AttributeTag.Info,AttributeTag.SampleInfo });



        /// <summary>
        /// Thickness and SampleConcentration are in both pick lists, in that order, just before
        /// IlluminantObserverDisplayString; neither target form is listed.
        /// </summary>
        public static readonly AttributeType SampleConcentration = new(AttributeTypeCore.SampleConcentration, typeof(AttrSampleConcentration), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        public static readonly AttributeType TargetSampleConcentration = new(AttributeTypeCore.TargetSampleConcentration, typeof(AttrTargetSampleConcentration), false,  null,null,new[] { AttributeTag.Info });



        /// <summary>
        /// User carries Info alone and sits in both lists among the job and instrument info, after
        /// JobName and before CreationDate.
        /// </summary>
        public static readonly AttributeType User = new(AttributeTypeCore.User, typeof(AttrUser), true,  null,null,new[] { AttributeTag.Info });



        /// <summary>
        /// Both temperatures pass true and carry Info and SampleInfo. The printing list puts them
        /// after ConditionDisplayString and before the chroma index entries. The industrial list
        /// puts them after SampleMemo and before Geometry.
        /// </summary>
        public static readonly AttributeType SurfaceTemperature = new(AttributeTypeCore.SurfaceTemperature, typeof(AttrSurfaceTemperature), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        public static readonly AttributeType AmbientTemperature = new(AttributeTypeCore.AmbientTemperature, typeof(AttrAmbientTemperature), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });



        /// <summary>
        /// Every entry in this block carries Info and SpectrumConditions. Both pick lists include
        /// all of them.
        /// </summary>
        public static readonly AttributeType Aperture = new(AttributeTypeCore.Aperture, typeof(AttrAperture), true,  null,null, new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        /// <summary>
        /// Both lists give ConditionName first among these and ConditionDisplayString last, with
        /// Geometry, SpecularComponent, Instrument, InstrumentSerialNumber, Aperture, Resolution
        /// and Filter between, in that order. IlluminantObserverDisplayString comes earlier, ahead
        /// of JobId.
        /// </summary>
        public static readonly AttributeType ConditionDisplayString = new(AttributeTypeCore.ConditionDisplayString, typeof(AttrConditionDisplayString), true,  null, null, new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType Filter = new(AttributeTypeCore.Filter, typeof(AttrFilter), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType Geometry = new(AttributeTypeCore.Geometry, typeof(AttrGeometry), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType Instrument = new(AttributeTypeCore.Instrument, typeof(AttrInstrument), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType InstrumentSerialNumber = new(AttributeTypeCore.InstrumentSerialNumber, typeof(AttrInstrumentSerialNumber), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType Resolution = new(AttributeTypeCore.Resolution, typeof(AttrResolution), true,  null, null, new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType SpecularComponent = new(AttributeTypeCore.SpecularComponent, typeof(AttrSpecularComponent), true,  null, null, new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        /// <summary>
        /// InstrumentFactor and InstrumentOffset are not elements of either pick list; the other
        /// ten entries of this block are.
        /// </summary>
        public static readonly AttributeType InstrumentFactor = new(AttributeTypeCore.InstrumentFactor, typeof(AttrInstrumentFactor), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType InstrumentOffset = new(AttributeTypeCore.InstrumentOffset, typeof(AttrInstrumentOffset), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType IlluminantObserverDisplayString = new(AttributeTypeCore.IlluminantObserverDisplayString, typeof(AttrIlluminantObserverDisplayString), true,  null, null, new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });
        public static readonly AttributeType ConditionName = new(AttributeTypeCore.ConditionName, typeof(AttrConditionName), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SpectrumConditions });



        /// <summary>
        /// The texture entries carry Info and Texture and appear in neither pick list.
        /// </summary>
        public static readonly AttributeType Graininess = new(AttributeTypeCore.Graininess, typeof(AttrGraininess), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        /// <summary>
        /// Graininess is followed by nine sparkle entries in three groups, area, grade and int,
        /// each using the same three numeric suffixes. All ten pass true with no parent and the
        /// same two tags, so only the core value and the type tell them apart.
        /// </summary>
        public static readonly AttributeType SparkleArea15 = new(AttributeTypeCore.SparkleArea15, typeof(AttrSparkleArea15), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleArea45 = new(AttributeTypeCore.SparkleArea45, typeof(AttrSparkleArea45), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleArea75 = new(AttributeTypeCore.SparkleArea75, typeof(AttrSparkleArea75), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleGrade15 = new(AttributeTypeCore.SparkleGrade15, typeof(AttrSparkleGrade15), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleGrade45 = new(AttributeTypeCore.SparkleGrade45, typeof(AttrSparkleGrade45), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleGrade75 = new(AttributeTypeCore.SparkleGrade75, typeof(AttrSparkleGrade75), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleInt15 = new(AttributeTypeCore.SparkleInt15, typeof(AttrSparkleInt15), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleInt45 = new(AttributeTypeCore.SparkleInt45, typeof(AttrSparkleInt45), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });
        public static readonly AttributeType SparkleInt75 = new(AttributeTypeCore.SparkleInt75, typeof(AttrSparkleInt75), true,  null,null,new[] { AttributeTag.Info, AttributeTag.Texture });



        /// <summary>
        /// JobId and JobName pass false and carry Info and JobInfo; they are the only entries here
        /// tagged JobInfo. Both lists open their job and instrument info with them, followed by
        /// User.
        /// </summary>
        public static readonly AttributeType JobId = new(AttributeTypeCore.JobId, typeof(AttrJobId), false,  null,null,new[] { AttributeTag.Info, AttributeTag.JobInfo });
        public static readonly AttributeType JobName = new(AttributeTypeCore.JobName, typeof(AttrJobName), false,  null,null,new[] { AttributeTag.Info, AttributeTag.JobInfo });



        /// <summary>
        /// This uses the same constructor as the one-line entries, laid out over several lines. The
        /// argument order is unchanged.
        /// </summary>
        public static readonly AttributeType CreationDate = new(
            AttributeTypeCore.CreationDate,
            typeof(AttrCreationDate),
            true,
             null,
            null,
            new[] { AttributeTag.Info, AttributeTag.SampleInfo }
        );

        /// <summary>
        /// ModificationDate repeats CreationDate argument for argument, but only CreationDate is
        /// listed, in both pick lists after User.
        /// </summary>
        public static readonly AttributeType ModificationDate = new(
            AttributeTypeCore.ModificationDate,
            typeof(AttrModificationDate),
            true,
             null,
            null,
            new[] { AttributeTag.Info, AttributeTag.SampleInfo }
        );



        /// <summary>
        /// TargetPosition is tagged PrintingIndustry rather than Info, and it opens both pick
        /// lists.
        /// </summary>
        public static readonly AttributeType TargetName = new(AttributeTypeCore.TargetName, typeof(AttrTargetName), false,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        /// <summary>
        /// MeasurementPoints passes false. Both pick lists place it after SampleName, even though
        /// SampleName is declared below it.
        /// </summary>
        public static readonly AttributeType MeasurementPoints = new(AttributeTypeCore.MeasurementPoints, typeof(AttrMeasurementPoints), false,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        public static readonly AttributeType TargetPosition = new(AttributeTypeCore.TargetPosition, typeof(AttrTargetPosition), false,  null,null,new[] { AttributeTag.PrintingIndustry, AttributeTag.SampleInfo });
        /// <summary>
        /// SampleName, SubstrateName and SampleMemo pass true; TargetName, MeasurementPoints,
        /// TargetPosition, JobSequenceNumber and NameAndSequence pass false. Both lists open their
        /// sample info with TargetName and then SampleName.
        /// </summary>
        public static readonly AttributeType SampleName = new(AttributeTypeCore.SampleName, typeof(AttrSampleName), true,   null,null, new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        public static readonly AttributeType JobSequenceNumber = new(AttributeTypeCore.JobSequenceNumber, typeof(AttrJobSequenceNumber), false,   null,null, new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        /// <summary>
        /// NameAndSequence is listed only in the printing list, between MeasurementPoints and
        /// JobSequenceNumber.
        /// </summary>
        public static readonly AttributeType NameAndSequence = new(AttributeTypeCore.NameAndSequence, typeof(AttrNameAndSequence), false,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        /// <summary>
        /// SubstrateName is in neither pick list. SampleMemo, declared next, is listed only in the
        /// industrial list, after ConditionName.
        /// </summary>
        public static readonly AttributeType SubstrateName = new(AttributeTypeCore.SubstrateName, typeof(AttrSubstrateName), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });
        public static readonly AttributeType SampleMemo = new(AttributeTypeCore.SampleMemo, typeof(AttrSampleMemo), true,  null,null,new[] { AttributeTag.Info, AttributeTag.SampleInfo });


        /// <summary>
        /// These are the only entries in this file that pass a seventh argument, a Permission, and
        /// all four use Permission.ChromaIndex. Other entries rely on the constructor's default for
        /// that argument. ChromaIndex and DeltaChromaIndex appear only in the printing pick list;
        /// the two averages appear in neither.
        /// </summary>
        public static readonly AttributeType ChromaIndex = new(AttributeTypeCore.ChromaIndex, typeof(AttrChromaIndex), true, null, null, new[] { AttributeTag.Index, AttributeTag.Chroma }, Permission.ChromaIndex);
        /// <summary>
        /// The plain and average forms pass true and the two delta forms pass false, all with Index
        /// and Chroma. The printing list ends with ChromaIndex and DeltaChromaIndex.
        /// </summary>
        public static readonly AttributeType AverageChromaIndex = new(AttributeTypeCore.AverageChromaIndex, typeof(AttrAverageChromaIndex), true, null, null, new[] { AttributeTag.Index, AttributeTag.Chroma }, Permission.ChromaIndex);
        public static readonly AttributeType DeltaChromaIndex = new(AttributeTypeCore.DeltaChromaIndex, typeof(AttrDeltaChromaIndex), false, null, null, new[] { AttributeTag.Index, AttributeTag.Chroma }, Permission.ChromaIndex);
        public static readonly AttributeType AverageDeltaChromaIndex = new(AttributeTypeCore.AverageDeltaChromaIndex, typeof(AttrAverageDeltaChromaIndex), false, null, null, new[] { AttributeTag.Index, AttributeTag.Chroma }, Permission.ChromaIndex);



        /// <summary>
        /// Each options array is declared after every entry it holds. If an entry moved below its
        /// array, that slot would be null, because initializers run in textual order. The readonly
        /// modifier fixes only the array reference; callers can still assign individual element
        /// slots. Each array currently holds the only choices offered at its level, and all but
        /// JobEvalPassedFailedOptions hold a single entry.
        /// </summary>
        public static readonly AttributeType[] SequencePassedFailedOptions = { AllMeasurementsPassed };
        /// <summary>
        /// The four elements follow their own order, not declaration order. Index 0 is
        /// AllSequencesPassed, index 1 LastSequencePassed, index 2 AllActiveStatisticalLimitsPassed
        /// and index 3 AllSequencesAndActiveStatisticalLimitsPassed.
        /// </summary>
        public static readonly AttributeType[] JobEvalPassedFailedOptions = { AllSequencesPassed, LastSequencePassed, AllActiveStatisticalLimitsPassed, AllSequencesAndActiveStatisticalLimitsPassed  };
        /// <summary>
        /// Each single-element array has Length 1, so 0 is its only valid index; reading index 1
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static readonly AttributeType[] JobPassedFailedOptions = { AllJobEvalPassed };
        /// <summary>
        /// MeasurementEvalScoringOptions holds the penalty entry, while the three arrays after it
        /// each hold the average-scoring entry of their level.
        /// </summary>
        public static readonly AttributeType[] MeasurementEvalScoringOptions = { MeasEvalPenalityScoring };
        public static readonly AttributeType[] SequenceEvalScoringOptions = { JobSeqEvalAverageScoring };
        public static readonly AttributeType[] JobEvalScoringOptions = { JobEvalAverageScoring };
        /// <summary>
        /// JobScoringOptions is the last of the option arrays. None of the pass/fail or scoring
        /// entries held by these arrays appears in either pick list below.
        /// </summary>
        public static readonly AttributeType[] JobScoringOptions = { JobAverageScoring };





        /// <summary>
        /// Printing pick list. The element order is the order of this array, grouped by family:
        /// target and sample info, then coordinates, differences, strength, indices, tone value and
        /// density, and job and instrument info last. Group entries such as LabCh, XyzAndNormalized
        /// and CmcResult are not listed; only their members are. Every element must be declared
        /// above this array, or its slot holds null when the array is built.
        /// </summary>
        private static readonly AttributeType[] OrderedAttributeTypesForUserSelectionPrinting =
        {
            TargetPosition,
            ColorPreview,

            TargetName,
            SampleName,
            MeasurementPoints,
            NameAndSequence,
            JobSequenceNumber,

            L,
            A,
            B,
            C,
            H,
            X,
            Y,
            Z,
            NormalizedX,
            NormalizedY,

            LOverBlack,
            AOverBlack,
            BOverBlack,
            COverBlack,
            HOverBlack,
            XOverBlack,
            YOverBlack,
            ZOverBlack,
            LowercaseXOverBlack,
            LowercaseYOverBlack,

            Contrast,
            Opacity,
            InverseOpacity,
            Transparency,

            AttrL99,
            AttrA99,
            AttrB99,
            AttrC99,
            AttrH99,

            HunterL,
            HunterA,
            HunterB,

            StandardRgbValueR,
            StandardRgbValueG,
            StandardRgbValueB,
            StandardRgbValueROverBlack,
            StandardRgbValueGOverBlack,
            StandardRgbValueBOverBlack,

            ColorInconstancyValue,
            ColorInconstancyIlluminant,

            Lrv,
            LAssessment,
            AAssessment,
            BAssessment,
            CAssessment,
            HAssessmentShort,
            HAssessmentLong,

            ParameterAspecularAngle,
            DeltaDin6175Part2,
            DeltaDin6175Part2Paintout,
            DeltaMeanAudi2000PaintBatches,
            DeltaMaxAudi2000PaintBatches,
            DeltaAudi2000PaintBatches,
            DeltaMeanAudi2000CarParts,
            DeltaMaxAudi2000CarParts,
            DeltaAudi2000CarParts,
            MetamerismIndex1,
            MetamerismIndex2,
            MetamerismIndex3,

            DeltaE,
            DeltaL,
            DeltaA,
            DeltaB,
            DeltaC,
            DeltaH,
            DeltaX,
            DeltaY,
            DeltaZ,
            DeltaLowercaseX,
            DeltaLowercaseY,
            DeltaE2000DeltaE,
            DeltaE2000DeltaLPrime,
            DeltaE2000DeltaCPrime,
            DeltaE2000DeltaHPrime,
            DeltaE2000DeltaLPrime00,
            DeltaE2000DeltaCPrime00,
            DeltaE2000DeltaHPrime00,
            AdjustedDeltaE2000DeltaE,
            DeltaE2000DeltaEForPrintingProcessColors,
            DeltaE2000DeltaEForPrintingSpotColors,
            DeltaE2000DeltaEForPrintingSubstrates,
            DeltaECmc,
            DeltaLCmc,
            DeltaCCmc,
            DeltaHCmc,
            AdjustedDeltaECmc,
            DeltaE94DeltaE,
            DeltaE94DeltaL,
            DeltaE94DeltaC,
            DeltaE94DeltaH,
            DeltaE99DeltaE,
            DeltaE99DeltaL,
            DeltaE99DeltaA,
            DeltaE99DeltaB,
            DeltaE99DeltaC,
            DeltaE99DeltaH,
            DeltaEHunterDeltaE,
            DeltaEHunterDeltaL,
            DeltaEHunterDeltaA,
            DeltaEHunterDeltaB,
            DeltaEFmc2,

            DeltaContrast,
            DeltaOpacity,
            DeltaTransparency,

            GreyScaleIso105A05,
            DeltaEGreyScaleIso105A04,
            StainingScaleRatingIso105A04,

            AverageDeltaECyan,
            AverageDeltaEMagenta,
            AverageDeltaEYellow,
            AverageDeltaEBlack,

            MaxMeasurementDeltaE,


            Strength,
            StrengthRelated,

            StrengthIso787Dash26ColorStrength,
            StrengthIso787Dash26DeltaColorStrength,
            StrengthIso787Dash26CorrectionFactor,
            StrengthIso787Dash26WhitebaseStrength,
            StrengthIso787Dash26DeltaWhitebaseStrength,
            StrengthIso787Dash26WhitebaseCorrectionFactor,

            StrengthDin55986ColorStrength,
            StrengthDin55986DeltaColorStrength,
            StrengthDin55986CorrectionFactor,
            StrengthDin55986WhitebaseStrength,
            StrengthDin55986DeltaWhitebaseStrength,
            StrengthDin55986WhitebaseCorrectionFactor,

            StrengthRalletecColorStrength,
            StrengthRalletecDeltaColorStrength,
            StrengthRalletecCorrectionFactor,
            StrengthRalletecWhitebaseColorStrength,
            StrengthRalletecWhitebaseDeltaColorStrength,
            StrengthRalletecWhitebaseCorrectionFactor,

            StrengthLambdaMaxColorStrength,
            StrengthLambdaMaxDeltaColorStrength,
            StrengthLambdaMaxCorrectionFactor,
            StrengthLambdaMaxWavelength,
            StrengthLambdaMaxWhitebaseStrength,
            StrengthLambdaMaxDeltaWhitebaseStrength,
            StrengthLambdaMaxWhitebaseCorrectionFactor,

            StrengthLambdaUserColorStrength,
            StrengthLambdaUserDeltaColorStrength,
            StrengthLambdaUserCorrectionFactor,
            StrengthLambdaUserWavelength,
            StrengthLambdaUserWhitebaseStrength,
            StrengthLambdaUserDeltaWhitebaseStrength,
            StrengthLambdaUserWhitebaseCorrectionFactor,

            StrengthXColorStrength,
            StrengthXDeltaColorStrength,
            StrengthXCorrectionFactor,
            StrengthXWhitebaseStrength,
            StrengthXDeltaWhitebaseStrength,
            StrengthXWhitebaseCorrectionFactor,

            StrengthYColorStrength,
            StrengthYDeltaColorStrength,
            StrengthYCorrectionFactor,
            StrengthYWhitebaseStrength,
            StrengthYDeltaWhitebaseStrength,
            StrengthYWhitebaseCorrectionFactor,

            StrengthZColorStrength,
            StrengthZDeltaColorStrength,
            StrengthZCorrectionFactor,
            StrengthZWhitebaseStrength,
            StrengthZDeltaWhitebaseStrength,
            StrengthZWhitebaseCorrectionFactor,

            StrengthSumColorStrength,
            StrengthSumDeltaColorStrength,
            StrengthSumCorrectionFactor,
            StrengthSumWhitebaseStrength,
            StrengthSumDeltaWhitebaseStrength,
            StrengthSumWhitebaseCorrectionFactor,

            StrengthWsumColorStrength,
            StrengthWsumDeltaColorStrength,
            StrengthWsumCorrectionFactor,
            StrengthWsumWhitebaseStrength,
            StrengthWsumDeltaWhitebaseStrength,
            StrengthWsumWhitebaseCorrectionFactor,

            ColorDepthCorrectionFactor,

            JetnessVerbalDmUndertoneAssessment,
            JetnessDm,
            JetnessMc,
            JetnessMy,

            FlopIndex,
            MfxIndex,

            SolvotiaColorScaleDisplayString,
            TintIndexAstmE313Rev05,
            WhitenessAstmE313Rev96,
            WhitenessBerger,
            
            AttrYellownessAstmD1925Rev70,
            AttrYellownessAstmD1925Rev73,
            AttrYellownessAstmE313Rev05,
            AttrYellownessAstmE313Rev15,
            AttrYellownessAstmE313Rev73,
            AttrYellownessAstmE313Rev96,

            AttrBrightnessIso2470,
            Din55980,


            DeltaToneValueIncrease,
            ToneValueIncrease,
            TargetToneValueIncrease,

            DensityStatusECmyk,
            DensityStatusEValue,
            DensityStatusTCmyk,
            DensityStatusTValue,
            DensityDinCmyk,
            DensityDinValue,
            DensityLambdaMaxWavelength,
            DensityLambdaMaxValue,
            ManualDensityLambdaMax,
            DensityManual,
            DeltaDensityIsoE,
            DeltaDensityIsoT,
            DeltaDensityDin,
            DeltaDensityLambdaMax,
            DeltaDensityManual,

            SmartmatchDelta,
            SmartmatchCorrection,
            SmartmatchUndertoneDelta,
            SmartmatchUndertoneLevel,
            SpotColorToneValue,
            DeltaSpotColorToneValue,
            TargetSpotColorToneValue,
            MidToneSpread,
            ToneSpread,

            WeightedDeltaL,
            WeightedDeltaCh,
            AverageWeightedDeltaL,
            AverageWeightedDeltaCh,



            Thickness,
            SampleConcentration,

            IlluminantObserverDisplayString,

            JobId,
            JobName,
            User,
            CreationDate,
            ConditionName,
            Geometry,
            SpecularComponent,
            Instrument,
            InstrumentSerialNumber,
            Aperture,
            Resolution,
            Filter,
            ConditionDisplayString,
            SurfaceTemperature,
            AmbientTemperature,


            ChromaIndex,
            DeltaChromaIndex
        };
        /// <summary>
        /// Industrial pick list, laid out in the same family order as the printing list. It adds
        /// Gloss, DeltaGloss, the correlated haze pair, Ita, Mi and SampleMemo. It leaves out
        /// NameAndSequence, AdjustedDeltaE2000DeltaE, the three printing ΔE2000 entries,
        /// AdjustedDeltaECmc and the per-ink ΔE averages. It also leaves out tone value, density,
        /// spot colour tone, the weighted differences, the entries at 557–560 and the chroma index
        /// entries. As with the printing list, every element must be declared above this array.
        /// </summary>
        private static readonly AttributeType[] OrderedAttributeTypesForUserSelectionIndustrial =
        {
            TargetPosition,
            ColorPreview,

            TargetName,
            SampleName,
            MeasurementPoints,
            JobSequenceNumber,

            L,
            A,
            B,
            C,
            H,
            Gloss,
            CorrelatedHazeAstmD1003Rev11E1,
            DeltaCorrelatedHazeAstmD1003Rev11E1,

            X,
            Y,
            Z,
            NormalizedX,
            NormalizedY,

            LOverBlack,
            AOverBlack,
            BOverBlack,
            COverBlack,
            HOverBlack,
            XOverBlack,
            YOverBlack,
            ZOverBlack,
            LowercaseXOverBlack,
            LowercaseYOverBlack,

            Contrast,
            Opacity,
            InverseOpacity,
            Transparency,

            AttrL99,
            AttrA99,
            AttrB99,
            AttrC99,
            AttrH99,

            HunterL,
            HunterA,
            HunterB,

            StandardRgbValueR,
            StandardRgbValueG,
            StandardRgbValueB,
            StandardRgbValueROverBlack,
            StandardRgbValueGOverBlack,
            StandardRgbValueBOverBlack,

            ColorInconstancyValue,
            ColorInconstancyIlluminant,

            Lrv,
            LAssessment,
            AAssessment,
            BAssessment,
            CAssessment,
            HAssessmentShort,
            HAssessmentLong,

            ParameterAspecularAngle,
            DeltaDin6175Part2,
            DeltaDin6175Part2Paintout,
            DeltaMeanAudi2000PaintBatches,
            DeltaMaxAudi2000PaintBatches,
            DeltaAudi2000PaintBatches,
            DeltaMeanAudi2000CarParts,
            DeltaMaxAudi2000CarParts,
            DeltaAudi2000CarParts,
            MetamerismIndex1,
            MetamerismIndex2,
            MetamerismIndex3,

            DeltaE,
            DeltaL,
            DeltaA,
            DeltaB,
            DeltaC,
            DeltaH,
            DeltaGloss,
            DeltaX,
            DeltaY,
            DeltaZ,
            DeltaLowercaseX,
            DeltaLowercaseY,
            DeltaE2000DeltaE,
            DeltaE2000DeltaLPrime,
            DeltaE2000DeltaCPrime,
            DeltaE2000DeltaHPrime,
            DeltaE2000DeltaLPrime00,
            DeltaE2000DeltaCPrime00,
            DeltaE2000DeltaHPrime00,
            DeltaECmc,
            DeltaLCmc,
            DeltaCCmc,
            DeltaHCmc,
            DeltaE94DeltaE,
            DeltaE94DeltaL,
            DeltaE94DeltaC,
            DeltaE94DeltaH,
            DeltaE99DeltaE,
            DeltaE99DeltaL,
            DeltaE99DeltaA,
            DeltaE99DeltaB,
            DeltaE99DeltaC,
            DeltaE99DeltaH,
            DeltaEHunterDeltaE,
            DeltaEHunterDeltaL,
            DeltaEHunterDeltaA,
            DeltaEHunterDeltaB,
            DeltaEFmc2,

            DeltaContrast,
            DeltaOpacity,
            DeltaTransparency,

            GreyScaleIso105A05,
            DeltaEGreyScaleIso105A04,
            StainingScaleRatingIso105A04,

            MaxMeasurementDeltaE,


            Strength,
            StrengthRelated,

            StrengthIso787Dash26ColorStrength,
            StrengthIso787Dash26DeltaColorStrength,
            StrengthIso787Dash26CorrectionFactor,
            StrengthIso787Dash26WhitebaseStrength,
            StrengthIso787Dash26DeltaWhitebaseStrength,
            StrengthIso787Dash26WhitebaseCorrectionFactor,

            StrengthDin55986ColorStrength,
            StrengthDin55986DeltaColorStrength,
            StrengthDin55986CorrectionFactor,
            StrengthDin55986WhitebaseStrength,
            StrengthDin55986DeltaWhitebaseStrength,
            StrengthDin55986WhitebaseCorrectionFactor,

            StrengthRalletecColorStrength,
            StrengthRalletecDeltaColorStrength,
            StrengthRalletecCorrectionFactor,
            StrengthRalletecWhitebaseColorStrength,
            StrengthRalletecWhitebaseDeltaColorStrength,
            StrengthRalletecWhitebaseCorrectionFactor,

            StrengthLambdaMaxColorStrength,
            StrengthLambdaMaxDeltaColorStrength,
            StrengthLambdaMaxCorrectionFactor,
            StrengthLambdaMaxWavelength,
            StrengthLambdaMaxWhitebaseStrength,
            StrengthLambdaMaxDeltaWhitebaseStrength,
            StrengthLambdaMaxWhitebaseCorrectionFactor,

            StrengthLambdaUserColorStrength,
            StrengthLambdaUserDeltaColorStrength,
            StrengthLambdaUserCorrectionFactor,
            StrengthLambdaUserWavelength,
            StrengthLambdaUserWhitebaseStrength,
            StrengthLambdaUserDeltaWhitebaseStrength,
            StrengthLambdaUserWhitebaseCorrectionFactor,

            StrengthXColorStrength,
            StrengthXDeltaColorStrength,
            StrengthXCorrectionFactor,
            StrengthXWhitebaseStrength,
            StrengthXDeltaWhitebaseStrength,
            StrengthXWhitebaseCorrectionFactor,

            StrengthYColorStrength,
            StrengthYDeltaColorStrength,
            StrengthYCorrectionFactor,
            StrengthYWhitebaseStrength,
            StrengthYDeltaWhitebaseStrength,
            StrengthYWhitebaseCorrectionFactor,

            StrengthZColorStrength,
            StrengthZDeltaColorStrength,
            StrengthZCorrectionFactor,
            StrengthZWhitebaseStrength,
            StrengthZDeltaWhitebaseStrength,
            StrengthZWhitebaseCorrectionFactor,

            StrengthSumColorStrength,
            StrengthSumDeltaColorStrength,
            StrengthSumCorrectionFactor,
            StrengthSumWhitebaseStrength,
            StrengthSumDeltaWhitebaseStrength,
            StrengthSumWhitebaseCorrectionFactor,

            StrengthWsumColorStrength,
            StrengthWsumDeltaColorStrength,
            StrengthWsumCorrectionFactor,
            StrengthWsumWhitebaseStrength,
            StrengthWsumDeltaWhitebaseStrength,
            StrengthWsumWhitebaseCorrectionFactor,

            ColorDepthCorrectionFactor,

            JetnessVerbalDmUndertoneAssessment,
            JetnessDm,
            JetnessMc,
            JetnessMy,

            FlopIndex,
            MfxIndex,

            SolvotiaColorScaleDisplayString,
            TintIndexAstmE313Rev05,
            WhitenessAstmE313Rev96,
            WhitenessBerger,
            Ita,
            Mi,
            Din55980,
            
            AttrYellownessAstmD1925Rev70,
            AttrYellownessAstmD1925Rev73,
            AttrYellownessAstmE313Rev05,
            AttrYellownessAstmE313Rev15,
            AttrYellownessAstmE313Rev73,
            AttrYellownessAstmE313Rev96,

            AttrBrightnessIso2470,

            Thickness,
            SampleConcentration,

            IlluminantObserverDisplayString,

            JobId,
            JobName,
            User,
            CreationDate,
            ConditionName,
            SampleMemo,
            SurfaceTemperature,
            AmbientTemperature,
            Geometry,
            SpecularComponent,
            Instrument,
            InstrumentSerialNumber,
            Aperture,
            Resolution,
            Filter,
            ConditionDisplayString
        };
    }
}
