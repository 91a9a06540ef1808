/*
 * Holds the evaluated outcome of one recipe candidate: the recipe itself, color-difference values
 * under several formulas, metameric and inconstancy indices, up to six colorant names and
 * concentration strings, costs, contrast, exposure deltas, saved state and template or group
 * references. Properties marked ModelProperty wrap a private field and write through the base
 * class's SetValue, passing their own name as a string literal. Properties marked Transient are
 * auto-properties or computed values and skip SetValue. ColorantsListWithoutConc is the one value
 * derived here: it joins the non-blank colorant slots with a separator. The Get methods return
 * selected properties as method calls, with the expert rating cast to its enum.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Selratia.Domain.Computation
{
	public class IntermediateResult : ModelBase, IHasExpertRating, ICommonIntermediateResult
	{
		/// <summary>
		/// Source recipe; it stays null until assigned, and GetPredictedSample then yields null
		/// through the null-conditional read instead of throwing.
		/// </summary>
		private Result recipe;

		private string errorMessage;

		/// <summary>
		/// Plain delta E defaults to 0, unlike deltaE94 and the other formula-specific fields
		/// below, so an unset value reads as a zero difference.
		/// </summary>
		private double deltaE;

		private double metamericIndex1;

		private double metamericIndex2;

		/// <summary>
		/// Backing field for the MetamericIndex3 property; there is no MetamericIndex4 property, so
		/// search by the property name when tracing this value.
		/// </summary>
		private double metamericIndex4;

		private decimal costPerUnit;

		/// <summary>
		/// Stored as a plain int; GetExpertRating casts it to EXPERTSYSTEM_RATING on each read
		/// without checking it against the enum's members.
		/// </summary>
		private int expertRating;

		/// <summary>
		/// Six independent colorant name slots. ColorantsListWithoutConc reads them in index order
		/// 0 to 5 and drops any that are null, empty or whitespace, so gaps between filled slots
		/// are allowed.
		/// </summary>
		private string colorant0;

		private string colorant1;

		private string colorant2;

		private string colorant3;

		private string colorant4;

		private string colorant5;

		private Guid sampleOid;

		private double contrast;

		private bool contrastOptimizationDisabled;

		/// <summary>
		/// Three cmc values sit next to three separate integer rank fields. Nothing in this class
		/// computes, sorts or keeps the values and ranks in step with each other.
		/// </summary>
		private double cmc1;

		private double cmc2;

		private double cmc3;

		private int cmcRank1;

		private int cmcRank2;

		private int cmcRank3;

		private double index;

		private double dosage;

		/// <summary>
		/// Concentrations are kept as strings, so no number parsing or formatting happens here, and
		/// ColorantsListWithoutConc ignores them entirely.
		/// </summary>
		private string conc0;

		private string conc1;

		private string conc2;

		private string conc3;

		private string conc4;

		private string conc5;

		/// <summary>
		/// Set independently of savedRecipeResultOid; the class doesn't tie the flag to the id, so
		/// setting one without the other leaves them out of step.
		/// </summary>
		private bool saved;

		private string name;

		private Guid savedRecipeResultOid;

		private double colorInconstancy1;

		private double colorInconstancy2;

		private double colorInconstancy3;

		private double colorInconstancy4;

		/// <summary>
		/// A single preview string; any structure inside it belongs to whoever fills it, because
		/// nothing in this class parses it.
		/// </summary>
		private string colorPreviews;

		/// <summary>
		/// Stored string set from outside. Unlike ColorantsListWithoutConc, it is not built from
		/// the colorant or concentration slots, and GetColorantsList returns it unchanged.
		/// </summary>
		private string colorantsList;

		private double deltaL;

		private double deltaA;

		private double deltaB;

		private double deltaC;

		private double deltaH;

		/// <summary>
		/// These start as NaN rather than 0, so an uncomputed difference stays distinguishable from
		/// a zero difference. Every comparison with NaN is false and arithmetic carries NaN
		/// through, so code sorting, averaging or thresholding these must test double.IsNaN first.
		/// </summary>
		private double deltaE94 = double.NaN;

		private double deltaE00 = double.NaN;

		private double deltaECmc = double.NaN;

		private double deltaEFmc2 = double.NaN;

		private double deltaEHunter = double.NaN;

		/// <summary>
		/// Each of these five values is set on its own; none is recalculated from the others in
		/// this class.
		/// </summary>
		private double l;

		private double _a;

		private double _b;

		private double c;

		private double _h;

		/// <summary>
		/// Read back by GetDeltaEWithOffset; the offset itself is neither stored nor applied in
		/// this class.
		/// </summary>
		private double deltaEWithOffset;

		private bool warning;

		/// <summary>
		/// Both costs are stored as given; the normalized value is not derived from productionCost
		/// here.
		/// </summary>
		private decimal productionCost;

		private decimal normalizedProductionCost;

		/// <summary>
		/// Template and group ids are stored apart from their names, so changing an id doesn't
		/// update the matching name.
		/// </summary>
		private Guid parallelTemplateOid;

		private string parallelTemplateName;

		private Guid sequentialGroupOid;

		private string sequentialGroupName;

		private bool wasContrastOptimizationDisabled;

		/// <summary>
		/// Nullable, so null means no value was assigned, unlike the neighboring doubles, which
		/// start at 0 or NaN.
		/// </summary>
		private double? contrastOfCorrectedTargetSample;

		private string binderColorPreview;

		/// <summary>
		/// The exposed delta E values live in ModelProperty fields, while their component deltas
		/// above are Transient auto-properties.
		/// </summary>
		private double deltaEExposed1;

		private double deltaEExposed2;

		/// <summary>
		/// Transient auto-properties bypass SetValue, so whatever SetValue does for the
		/// ModelProperty members does not happen when these change.
		/// </summary>
		[Transient(PropertyAlias = "DLEx1")]
		public double DeltaLExposed1 { get; set; }

		[Transient(PropertyAlias = "DAEx1")]
		public double DeltaAExposed1 { get; set; }

		[Transient(PropertyAlias = "DBEx1")]
		public double DeltaBExposed1 { get; set; }

		[Transient(PropertyAlias = "DCEx1")]
		public double DeltaCExposed1 { get; set; }

		[Transient(PropertyAlias = "DHEx1")]
		public double DeltaHExposed1 { get; set; }

		[Transient(PropertyAlias = "DLEx2")]
		public double DeltaLExposed2 { get; set; }

		[Transient(PropertyAlias = "DAEx2")]
		public double DeltaAExposed2 { get; set; }

		[Transient(PropertyAlias = "DBEx2")]
		public double DeltaBExposed2 { get; set; }

		[Transient(PropertyAlias = "DCEx2")]
		public double DeltaCExposed2 { get; set; }

		[Transient(PropertyAlias = "DHEx2")]
		public double DeltaHExposed2 { get; set; }

		private double greyScaleExposed1;

		private double greyScaleExposed2;

		/// <summary>
		/// Nothing in this class fills or reads these three strings; they are only set and read
		/// from outside.
		/// </summary>
		[Transient(PropertyAlias = "TaCo")]
		public string TargetColor { get; set; }

		[Transient(PropertyAlias = "PrCo")]
		public string PredictedColor { get; set; }

		[Transient(PropertyAlias = "PhCo")]
		public string PhysicalSampleColor { get; set; }

		/// <summary>
		/// Each setter passes its property name as a string literal rather than nameof, so renaming
		/// a property means updating that literal by hand.
		/// </summary>
		[ModelProperty(PropertyAlias = "Rec")]
		public Result Recipe
		{
			get
			{
				return recipe;
			}
			set
			{
				SetValue(ref recipe, value, "Recipe");
			}
		}

		[ModelProperty(PropertyAlias = "ErMe")]
		[DataMember]
		[Obsolete("No longer needed?")]
		public string ErrorMessage
		{
			get
			{
				return errorMessage;
			}
			set
			{
				SetValue(ref errorMessage, value, "ErrorMessage");
			}
		}

		[ModelProperty(PropertyAlias = "DeE")]
		public double DeltaE
		{
			get
			{
				return deltaE;
			}
			set
			{
				SetValue(ref deltaE, value, "DeltaE");
			}
		}

		[ModelProperty(PropertyAlias = "MeIn1")]
		public double MetamericIndex1
		{
			get
			{
				return metamericIndex1;
			}
			set
			{
				SetValue(ref metamericIndex1, value, "MetamericIndex1");
			}
		}

		[ModelProperty(PropertyAlias = "MeIn2")]
		public double MetamericIndex2
		{
			get
			{
				return metamericIndex2;
			}
			set
			{
				SetValue(ref metamericIndex2, value, "MetamericIndex2");
			}
		}

		/// <summary>
		/// Alias MeIn3 and property name MetamericIndex3, but the value lands in metamericIndex4;
		/// unlike indices 1 and 2, this one has no Get method.
		/// </summary>
		[ModelProperty(PropertyAlias = "MeIn3")]
		public double MetamericIndex3
		{
			get
			{
				return metamericIndex4;
			}
			set
			{
				SetValue(ref metamericIndex4, value, "MetamericIndex3");
			}
		}

		[ModelProperty(PropertyAlias = "CoPeUn")]
		public decimal CostPerUnit
		{
			get
			{
				return costPerUnit;
			}
			set
			{
				SetValue(ref costPerUnit, value, "CostPerUnit");
			}
		}

		[ModelProperty(PropertyAlias = "ExRa")]
		public int ExpertRating
		{
			get
			{
				return expertRating;
			}
			set
			{
				SetValue(ref expertRating, value, "ExpertRating");
			}
		}

		[ModelProperty(PropertyAlias = "Col0")]
		public string Colorant0
		{
			get
			{
				return colorant0;
			}
			set
			{
				SetValue(ref colorant0, value, "Colorant0");
			}
		}

		[ModelProperty(PropertyAlias = "Col1")]
		public string Colorant1
		{
			get
			{
				return colorant1;
			}
			set
			{
				SetValue(ref colorant1, value, "Colorant1");
			}
		}

		[ModelProperty(PropertyAlias = "Col2")]
		public string Colorant2
		{
			get
			{
				return colorant2;
			}
			set
			{
				SetValue(ref colorant2, value, "Colorant2");
			}
		}

		[ModelProperty(PropertyAlias = "Col3")]
		public string Colorant3
		{
			get
			{
				return colorant3;
			}
			set
			{
				SetValue(ref colorant3, value, "Colorant3");
			}
		}

		[ModelProperty(PropertyAlias = "Col4")]
		public string Colorant4
		{
			get
			{
				return colorant4;
			}
			set
			{
				SetValue(ref colorant4, value, "Colorant4");
			}
		}

		[ModelProperty(PropertyAlias = "Col5")]
		public string Colorant5
		{
			get
			{
				return colorant5;
			}
			set
			{
				SetValue(ref colorant5, value, "Colorant5");
			}
		}

		[ModelProperty(PropertyAlias = "SaOi")]
		public Guid SampleOid
		{
			get
			{
				return sampleOid;
			}
			set
			{
				SetValue(ref sampleOid, value, "SampleOid");
			}
		}

		[ModelProperty(PropertyAlias = "Co")]
		public double Contrast
		{
			get
			{
				return contrast;
			}
			set
			{
				SetValue(ref contrast, value, "Contrast");
			}
		}

		[ModelProperty(PropertyAlias = "CoOpDi")]
		public bool ContrastOptimizationDisabled
		{
			get
			{
				return contrastOptimizationDisabled;
			}
			set
			{
				SetValue(ref contrastOptimizationDisabled, value, "ContrastOptimizationDisabled");
			}
		}

		[ModelProperty(PropertyAlias = "Cm1")]
		public double Cmc1
		{
			get
			{
				return cmc1;
			}
			set
			{
				SetValue(ref cmc1, value, "Cmc1");
			}
		}

		[ModelProperty(PropertyAlias = "Cm2")]
		public double Cmc2
		{
			get
			{
				return cmc2;
			}
			set
			{
				SetValue(ref cmc2, value, "Cmc2");
			}
		}

		[ModelProperty(PropertyAlias = "Cm3")]
		public double Cmc3
		{
			get
			{
				return cmc3;
			}
			set
			{
				SetValue(ref cmc3, value, "Cmc3");
			}
		}

		[ModelProperty(PropertyAlias = "CmRa1")]
		public int CmcRank1
		{
			get
			{
				return cmcRank1;
			}
			set
			{
				SetValue(ref cmcRank1, value, "CmcRank1");
			}
		}

		[ModelProperty(PropertyAlias = "CmRa2")]
		public int CmcRank2
		{
			get
			{
				return cmcRank2;
			}
			set
			{
				SetValue(ref cmcRank2, value, "CmcRank2");
			}
		}

		[ModelProperty(PropertyAlias = "CmRa3")]
		public int CmcRank3
		{
			get
			{
				return cmcRank3;
			}
			set
			{
				SetValue(ref cmcRank3, value, "CmcRank3");
			}
		}

		[ModelProperty(PropertyAlias = "In")]
		public double Index
		{
			get
			{
				return index;
			}
			set
			{
				SetValue(ref index, value, "Index");
			}
		}

		[ModelProperty(PropertyAlias = "Do")]
		public double Dosage
		{
			get
			{
				return dosage;
			}
			set
			{
				SetValue(ref dosage, value, "Dosage");
			}
		}

		[ModelProperty(PropertyAlias = "Con0")]
		public string Conc0
		{
			get
			{
				return conc0;
			}
			set
			{
				SetValue(ref conc0, value, "Conc0");
			}
		}

		[ModelProperty(PropertyAlias = "Con1")]
		public string Conc1
		{
			get
			{
				return conc1;
			}
			set
			{
				SetValue(ref conc1, value, "Conc1");
			}
		}

		[ModelProperty(PropertyAlias = "Con2")]
		public string Conc2
		{
			get
			{
				return conc2;
			}
			set
			{
				SetValue(ref conc2, value, "Conc2");
			}
		}

		[ModelProperty(PropertyAlias = "Con3")]
		public string Conc3
		{
			get
			{
				return conc3;
			}
			set
			{
				SetValue(ref conc3, value, "Conc3");
			}
		}

		[ModelProperty(PropertyAlias = "Con4")]
		public string Conc4
		{
			get
			{
				return conc4;
			}
			set
			{
				SetValue(ref conc4, value, "Conc4");
			}
		}

		[ModelProperty(PropertyAlias = "Con5")]
		public string Conc5
		{
			get
			{
				return conc5;
			}
			set
			{
				SetValue(ref conc5, value, "Conc5");
			}
		}

		[ModelProperty(PropertyAlias = "Sa")]
		public bool Saved
		{
			get
			{
				return saved;
			}
			set
			{
				SetValue(ref saved, value, "Saved");
			}
		}

		[ModelProperty(PropertyAlias = "Na")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				SetValue(ref name, value, "Name");
			}
		}

		[ModelProperty(PropertyAlias = "SaReReOi")]
		public Guid SavedRecipeResultOid
		{
			get
			{
				return savedRecipeResultOid;
			}
			set
			{
				SetValue(ref savedRecipeResultOid, value, "SavedRecipeResultOid");
			}
		}

		[ModelProperty(PropertyAlias = "CoIn1")]
		public double ColorInconstancy1
		{
			get
			{
				return colorInconstancy1;
			}
			set
			{
				SetValue(ref colorInconstancy1, value, "ColorInconstancy1");
			}
		}

		[ModelProperty(PropertyAlias = "CoIn2")]
		public double ColorInconstancy2
		{
			get
			{
				return colorInconstancy2;
			}
			set
			{
				SetValue(ref colorInconstancy2, value, "ColorInconstancy2");
			}
		}

		[ModelProperty(PropertyAlias = "CoIn3")]
		public double ColorInconstancy3
		{
			get
			{
				return colorInconstancy3;
			}
			set
			{
				SetValue(ref colorInconstancy3, value, "ColorInconstancy3");
			}
		}

		[ModelProperty(PropertyAlias = "CoIn4")]
		public double ColorInconstancy4
		{
			get
			{
				return colorInconstancy4;
			}
			set
			{
				SetValue(ref colorInconstancy4, value, "ColorInconstancy4");
			}
		}

		[ModelProperty(PropertyAlias = "CoPr")]
		public string ColorPreviews
		{
			get
			{
				return colorPreviews;
			}
			set
			{
				SetValue(ref colorPreviews, value, "ColorPreviews");
			}
		}

		[ModelProperty(PropertyAlias = "CoLi")]
		public string ColorantsList
		{
			get
			{
				return colorantsList;
			}
			set
			{
				SetValue(ref colorantsList, value, "ColorantsList");
			}
		}

		[ModelProperty(PropertyAlias = "DeL")]
		public double DeltaL
		{
			get
			{
				return deltaL;
			}
			set
			{
				SetValue(ref deltaL, value, "DeltaL");
			}
		}

		[ModelProperty(PropertyAlias = "DeA")]
		public double DeltaA
		{
			get
			{
				return deltaA;
			}
			set
			{
				SetValue(ref deltaA, value, "DeltaA");
			}
		}

		[ModelProperty(PropertyAlias = "DeB")]
		public double DeltaB
		{
			get
			{
				return deltaB;
			}
			set
			{
				SetValue(ref deltaB, value, "DeltaB");
			}
		}

		[ModelProperty(PropertyAlias = "DeC")]
		public double DeltaC
		{
			get
			{
				return deltaC;
			}
			set
			{
				SetValue(ref deltaC, value, "DeltaC");
			}
		}

		[ModelProperty(PropertyAlias = "DeH")]
		public double DeltaH
		{
			get
			{
				return deltaH;
			}
			set
			{
				SetValue(ref deltaH, value, "DeltaH");
			}
		}

		[ModelProperty(PropertyAlias = "DeE94")]
		public double DeltaE94
		{
			get
			{
				return deltaE94;
			}
			set
			{
				SetValue(ref deltaE94, value, "DeltaE94");
			}
		}

		[ModelProperty(PropertyAlias = "DeE00")]
		public double DeltaE00
		{
			get
			{
				return deltaE00;
			}
			set
			{
				SetValue(ref deltaE00, value, "DeltaE00");
			}
		}

		[ModelProperty(PropertyAlias = "DeECm")]
		public double DeltaECmc
		{
			get
			{
				return deltaECmc;
			}
			set
			{
				SetValue(ref deltaECmc, value, "DeltaECmc");
			}
		}

		[ModelProperty(PropertyAlias = "DeEFm")]
		public double DeltaEFmc2
		{
			get
			{
				return deltaEFmc2;
			}
			set
			{
				SetValue(ref deltaEFmc2, value, "DeltaEFmc2");
			}
		}

		[ModelProperty(PropertyAlias = "DeEHu")]
		public double DeltaEHunter
		{
			get
			{
				return deltaEHunter;
			}
			set
			{
				SetValue(ref deltaEHunter, value, "DeltaEHunter");
			}
		}

		[ModelProperty(PropertyAlias = "L")]
		public double L
		{
			get
			{
				return l;
			}
			set
			{
				SetValue(ref l, value, "L");
			}
		}

		[ModelProperty(PropertyAlias = "a")]
		public double a
		{
			get
			{
				return _a;
			}
			set
			{
				SetValue(ref _a, value, "a");
			}
		}

		[ModelProperty(PropertyAlias = "b")]
		public double b
		{
			get
			{
				return _b;
			}
			set
			{
				SetValue(ref _b, value, "b");
			}
		}

		[ModelProperty(PropertyAlias = "C")]
		public double C
		{
			get
			{
				return c;
			}
			set
			{
				SetValue(ref c, value, "C");
			}
		}

		[ModelProperty(PropertyAlias = "h")]
		public double h
		{
			get
			{
				return _h;
			}
			set
			{
				SetValue(ref _h, value, "h");
			}
		}

		[ModelProperty(PropertyAlias = "DeEWiOf")]
		public double DeltaEWithOffset
		{
			get
			{
				return deltaEWithOffset;
			}
			set
			{
				SetValue(ref deltaEWithOffset, value, "DeltaEWithOffset");
			}
		}

		[ModelProperty(PropertyAlias = "Wa")]
		public bool Warning
		{
			get
			{
				return warning;
			}
			set
			{
				SetValue(ref warning, value, "Warning");
			}
		}

		[ModelProperty(PropertyAlias = "PrCo")]
		public decimal ProductionCost
		{
			get
			{
				return productionCost;
			}
			set
			{
				SetValue(ref productionCost, value, "ProductionCost");
			}
		}

		[ModelProperty(PropertyAlias = "NoPrCo")]
		public decimal NormalizedProductionCost
		{
			get
			{
				return normalizedProductionCost;
			}
			set
			{
				SetValue(ref normalizedProductionCost, value, "NormalizedProductionCost");
			}
		}

		[ModelProperty(PropertyAlias = "PaTeOi")]
		public Guid ParallelTemplateOid
		{
			get
			{
				return parallelTemplateOid;
			}
			set
			{
				SetValue(ref parallelTemplateOid, value, "ParallelTemplateOid");
			}
		}

		[ModelProperty(PropertyAlias = "PaTeNa")]
		public string ParallelTemplateName
		{
			get
			{
				return parallelTemplateName;
			}
			set
			{
				SetValue(ref parallelTemplateName, value, "ParallelTemplateName");
			}
		}

		[ModelProperty(PropertyAlias = "SeGrOi")]
		public Guid SequentialGroupOid
		{
			get
			{
				return sequentialGroupOid;
			}
			set
			{
				SetValue(ref sequentialGroupOid, value, "SequentialGroupOid");
			}
		}

		[ModelProperty(PropertyAlias = "SeGrNa")]
		public string SequentialGroupName
		{
			get
			{
				return sequentialGroupName;
			}
			set
			{
				SetValue(ref sequentialGroupName, value, "SequentialGroupName");
			}
		}

		[ModelProperty(PropertyAlias = "WaCoOpDi")]
		public bool WasContrastOptimizationDisabled
		{
			get
			{
				return wasContrastOptimizationDisabled;
			}
			set
			{
				SetValue(ref wasContrastOptimizationDisabled, value, "WasContrastOptimizationDisabled");
			}
		}

		/// <summary>
		/// The setter accepts null, which clears a previously stored contrast value.
		/// </summary>
		[ModelProperty(PropertyAlias = "CoOfCoTa")]
		public double? ContrastOfCorrectedTargetSample
		{
			get
			{
				return contrastOfCorrectedTargetSample;
			}
			set
			{
				SetValue(ref contrastOfCorrectedTargetSample, value, "ContrastOfCorrectedTargetSample");
			}
		}

		[ModelProperty(PropertyAlias = "BiCoPr")]
		public string BinderColorPreview
		{
			get
			{
				return binderColorPreview;
			}
			set
			{
				SetValue(ref binderColorPreview, value, "BinderColorPreview");
			}
		}

		[ModelProperty(PropertyAlias = "DeEEx1")]
		public double DeltaEExposed1
		{
			get
			{
				return deltaEExposed1;
			}
			set
			{
				SetValue(ref deltaEExposed1, value, "DeltaEExposed1");
			}
		}

		[ModelProperty(PropertyAlias = "DeEEx2")]
		public double DeltaEExposed2
		{
			get
			{
				return deltaEExposed2;
			}
			set
			{
				SetValue(ref deltaEExposed2, value, "DeltaEExposed2");
			}
		}

		[ModelProperty(PropertyAlias = "GrScEx1")]
		public double GreyScaleExposed1
		{
			get
			{
				return greyScaleExposed1;
			}
			set
			{
				SetValue(ref greyScaleExposed1, value, "GreyScaleExposed1");
			}
		}

		[ModelProperty(PropertyAlias = "GrScEx2")]
		public double GreyScaleExposed2
		{
			get
			{
				return greyScaleExposed2;
			}
			set
			{
				SetValue(ref greyScaleExposed2, value, "GreyScaleExposed2");
			}
		}

		/// <summary>
		/// Computed on every read from Colorant0 to Colorant5 and never stored. For Colorant0
		/// "Red", Colorant1 null and Colorant2 "Blue", the parts list becomes Red, separator, Blue,
		/// separator, and dropping the last entry gives "Red | Blue".
		/// </summary>
		[Transient(PropertyAlias = "")]
		public string ColorantsListWithoutConc
		{
			get
			{
				List<string> parts = new List<string>();
				AddIfNotEmpty(parts, Colorant0);
				AddIfNotEmpty(parts, Colorant1);
				AddIfNotEmpty(parts, Colorant2);
				AddIfNotEmpty(parts, Colorant3);
				AddIfNotEmpty(parts, Colorant4);
				AddIfNotEmpty(parts, Colorant5);
				// Each accepted slot adds a trailing separator, so when any slot was added the
				// last entry is a separator. With all slots blank the list stays empty and
				// RemoveAt(-1) would throw, so the check yields an empty string instead.
				if (parts.Count > 0)
				{
					parts.RemoveAt(parts.Count - 1);
				}
				return string.Concat(parts);
			}
		}

		/// <summary>
		/// Appends the value and then " | ", leaving the caller to drop the final separator; null,
		/// empty and whitespace-only values add nothing.
		/// </summary>
		private static void AddIfNotEmpty(List<string> queue, string str)
		{
			if (!string.IsNullOrWhiteSpace(str))
			{
				queue.Add(str);
				queue.Add(" | ");
			}
		}

		/// <summary>
		/// This and the following Get methods return the matching property with no computation, so
		/// a property and its method form always agree.
		/// </summary>
		public double GetContrast()
		{
			return Contrast;
		}

		public double GetDeltaEWithOffset()
		{
			return DeltaEWithOffset;
		}

		public double GetMetamericIndex1()
		{
			return MetamericIndex1;
		}

		public double GetMetamericIndex2()
		{
			return MetamericIndex2;
		}

		public decimal GetCostPerUnit()
		{
			return CostPerUnit;
		}

		/// <summary>
		/// Plain cast: an int with no matching enum member comes back as an unnamed enum value
		/// rather than failing.
		/// </summary>
		public EXPERTSYSTEM_RATING GetExpertRating()
		{
			return (EXPERTSYSTEM_RATING)ExpertRating;
		}

		/// <summary>
		/// Null when no recipe is set; otherwise it returns the predicted sample held by the
		/// recipe.
		/// </summary>
		public ISamplePoco GetPredictedSample()
		{
			return Recipe?.PredictedSample;
		}

		/// <summary>
		/// Returns the stored ColorantsList, not the computed ColorantsListWithoutConc.
		/// </summary>
		public string GetColorantsList()
		{
			return ColorantsList;
		}
	}
}
