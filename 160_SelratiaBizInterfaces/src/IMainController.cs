/*
 * Adds to IMainControllerPoco entry points for recipe correction, given either a ResultDS or a
 * result Guid with an optional adapter. It also adds QC job editing, job folder path choice and QC
 * template selection.
 */
using System;

using Selratia.Domain.Interfaces.Ui;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
	public interface IMainController : IMainControllerPoco
	{
        void ToCorrectRecipe(ResultDS resultToCorrect = null, IPhysicalSampleEditorSolidRecipeAdapter adapter = null);
        void ToCorrectRecipeWithLoading(Guid resultOid, IPhysicalSampleEditorSolidRecipeAdapter adapter = null);
		void ToEditQCJob(IJob job);
		bool ChooseJobFolderPath(IJob job);
		IJob SelectQCTemplate();
	}
}
