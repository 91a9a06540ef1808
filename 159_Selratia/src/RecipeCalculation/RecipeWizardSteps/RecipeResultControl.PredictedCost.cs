/*
 * Keeps a sample's predicted production, unit and normalized costs in a nested class, and opens a
 * quick color quality correction job for one result. The cost setters accept only positive values,
 * but the constructor stores whatever it is given. The job method passes one result to a command
 * and shows a warning when the command fails.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Commands;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Message.Windows;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
    public partial class RecipeResultControl : BaseControl, IRecipeWizardStep, ISupportInitialize
    {
        /// <summary>
        /// Shared by all instances; it is null when ServiceLocator.ObjectFactory is null, so any
        /// use must allow for a missing logger.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        #region Predicted cost 

        private class PredictedCost
        {
            private readonly Guid predictedSampleOid;
            private double productionCost;
            private double costPerUnit;
            private double normalizedProductionCost;

            /// <summary>
            /// Values are stored unchecked here, so zero or negative costs can enter through
            /// construction even though the setters reject them.
            /// </summary>
            public PredictedCost(Guid predictedSampleOid, double costPerUnit, double productionCost, double normalizedProductionCost)
            {
                this.predictedSampleOid = predictedSampleOid;
                this.costPerUnit = costPerUnit;
                this.productionCost = productionCost;
                this.normalizedProductionCost = normalizedProductionCost;
            }

            public double ProductionCost
            {
                get { return productionCost; }
                set
                {
                    // A non-positive value is ignored and the previous cost is kept: setting 12.5
                    // and then 0 leaves 12.5.
                    if (value > 0)
                        productionCost = value;
                }
            }

            public double CostPerUnit
            {
                get { return costPerUnit; }
                set
                {
                    if (value > 0)
                    {
                        costPerUnit = value;
                    }

                }
            }

            public double NormalizedProductionCost
            {
                get { return normalizedProductionCost; }
                set
                {
                    if (value > 0)
                        normalizedProductionCost = value;
                }
            }
        }

        #endregion
        private async Task OpenQuickColorQualityCorrectionJobAsync(Result result, MainViewModel mvm)
        {
            // The result is wrapped in a one-element array with the Result folder type, and
            // CancellationToken.None means the call cannot be cancelled.
            var commandResult = await quickColorQualityCorrectionJobCommand.ExecuteAsync(new OpenPreviewElementsCommandParameters(new []{result}, mvm, FolderType.Result), CancellationToken.None);
            if (!commandResult.Success)
            {
                MessageBoxHelper.Instance
                    .Warning(commandResult.Message);
            }
        }
    }
}
