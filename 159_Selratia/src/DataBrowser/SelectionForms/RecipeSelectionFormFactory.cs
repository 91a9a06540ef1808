/*
 * Lazily builds a single shared factory instance, and each Create call hands out a new
 * RecipeSelectionForm.
 */
using System;
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// Factory for creating windows based on RecipeForm.
	/// </summary>
	public class RecipeSelectionFormFactory : IRecipeSelectionFormFactory
	{
        #region Singleton

        static RecipeSelectionFormFactory instance;

        static object syncRoot = new Object();

        public static RecipeSelectionFormFactory Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each building one.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new RecipeSelectionFormFactory();
                    }
                }

                return instance;
            }
        } 
        #endregion

        #region IRecipeSelectionFormFactory Members

        public IRecipeSelectionForm Create()
		{
			return new RecipeSelectionForm();
		} 
        #endregion
    }
}
