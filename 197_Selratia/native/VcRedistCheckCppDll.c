/* VcRedistCheckCppDll: the small native library VcRedistChecker (src/BusinessObject/VcRedistChecker.cs)
   loads to see that native code runs; its one export AddOne returns its argument plus one. */
#if defined(_WIN32)
#define EXPORT __declspec(dllexport)
#else
#define EXPORT __attribute__((visibility("default")))
#endif

EXPORT int AddOne(int a)
{
    return a + 1;
}
