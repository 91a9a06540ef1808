/*
 * Wraps an external method rule and links it to a job template. The rule's pattern is written into
 * the template's ExternalJobMethod property, and the template's OID is stored back in the rule.
 * Templates are looked up by that OID, and changing the pattern re-saves a linked template so that
 * the two stay in step.
 */
using System;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.QC.Model
{
	public class ExternalQCJobTemplateRule
	{
		private ExternalMethodRule rule;

		public ExternalQCJobTemplateRule(ExternalMethodRule rule)
		{
			this.rule = rule;
		}

		public string RuleDescription
		{
			get
			{
				return rule.Pattern;
			}
			set
			{
				if (rule.Pattern != value)
				{
					rule.Pattern = value;

					if (GetTemplate(false) != null)
					{
						SetTemplate(GetTemplate(false));
					}
				}
			}
		}

		public ExternalMethodRule GetExternalMethodRule()
		{
			return rule;
		}

		public string TemplateName
		{
			get
			{
				IJob template = GetTemplate(false);
				return template != null ? template.Name : "";
			}
		}

		public string TemplatePath
		{
			get
			{
				IJob template = GetTemplate(false);
				return template != null ? template.PathAndName : "";
			}
		}

		/// <summary>
		/// Returns null when no job exists for the stored OID, unless the caller asks for an
		/// exception that names the pattern.
		/// </summary>
		public IJob GetTemplate(bool throwException)
		{
			IJob template = ColibriBusinessObjectFactory.GetJobIfExists(rule.GetMethodOid());

			if (template == null) 
			{
				if (throwException)
				{
					throw new ApplicationException(Literals.Instance.GetLiteral("QC_TEMPLATE_NOT_DEFINED") + ": " + rule.Pattern);
				}
				else
				{
					return null;
				}
			}
			return template;
		}

		public void SetTemplate(IJob jobTemplate)
		{
			string currentPattern = ExternalQCJob.GetProperty("ExternalJobMethod", jobTemplate);

			// The property is rewritten only when it differs, but the template is always saved and
			// its OID stored in the rule.
			if (!rule.Pattern.Equals(currentPattern))
			{
				ExternalQCJob.SetProperty("ExternalJobMethod", jobTemplate, rule.Pattern);
			}

			jobTemplate.Save();

			rule.SetMethodOid(jobTemplate.OID);
		}

		public string GetMethodIdentifier()
		{
			return rule.Pattern;
		}
	}
}
