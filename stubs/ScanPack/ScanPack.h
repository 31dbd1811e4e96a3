/*
 * Stand-in for the vendor's ScanPack.dll and LaserLIB.dll (scan controller client libraries),
 * built with gcc into libScanPack.so / libLaserLIB.so. Shared declarations of both sources.
 * Only the entry points the suite calls are written, with the signatures ScanPackLib.cs declares.
 */
#ifndef SCANPACK_STUB_H
#define SCANPACK_STUB_H

#include <stdint.h>

typedef uint32_t spk_rc;

/* Return codes: the values of ScanPackHelper.SPK_RC */
#define SPK_OPERATION_OK                0x00000000
#define SPK_DEVICE_LOCK_ERROR           0x00000008
#define SPK_DEVICE_UNLOCK_ERROR         0x00000009
#define SPK_BUFFER_PROVIDED_TOO_SMALL   0x00000407
#define SPK_SYNC_DOMAIN_NOT_AVAILABLE   0x00000409
#define SPK_BAD_DATA_POINTER            0x00000141
#define CONNECTION_LOST                 0x00002715

/* Status word bits reported by CheckScanner */
#define ST_SYNC_DOMAIN      (1u << 0)
#define ST_MESSAGE_SOCKET   (1u << 1)
#define ST_STATUS_SOCKET    (1u << 2)
#define ST_COMMAND_SOCKET   (1u << 3)
#define ST_SPK_UNLOCKED     (1u << 8)
#define ST_SPK_LOCKED       (1u << 9)
#define ST_NET_UNLOCKED     (1u << 16)
#define ST_NET_LOCKED       (1u << 17)

/* Status word of the named controller (0 when no such controller); in ScanPack.c */
spk_rc spk_stub_status(const char *name, uint32_t *status);

/* Marking (ScanPack.c): parameter blocks kept per sync domain, and a text line written to the
 * domain's open vector dump file (nothing when none is open) */
#define SPK_OPERATION_FAILED            0x00000001
enum { SPK_BLOCK_POLYGON, SPK_BLOCK_COORDINATION, SPK_BLOCK_RASTER, SPK_BLOCK_ROTARY, SPK_BLOCK_STAGE_OFFSET, SPK_BLOCK_COUNT };
spk_rc spk_stub_block(uint32_t sdh, int block, void *data, uint32_t size, int set);
spk_rc spk_stub_record(uint32_t sdh, const char *format, ...);

/* Name of the controller of an open sync domain, NULL for none (ScanPack.c) */
const char *spk_stub_name(uint32_t sdh);

#endif
