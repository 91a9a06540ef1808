namespace Selratia.Biz.Datasets {

    public partial class ExportRecipeDS {

        public partial class RecipeDataTable {

            // Default values of the two required date columns, which the hand-kept InitClass
            // (ExportRecipeDS.Designer.cs) assigns; VS's generator declares them, Mono's xsd does not.
            private static System.DateTime columnCreationDate_defaultValue = System.DateTime.MinValue;

            private static System.DateTime columnModificationDate_defaultValue = System.DateTime.MinValue;
        }
    }
}
