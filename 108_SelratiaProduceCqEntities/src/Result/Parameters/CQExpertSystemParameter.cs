/*
 * Positional record linking an expert key, its limit kind, default value and memo to option, group
 * and application Oids.
 */
using System;
using Selratia.Produce.Cq.Entities.Result.Enums;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

public record CQExpertSystemParameter
(
	Guid ExpertKeyOid,
	string ExpertKey,
	CQExpertLimitKindEnum LimitKind,
	double DefaultValue,
	string Memo,
	Guid ExpertOptionOid,
	Guid ExpertGroupOid,
	Guid ApplicationOid
);
