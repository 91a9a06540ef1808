/*
 * Builds ExpertOption entities, either new ones or copies of a read-only option, and fills both
 * kinds through one shared SetValues step. Copy deep-copies each expert key through the injected
 * IExpertKeyFactory, so the copy holds its own key objects rather than the source's.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.ColorantSetAggregate;  

public class ExpertOptionFactory : EntityFactoryBase<ExpertOption>, IExpertOptionFactory
{
  private readonly IExpertKeyFactory expertKeyFactory;
  
  public ExpertOptionFactory(IExpertKeyFactory expertKeyFactory)
  {
    this.expertKeyFactory = expertKeyFactory;
  }
  
  public ExpertOption Copy(IReadOnlyExpertOption expertGroup)
  {
    Check.ArgumentNullCheck(expertGroup, nameof(expertGroup), nameof(Copy));
    // Passes the source's Oid to the base Create overload, whereas Create(name, info, expertKeys)
    // uses the parameterless one.
    var result = Create(expertGroup.Oid);
    var expertKeys = new List<ExpertKey>();
    foreach (var expertKey in expertGroup.GetExpertKeys())
    {
      var expertKeyCopy = expertKeyFactory.Copy(expertKey);
      expertKeys.Add(expertKeyCopy);
    }
    SetValues(result, expertGroup.Name, expertGroup.Info, expertKeys);
    return result;
  }
  
  public ExpertOption Create(string name, string info, List<ExpertKey> expertKeys)
  {
    var result = Create();
    // A null key list becomes an empty one, so the null check in SetValues is never reached from
    // here.
    SetValues(result, name, info, expertKeys ?? new List<ExpertKey>());
    return result;
  }

  public ExpertOption CreateExpertOption()
  {
    return Create();
  }

  private static void SetValues(ExpertOption expertGroup, string name, string info, List<ExpertKey> expertKeys)
  {
    // Limits are checked before any assignment: a 256-character name throws, 255 passes, and a
    // null name or info is accepted.
    if (name is not null && name.Length > 255)
    {
      throw new ArgumentException("Maximum length for name is 255");
    }
    if (info is not null && info.Length > 2000)
    {
      throw new ArgumentException("Maximum length for info is 2000");
    }
    Check.ArgumentNullCheck(expertKeys, nameof(expertKeys), nameof(SetValues));
    expertGroup.Name = name;
    expertGroup.Info = info;
    foreach (var expertKey in expertKeys)
    {
      expertGroup.AddExpertKey(expertKey);
    }
  }
}
