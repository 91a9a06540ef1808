/*
 * Async callback that turns typed search text into a list of advanced search items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Domain.Search.SpecificAdvancedSearch;

public delegate Task<List<SpecificAdvancedSearchItem>> SearchDuringTypingDelegate(string searchText);
