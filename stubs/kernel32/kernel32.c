/*
 * Stand-in for the Win32 kernel32.dll entry points the suite calls on its run path, built with gcc into
 * libkernel32.so: GetDiskFreeSpaceEx reports the free and total space of the file system holding the
 * given directory on this machine (statvfs). A Windows path is taken as this machine's: the drive letter
 * is dropped, backslashes become '/', and a folder not made yet counts with its nearest existing parent
 * (on Windows any folder of a drive gives that drive's space).
 */
#include <stdint.h>
#include <string.h>
#include <sys/statvfs.h>

static int fill(const struct statvfs *s, uint64_t *freeAvailable, uint64_t *total, uint64_t *totalFree);

int GetDiskFreeSpaceEx(const char *directory, uint64_t *freeAvailable, uint64_t *total, uint64_t *totalFree)
{
    struct statvfs s;
    char path[4096];
    const char *d = directory ? directory : "";
    if (d[0] && d[1] == ':')
        d += 2;
    strncpy(path, *d ? d : "/", sizeof path - 1);
    path[sizeof path - 1] = 0;
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    while (statvfs(path, &s) != 0)
    {
        char *slash = strrchr(path, '/');
        if (!slash)
            return statvfs(".", &s) == 0 ? fill(&s, freeAvailable, total, totalFree) : 0;
        slash[slash == path] = 0; /* "/x" -> "/" */
    }
    return fill(&s, freeAvailable, total, totalFree);
}

static int fill(const struct statvfs *s, uint64_t *freeAvailable, uint64_t *total, uint64_t *totalFree)
{
    if (freeAvailable) *freeAvailable = (uint64_t)s->f_bavail * s->f_frsize;
    if (total) *total = (uint64_t)s->f_blocks * s->f_frsize;
    if (totalFree) *totalFree = (uint64_t)s->f_bfree * s->f_frsize;
    return 1;
}

int GetDiskFreeSpaceExA(const char *directory, uint64_t *freeAvailable, uint64_t *total, uint64_t *totalFree)
{
    return GetDiskFreeSpaceEx(directory, freeAvailable, total, totalFree);
}
