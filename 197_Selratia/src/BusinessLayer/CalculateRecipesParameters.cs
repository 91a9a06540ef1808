/*
 * Bundles everything a recipe calculation needs: the standard, target and backing samples, the
 * colorant set, four parameter business objects and a colormatch template name. The first
 * constructor stores the given references as they are, so the caller and this object share them.
 * The second constructor builds new objects from another instance's members. Every member except
 * the template name can be replaced later through its property setter.
 */
using System;
using System.Data;
using System.Diagnostics;

using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.BusinessLayer
{
    /// <summary>
    /// For an instance to serialize, the types of all its fields must also be serializable.
    /// </summary>
    [Serializable]
    public class CalculateRecipesParameters
    {
        private SampleBO standardBo;
        private SampleBO targetBo;
        private ColorantSetDS colorantSetDs;
        private SampleBO backingBo;

        private CalculationParametersBO calculationParams;
        private ExpertSystemParametersBO expertSystemParams;
        private FormulationParametersBO formulationParams;
        private CombinatoricsParametersBO combinatoricsParams;

        /// <summary>
        /// No argument is checked, so null values are stored and later returned by the properties
        /// unchanged.
        /// </summary>
        public CalculateRecipesParameters( SampleBO standard, SampleBO target, ColorantSetDS colorantSet, SampleBO backing, 
            CalculationParametersBO calculationParams, ExpertSystemParametersBO expertSystemParams, 
            FormulationParametersBO formulationParams, CombinatoricsParametersBO combinatoricsParams, string colormatchTemplateName)
        {
            this.standardBo = standard;
            this.targetBo = target;
            this.colorantSetDs = colorantSet;
            this.backingBo = backing;
            this.calculationParams = calculationParams;
            this.expertSystemParams = expertSystemParams;
            this.formulationParams = formulationParams;
            this.combinatoricsParams = combinatoricsParams;
            this.ColormatchTemplateName = colormatchTemplateName;
        }

        /// <summary>
        /// Each sample and parameter member is cast to its data set type and passed to a new
        /// business object constructor, so the copy holds distinct instances. Replacing a member of
        /// one instance through a setter leaves the other untouched. Passing a null other throws
        /// NullReferenceException on the first member access.
        /// </summary>
        public CalculateRecipesParameters( CalculateRecipesParameters other )
        {
            this.standardBo = new SampleBO( (DataSet)other.standardBo );
            this.targetBo = new Selratia.BusinessObject.SampleBO((DataSet)other.targetBo);
            // The field is typed as the data set, but here it receives a ColorantSetBO built from
            // the other's set. Its runtime type after copying can therefore differ from what the
            // first constructor stored.
            this.colorantSetDs = new ColorantSetBO( other.colorantSetDs );
            this.backingBo = new Selratia.BusinessObject.SampleBO((DataSet)other.backingBo);

            this.calculationParams = new CalculationParametersBO((CalculationParametersDS)other.calculationParams);
            this.expertSystemParams = new ExpertSystemParametersBO((ExpertSystemParametersDS)other.expertSystemParams);
            this.formulationParams = new FormulationParametersBO((FormulationParametersDS)other.formulationParams);
            this.combinatoricsParams = new CombinatoricsParametersBO((CombinatoricsParametersDS)other.combinatoricsParams);

            // Strings are immutable, so sharing the name with the other instance is enough.
            this.ColormatchTemplateName = other.ColormatchTemplateName;
        }

        public SampleBO StandardBO
        {
            [DebuggerStepThrough] get { return standardBo; }
            [DebuggerStepThrough] set { standardBo = value; }
        }

        public SampleBO TargetBo
        {
            [DebuggerStepThrough] get { return targetBo; }
            [DebuggerStepThrough] set { targetBo = value; }
        }

        public ColorantSetDS ColorantSetDs
        {
            [DebuggerStepThrough] get { return colorantSetDs; }
            [DebuggerStepThrough] set { colorantSetDs = value; }
        }

        public SampleBO BackingBo
        {
            [DebuggerStepThrough] get { return backingBo; }
            [DebuggerStepThrough] set { backingBo = value; }
        }

        public CalculationParametersBO CalculationParams 
        { 
            [DebuggerStepThrough] get { return calculationParams; }
            [DebuggerStepThrough] set { calculationParams = value; }
        }

        public ExpertSystemParametersBO ExpertSystemParams
        {
            [DebuggerStepThrough] get { return expertSystemParams; }
            [DebuggerStepThrough] set { expertSystemParams = value; }
        }

        public FormulationParametersBO FormulationParams
        {
            [DebuggerStepThrough] get { return formulationParams; }
            [DebuggerStepThrough] set { formulationParams = value; }
        }

        public CombinatoricsParametersBO CombinatoricsParams
        { 
            [DebuggerStepThrough] get { return combinatoricsParams; }
            [DebuggerStepThrough] set { combinatoricsParams = value; }
        }

        /// <summary>
        /// The property is get-only, so the name is fixed by whichever constructor ran.
        /// </summary>
        public string ColormatchTemplateName { get; }
    }
}
