/*
 * Builds illuminant and observer settings from one status repository call. A missing default
 * illuminant or observer is replaced with a constant fallback, and active illuminants are copied
 * into a list that stays null when the repository returns null. The observer list always comes
 * from constants.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class IlluminantObserverFacade
{
  IStatusRepository statusRepository;

  public IlluminantObserverFacade(IStatusRepository statusRepository)
  {
    this.statusRepository = statusRepository;
  }

  public IlluminantObserverInfoDto GetInfo()
  {
    var (defaultIlluminant, defaultObserver, activeIlluminants) = statusRepository.GetDefaultIlluminantDefaultObserverAndActiveIlluminants();
    return new IlluminantObserverInfoDto
    {
      DefaultIlluminant = defaultIlluminant ?? Constants.DefaultIlluminantValue,
      DefaultObserver = defaultObserver ?? Constants.DefaultObserverValue,
      ActiveIlluminants = activeIlluminants?.ToList(),
      Observers = Constants.Observers
    };
  }
}
