/*
 * Patch traits as distinct bits, each double the previous: SUBSTRATE is 1, CYAN 32, MIXCOLOR 1024;
 * no member names zero.
 */
namespace Selratia.Domain.Constants;

public enum PATCH_CHARACTER_ENUM
{
    SUBSTRATE = 1 << 0,
    NO_BLACK = SUBSTRATE << 1,
    PURE = NO_BLACK << 1,
    FULLTONE = PURE << 1,
    CMY_GRAY = FULLTONE << 1,
    CYAN = CMY_GRAY << 1,
    MAGENTA = CYAN << 1,
    YELLOW = MAGENTA << 1,
    BLACK = YELLOW << 1,
    SPOTCOLOR = BLACK << 1,
    MIXCOLOR = SPOTCOLOR << 1,
}
