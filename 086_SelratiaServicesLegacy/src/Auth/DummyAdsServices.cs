/*
 * Implements IAdsService with members that all throw NotImplementedException. Any call made
 * through this implementation fails at runtime, so none of its methods can be used.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Auth;

public class DummyAdsServices : IAdsService
{
   public string ExtractUserName(string windowsName)
   {
      throw new NotImplementedException();
   }

   public ISet<string> GetAdUserGroupNames(string windowsName, string ldapRoot)
   {
      throw new NotImplementedException();
   }

   public string ExtractDomain(string windowsName)
   {
      throw new NotImplementedException();
   }

   public IReadOnlyCollection<IReadonlyAdGroup> GetAllAdUserGroupIds(string windowsName, string groupPattern,
      string root)
   {
      throw new NotImplementedException();
   }

   public bool Login(string username, string password)
   {
      throw new NotImplementedException();
   }
}
