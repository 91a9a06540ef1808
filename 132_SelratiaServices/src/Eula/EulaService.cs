/*
 * Holds fixed EULA settings: confirmation is not required, the text comes from the localized
 * resources and the link starts as an empty string.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Eula;

public class EulaService : IEulaService
{
 public bool IsEulaRequired { get; set; }
 public string EulaText { get; set; }
 public string EulaHref { get; set; }

 public EulaService()
 {
  IsEulaRequired = false;
  EulaText = LiteralsResx.EulaConfirmation;
  EulaHref = "";
 }
}
