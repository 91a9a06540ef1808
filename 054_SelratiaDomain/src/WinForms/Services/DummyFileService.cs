/*
 * An IFileService whose two permission methods both throw NotImplementedException on every call.
 */
using System;
using Selratia.Domain.WinForms.Interfaces.Services;

namespace Selratia.Domain.WinForms.Services;

public class DummyFileService : IFileService
{
   public void GiveFullPermissionToEverybody(string fileName)
   {
      throw new NotImplementedException();
   }

   public void CreateDirectoryWithFullPermissionToEverybody(string path)
   {
      throw new NotImplementedException();
   }
}
