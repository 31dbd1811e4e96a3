/*
 * Stand-in for the Win32 kernel32.dll entry points the suite calls on its run path, built with gcc into
 * libkernel32.so: GetDiskFreeSpaceEx reports the free and total space of the file system holding the
 * given directory on this machine (statvfs).
 */
#include <stdint.h>
#include <sys/statvfs.h>

int GetDiskFreeSpaceEx(const char *directory, uint64_t *freeAvailable, uint64_t *total, uint64_t *totalFree)
{
    struct statvfs s;
    if (statvfs(directory && *directory ? directory : "/", &s) != 0)
        return 0;
    if (freeAvailable) *freeAvailable = (uint64_t)s.f_bavail * s.f_frsize;
    if (total) *total = (uint64_t)s.f_blocks * s.f_frsize;
    if (totalFree) *totalFree = (uint64_t)s.f_bfree * s.f_frsize;
    return 1;
}

int GetDiskFreeSpaceExA(const char *directory, uint64_t *freeAvailable, uint64_t *total, uint64_t *totalFree)
{
    return GetDiskFreeSpaceEx(directory, freeAvailable, total, totalFree);
}
