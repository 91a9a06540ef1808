namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// Rules that set the names and paths given to business objects when they are saved.
    /// </summary>
    public interface IEnhancedNamePathHandler
    {
        bool HasSpecialHandling();
       
        bool HasSpecialHandlingForObject(object bo);

        /// <summary>
        /// The passed BO defines the context (rule) based on which its decided whether a name is user choose able.
        /// If no BO is passed, the UI can decide whether it shows a field to type in a name at all. 
        /// </summary>       
        bool IsNameUserChooseable(IBO boToSave = null);
        
        /// <summary>
        /// The extra objects add context to the rule used to build the name.
        /// </summary>
        string GetNameForBo(IBO boToSave, IBO boTwo = null, IBO boThree = null);

        /// <summary>
        /// The passed BO defines the context (rule) based on which its decided whether a path is user chooseable.
        /// If no BO is passed, the UI can decide whether it shows a field to type in a path at all.
        /// </summary>     
        bool IsPathUserChooseable(IBO boToSave = null, IFolder folder = null);
        
        string GetPathForBo(IBO boToSave, IFolder folder = null, IBO boThree = null);


    }
}
