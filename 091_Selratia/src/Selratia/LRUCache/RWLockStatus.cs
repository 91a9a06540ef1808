/*
 * Three reader-writer lock states with the explicit values 0, 1 and 2.
 */
namespace Selratia.LRUCache;

public enum RWLockStatus {
    UNLOCKED = 0,
    READ_LOCK = 1,
    WRITE_LOCK = 2
}
