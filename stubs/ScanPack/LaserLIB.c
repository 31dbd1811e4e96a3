/*
 * Stand-in for the vendor's LaserLIB.dll (laser/marking library of the scan controller), built
 * into libLaserLIB.so and linked to the ScanPack stand-in (libScanPack.so), whose controller state
 * it reads. Only the entry points the suite calls.
 */
#include "ScanPack.h"

/* Status word of the named controller: bits as decoded by the callers' flag tables */
spk_rc CheckScanner(const char *name, uint32_t *status)
{
    return spk_stub_status(name, status);
}
