/*
 * Positional record holding an application's Oid, name, integer TreatAs value and two boolean
 * flags.
 */
using System;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQExpertApplication
(
	Guid ApplicationOid,
	string Name,
	int TreatAs,
	bool DefaultApplication,
	bool KeepBadIngredientsOrDefault
);
