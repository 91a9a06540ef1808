/*
 * Immutable user formula holding an id, before and after strings and a title. The constructor
 * stores the arguments unchanged and does not check for null or empty strings.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxUserFormula
    {
        public  SmnxUserFormula(int formulaId, string formulaBefore, string formulaAfter, string formulaTitle)
        {
            UserFormulaId = formulaId;
            UserFormulaBefore = formulaBefore;
            UserFormulaAfter = formulaAfter;
            UserFormulaTitle = formulaTitle;
        }

        public int UserFormulaId { get; }

        public string UserFormulaBefore { get; }

        public string UserFormulaAfter { get; }

        public string UserFormulaTitle { get; }
    }
}
