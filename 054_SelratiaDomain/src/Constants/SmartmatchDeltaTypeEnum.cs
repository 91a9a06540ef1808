/*
 * Six delta types numbered 0 to 5; E is 0 and default.
 */
namespace Selratia.Domain.Constants;

public enum SmartmatchDeltaTypeEnum
{
	E,
	E00,
	Cmc21,
	Cmc11,
	E94,
	ENorm,
}
