/*
 * Ingredient kinds, with the first nine and a few later members numbered explicitly and the rest
 * numbered implicitly.
 */
namespace Selratia.Specify.Domain.Models.ColorantSetAggregate;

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
   /// <summary>
   /// Base to InkPaste continue from 9, so Base is 10 and InkPaste is 15. None is explicitly 0 and
   /// AdditionalPigment resumes at 16, so no two members share a number.
   /// </summary>
   Base, Mastermix, GivenMasterbatch, Solid, PrInk, InkPaste, None = 0, // values the Cq exchange mappers convert
   AdditionalPigment = 16,
   AdditionalBinder = 17,
   ExcipientOrBinder,
   Extender,
   WB, Additional, White, Water, ParticleBlacklistItem, FinalWhiteInk, FillerSolid, DispersionPigment, CommonSolid, BinderBlend,
   BaseColor, BlackColorant, Clear, ConcentratedColorant, EFFECT, GLITTER, Energiser, ExtenderPigment, Formula, Ink, LabmatchOffset, MediaCorrection, Metallic, Mixer, Pigment, Primary, Raw, SelfExtendingDye, Hmn, InhouseOnly, MonochromeOnlyAxes,
   BaseOther,
   BufferMix, Gloss, Industrial, Matt, Other, Tint, Wax,
   Generic,
   Varnish,
   SPECIAL, Catalyst, Tinter, ColorantAddition, DryPigmentPowder, PigmentPasteOnBase, BasePasteModified,
   TypeOpaque, TypeDiluent, Illuminant, Vehicle,
   FixPaste, FixConc, RenderCorrection,
}
