/*
 * Makes an element's name unique within a collection by appending _0, _1 and so on until no member
 * has that name. Null or empty collections are left alone before the element is even checked.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Selratia.Services.Legacy.StringUtils
{
	public class NamingService : INamingService
	{
		private readonly IColibriLoggerSingleton log;

		public NamingService(IColibriLoggerSingleton log)
		{
			this.log = log;
		}

		public void SetUniqueNameForElement(INameable element, IReadOnlyCollection<INameable> elements)
		{
			if (elements == null || elements.Count < 1)
			{
				return;
			}

			if (element == null)
			{
				log.Warn("SetUniqueNameForElement: No element!");
				return;
			}

			// Example: name Mix with members Mix and Mix_0 tries Mix, then Mix_0, then settles on
			// Mix_1. An element already in the collection matches its own name, so it always gets
			// a suffix.
			var newUniqueName = element.Name;
			int postfixNumber = 0;
			while (elements.FirstOrDefault(c => c.Name.Equals(newUniqueName)) is not null)
			{
				newUniqueName = element.Name + "_" + postfixNumber++;
			}

			element.Name = newUniqueName;
		}
	}
}
