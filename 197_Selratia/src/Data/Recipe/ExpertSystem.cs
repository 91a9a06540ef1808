/*
 * Static entry points that load and save expert-system datasets through ExpertSystemDO. Each one
 * opens and disposes its own data object, except the save that takes a transaction, which works
 * within the caller's transaction. CreateApplications builds on these calls. It reads a result
 * template and fetches the admin expert system for the template's colorant set. It then turns
 * every combination of expert options into an application with its parameter rows and writes the
 * compressed parameters back onto the template. GetCombinations supplies those combinations by
 * recursing over the expert groups.
 */
using System.Collections.Generic;
using System.Text;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.DbEntities.JobAggregate;
using ExpertSystemParametersBlob = Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using Selratia.Framework.SequentialGuids;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Biz.Temporary;
using static Selratia.Biz.Datasets.ExpertSystemAdminDS;
using System;
using System.Linq;

namespace Selratia.Data.Recipe;

	public static class ExpertSystem
	{
		public static string VssId = "$Id$";

		public static ExpertSystemDS GetExpertSystem(Guid colorantSetOid, Guid languageOid)
		{
			using (ExpertSystemDO expSys = new ExpertSystemDO())
			{
				ExpertSystemDS ret = new ExpertSystemDS();
				expSys.GetExpertSystem(ret, colorantSetOid);
				return ret;
			}
		}

		public static ExpertSystemAdminDS GetExpertSystemForAdministration()
		{
			using (ExpertSystemDO expertSystemDO = new ExpertSystemDO())
			{
				ExpertSystemAdminDS ret = new ExpertSystemAdminDS();
				expertSystemDO.GetExpertSystemAdmin(ret);
				return ret;
			}
		}

		/// <summary>
		/// Return a ExpertSystemAdminDS for a colorant set
		/// </summary>
		/// <param name="colorantSetOid"></param>
		/// <returns></returns>
		public static ExpertSystemAdminDS GetExpertSystemForAdministration(Guid colorantSetOid)
		{
			using (ExpertSystemDO expertSystemDO = new ExpertSystemDO())
			{
				ExpertSystemAdminDS ret = new ExpertSystemAdminDS();
				expertSystemDO.GetExpertSystemAdmin(ret, colorantSetOid);
				return ret;
			}
		}

		/// <summary>
		/// Return a ExpertSystemAdminDS for a colorant set
		/// </summary>
		/// <param name="colorantSetOid"></param>
		/// <returns></returns>
		public static ExpertSystemAdminDS GetExpertSystemForExport(Guid colorantSetOid)
		{
			using (ExpertSystemDO expertSystemDO = new ExpertSystemDO())
			{
				ExpertSystemAdminDS ret = new ExpertSystemAdminDS();
				expertSystemDO.GetExpertSystemAdminForExport(ret, colorantSetOid);
				return ret;
			}
		}

		public static void SaveExpertSystemForAdministration(ExpertSystemAdminDS expertSystemAdminDs)
		{
			using (ExpertSystemDO expertSystemDO = new ExpertSystemDO())
			{
				expertSystemDO.SaveExpertSystemAdmin(expertSystemAdminDs);
			}
		}

		/// <summary>
		/// Saves through the caller's transaction, passed on by reference to the data object.
		/// </summary>
		public static void SaveExpertSystemForAdministration(ExpertSystemAdminDS expertSystemAdminDs,
			ref IClassicTransaction tran)
		{
			ExpertSystemDO exDO = new ExpertSystemDO();
			exDO.SaveExpertSystemAdmin(expertSystemAdminDs, ref tran);
		}

		public static void CreateApplications(Guid templateGuid)
		{
			using (ResultDO resultDO = new ResultDO())
			{
				ResultBO template = new ResultBO();
				resultDO.GetResult(template, templateGuid);
				ResultDS.ResultRow rESultRow = template.Result[0];
				InplaceBlobber ib = InplaceBlobber.Instance;
				// The blobs must be loaded before ExpertSystemParameters is read from the row.
				ib.PreloadAllBlobs(rESultRow);
				ib.LoadBlob(rESultRow, BlobType.ResultExpertSystemParameters);
				ExpertSystemParametersBO pararsBo = new ExpertSystemParametersBO();
				pararsBo.Set(rESultRow.ExpertSystemParameters);
				var es = GetExpertSystemForAdministration(rESultRow.ColorantSet);
				
				// This is a fresh dataset, so the blob written at the end holds only the
				// applications built here and replaces what the template held.
				ExpertSystemParametersBlob.ExpertSystemParametersDS ds = new ExpertSystemParametersBlob.ExpertSystemParametersDS();

				// Each combination has at most one option per group and yields one application
				// row.
				foreach (var ee in GetCombinations(es.ExpertGroup, 0) )
				{
					ExpertSystemParametersBlob.ExpertSystemParametersDS.ExpertApplicationRow app =
						ds.ExpertApplication.AddExpertApplicationRow(
							SequentialGuidCreator.NewGuid(), 
							"", 
							2,
							false,
							false);

					// The name is an XML-like string with one element per chosen group, e.g.
					// <ExpertApplication><G1>O1</G1></ExpertApplication>. The empty combination
					// gives <ExpertApplication></ExpertApplication>.
					StringBuilder sb = new StringBuilder();
					sb.Append("<ExpertApplication>");
					foreach (var eek in ee)
					{
						foreach (var eeka in eek.ExpertOptionRow.GetExpertOption_ExpertKeyRows())
						{
							// Option-key links whose key row is missing add no parameter. Each
							// added parameter copies the key's limit kind, default value and memo,
							// and points to its option, group and application.
							if (eeka.ExpertKeyRow != null)
							{
								ds.ExpertSystemParameter.AddExpertSystemParameterRow(eeka.ExpertKey_OID,
									eeka.ExpertKeyRow.ExpertKey, eeka.ExpertKeyRow.LimitKind, eeka.ExpertKeyRow.DefaultValue,
									eeka.ExpertKeyRow.Memo, eeka.ExpertOption_OID,
									eek.ExpertGroup_OID, app.Application_OID);
							}
						}
						sb.Append("<")
							.Append(eek.ExpertGroupRow.Name)
							.Append(">")
							.Append(eek.ExpertOptionRow.Name)
							.Append("</")
							.Append(eek.ExpertGroupRow.Name)
							.Append(">");
					}
					sb.Append("</ExpertApplication>");
					app.Name = sb.ToString();
				}
				// The template row receives the compressed dataset, and saving through Template
				// persists the new applications.
				template.Result[0].ExpertSystemParameters = new ExpertSystemParametersBO(ds).GetCompressedData();
				using(Template tBiz = new Template())
				{
					tBiz.SaveTemplates(template);
				}
			}
		}

		/// <summary>
		/// Returns every way of picking either one option or nothing from each group, starting at
		/// groupIndex. The result has the product of (options + 1) over the groups, including one
		/// empty list. Example: groups A {a1, a2} and B {b1} give [a1,b1], [a1], [a2,b1], [a2],
		/// [b1] and [], which is 3 × 2 = 6. The table needs a row at groupIndex.
		/// </summary>
		private static IEnumerable<List<ExpertGroup_ExpertOptionRow>> GetCombinations(
			ExpertGroupDataTable groupos, int groupIndex)
		{			
			var ret = new List<List<ExpertGroup_ExpertOptionRow>>();

			foreach (var groupOption in groupos[groupIndex].GetExpertGroup_ExpertOptionRows())
			{
				if (groupos.Count == (groupIndex + 1))
				{
                    var groupOptionList = new List<ExpertGroup_ExpertOptionRow>();
                    groupOptionList.Add(groupOption);
                    ret.Add(groupOptionList);
                }
				else
				{
					foreach (var r in GetCombinations(groupos, groupIndex+1))
					{
						// Inserting at the front changes the list in place. Each recursive call
						// builds new lists, so no other combination sees the change.
						r.Insert(0, groupOption);
						ret.Add(r);
					}
				}
			}
			// After one entry per option comes the case where this group is left out. For the last
			// group that is the empty list; otherwise it is every combination of the later groups.
			if (groupos.Count == (groupIndex + 1))
			{
				var emptyList = new List<ExpertGroup_ExpertOptionRow>();
                ret.Add(emptyList);
            }
			else
			{
				foreach(var r in GetCombinations(groupos, groupIndex+1))
				{
					ret.Add(r);
				}
			}

			return ret;
		}
	}
