namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

/// <summary>
/// The numbering starts at 1, so 0 is not a member.
/// </summary>
public enum IngredientType
{
   Binder = 1,
   Colorant = 2,
   Additive = 3,
   Effectpigment = 4,
   Leftover = 5,
   Solvent = 6,
   Hardener = 7,
   TechBinder = 8,
   InkmatchLeftover = 9,
   Base, Mastermix, GivenMasterbatch, Solid, PrInk, InkPaste, None = 0, // values the Cq exchange mappers convert
   // used by the factories of 198_SelratiaBiz
   AdditionalPigment = 16,
   AdditionalBinder = 17,
   ExcipientOrBinder,
   Extender,
   // used by 066_SelratiaComputation
   WB, Additional, White, Water, ParticleBlacklistItem, FinalWhiteInk, FillerSolid, DispersionPigment, CommonSolid, BinderBlend,
   // used by 044_SelratiaComputationMatching
   BaseColor, BlackColorant, Clear, ConcentratedColorant, EFFECT, GLITTER, Energiser, ExtenderPigment, Formula, Ink, LabmatchOffset, MediaCorrection, Metallic, Mixer, Pigment, Primary, Raw, SelfExtendingDye, Hmn, InhouseOnly, MonochromeOnlyAxes,
   // used by 086_SelratiaServicesLegacy
   BaseOther,
   // used by 132_SelratiaServices
   BufferMix, Gloss, Industrial, Matt, Other, Tint, Wax,
   // used by 122_SelratiaServicesLegacy
   Generic,
   // used by 125_SelratiaDORROROColibri
   Varnish,
   SPECIAL, Catalyst, Tinter, ColorantAddition, DryPigmentPowder, PigmentPasteOnBase, BasePasteModified, // used by 197_Selratia
   // used by 149_SelratiaUI
   TypeOpaque, TypeDiluent, Illuminant, Vehicle,
   FixPaste, FixConc, RenderCorrection, // used by 159_Selratia
}
