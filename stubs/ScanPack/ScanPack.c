/*
 * Stand-in for the vendor's ScanPack.dll (scan controller client library), built into
 * libScanPack.so. A plain stand-in of the controller device:
 * - the controllers come from the environment variable SPK_STUB_CONTROLLERS,
 *   "name=address[,name=address...]" (addresses on this machine, e.g. 127.0.0.1);
 * - sync-domain handles are kept in memory; the lock owner of each controller is a file
 *   <SPK_STUB_DIR or /tmp/ScanPackStub>/<name>.lock holding the owner's pid and text, so other
 *   processes see the lock (a lock whose process has ended counts as released);
 * - the transform maths is real (rows X, Y, Z of a 3x4 matrix, angles in radians).
 */
#include "ScanPack.h"
#include <errno.h>
#include <math.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define MAX_SD 256
#define NAME_LEN 80

typedef struct { char name[NAME_LEN]; uint32_t ConnectionStatus, ResvA, ResvB, ResvC, ResvD; } SyncDomainNames;
typedef struct { char m_LaserIpaddress[40], m_LaserFileHostname[40], m_LaserFileIpaddress[40],
    m_LaserPathConfiguration[40], m_LaserPathHome[40], m_LaserPathVersion[40], m_LaserUsername[40]; } SyncDomainInformation;
typedef struct { char description[80], part_number[80], version_number[80], board_type[80]; } VersionInformation;
typedef struct { float m[12]; } Xform_3d_type;

/* open sync domains of this process: handle = index + 1 */
static struct { char name[NAME_LEN]; int open; int locked; } sd[MAX_SD];

static void copy_str(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", src ? src : "");
}

/* Finds controller 'name' in SPK_STUB_CONTROLLERS; index (or -1 with names==NULL) and its address */
static int find_controller(const char *name, int index, char *out_name, char *out_addr)
{
    const char *env = getenv("SPK_STUB_CONTROLLERS");
    char buf[4096];
    int i = 0;
    if (!env)
        return -1;
    copy_str(buf, sizeof buf, env);
    for (char *save = NULL, *tok = strtok_r(buf, ",;", &save); tok; tok = strtok_r(NULL, ",;", &save), i++)
    {
        char *eq = strchr(tok, '=');
        if (eq)
            *eq = 0;
        if ((name && strcmp(tok, name) == 0) || (!name && i == index))
        {
            if (out_name) copy_str(out_name, NAME_LEN, tok);
            if (out_addr) copy_str(out_addr, 40, eq ? eq + 1 : "127.0.0.1");
            return i;
        }
    }
    return -1;
}

static void lock_path(const char *name, char *path, size_t size)
{
    const char *dir = getenv("SPK_STUB_DIR");
    dir = dir && *dir ? dir : "/tmp/ScanPackStub";
    mkdir(dir, 0777);
    snprintf(path, size, "%s/%s.lock", dir, name);
}

/* Lock owner of the controller: 0 none, else the owning pid (owner text into 'owner') */
static long lock_owner(const char *name, char *owner, size_t size)
{
    char path[1024];
    long pid = 0;
    FILE *f;
    lock_path(name, path, sizeof path);
    if (!(f = fopen(path, "r")))
        return 0;
    if (fscanf(f, "%ld ", &pid) != 1 || (kill((pid_t)pid, 0) != 0 && errno != EPERM))
        pid = 0;
    if (pid && owner && !fgets(owner, (int)size, f))
        owner[0] = 0;
    fclose(f);
    if (!pid)
        unlink(path);
    return pid;
}

static int valid_handle(uint32_t h)
{
    return h >= 1 && h <= MAX_SD && sd[h - 1].open && find_controller(sd[h - 1].name, -1, NULL, NULL) >= 0;
}

spk_rc spk_stub_status(const char *name, uint32_t *status)
{
    long owner;
    *status = 0;
    if (!name || find_controller(name, -1, NULL, NULL) < 0)
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    owner = lock_owner(name, NULL, 0);
    *status |= owner ? ST_NET_LOCKED : ST_NET_UNLOCKED;
    for (int i = 0; i < MAX_SD; i++)
    {
        if (sd[i].open && strcmp(sd[i].name, name) == 0)
        {
            *status |= ST_SYNC_DOMAIN | ST_MESSAGE_SOCKET | ST_STATUS_SOCKET;
            *status |= owner == getpid() ? ST_COMMAND_SOCKET | ST_SPK_LOCKED : ST_SPK_UNLOCKED;
        }
    }
    return SPK_OPERATION_OK;
}

spk_rc spk_get_sync_domain(const char *pName, uint32_t *pSyncDomain)
{
    int free_slot = -1;
    if (!pName || find_controller(pName, -1, NULL, NULL) < 0)
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    for (int i = 0; i < MAX_SD; i++)
    {
        if (sd[i].open && strcmp(sd[i].name, pName) == 0)
        {
            *pSyncDomain = (uint32_t)i + 1;
            return SPK_OPERATION_OK;
        }
        if (!sd[i].open && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0)
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    copy_str(sd[free_slot].name, NAME_LEN, pName);
    sd[free_slot].open = 1;
    *pSyncDomain = (uint32_t)free_slot + 1;
    return SPK_OPERATION_OK;
}

spk_rc spk_get_sync_domain_names(SyncDomainNames *names, uint32_t length, uint32_t *count)
{
    char name[NAME_LEN];
    uint32_t n = 0;
    for (int i = 0; find_controller(NULL, i, name, NULL) >= 0; i++)
    {
        if (n == length)
            return SPK_BUFFER_PROVIDED_TOO_SMALL;
        memset(&names[n], 0, sizeof names[n]);
        copy_str(names[n].name, NAME_LEN, name);
        names[n].ConnectionStatus = lock_owner(name, NULL, 0) ? 2 /* BUSY */ : 1 /* AVAILABLE */;
        n++;
    }
    *count = n;
    return SPK_OPERATION_OK;
}

spk_rc spk_lock_sync_domain(uint32_t sdh)
{
    char path[1024];
    FILE *f;
    long owner;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    owner = lock_owner(sd[sdh - 1].name, NULL, 0);
    if (owner && owner != getpid())
        return CONNECTION_LOST;
    lock_path(sd[sdh - 1].name, path, sizeof path);
    if (!(f = fopen(path, "w")))
        return SPK_DEVICE_LOCK_ERROR;
    fprintf(f, "%ld %s (pid %ld)", (long)getpid(), getenv("USER") ? getenv("USER") : "user", (long)getpid());
    fclose(f);
    sd[sdh - 1].locked = 1;
    return SPK_OPERATION_OK;
}

spk_rc spk_unlock_sync_domain(uint32_t sdh)
{
    char path[1024];
    long owner;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    owner = lock_owner(sd[sdh - 1].name, NULL, 0);
    if (owner && owner != getpid())
        return SPK_DEVICE_UNLOCK_ERROR;
    lock_path(sd[sdh - 1].name, path, sizeof path);
    if (owner)
        unlink(path);
    sd[sdh - 1].locked = 0;
    return SPK_OPERATION_OK;
}

spk_rc spk_close_sync_domain(uint32_t sdh)
{
    if (sdh < 1 || sdh > MAX_SD || !sd[sdh - 1].open)
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (sd[sdh - 1].locked && find_controller(sd[sdh - 1].name, -1, NULL, NULL) >= 0)
        spk_unlock_sync_domain(sdh);
    sd[sdh - 1].open = sd[sdh - 1].locked = 0;
    return SPK_OPERATION_OK;
}

spk_rc spk_get_lock_owner(uint32_t sdh, char *bag, uint32_t max_length)
{
    char owner[1024] = "";
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (!lock_owner(sd[sdh - 1].name, owner, sizeof owner))
        copy_str(owner, sizeof owner, "System Not Locked");
    snprintf(bag, max_length > 1024 ? 1024 : max_length, "%s", owner);
    return SPK_OPERATION_OK;
}

spk_rc spk_get_sync_domain_info(uint32_t sdh, SyncDomainInformation *info)
{
    char addr[40];
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    find_controller(sd[sdh - 1].name, -1, NULL, addr);
    memset(info, 0, sizeof *info);
    copy_str(info->m_LaserIpaddress, 40, addr);
    copy_str(info->m_LaserFileHostname, 40, sd[sdh - 1].name);
    copy_str(info->m_LaserFileIpaddress, 40, addr);
    copy_str(info->m_LaserPathConfiguration, 40, "/home/laser/configuration");
    copy_str(info->m_LaserPathHome, 40, "/home/laser");
    copy_str(info->m_LaserPathVersion, 40, "/home/laser/version");
    copy_str(info->m_LaserUsername, 40, "laser");
    return SPK_OPERATION_OK;
}

spk_rc spk_get_version_information(uint32_t sdh, VersionInformation *v_info, uint32_t length, uint32_t *count)
{
    static const char *components[][4] = {
        { "Scan controller firmware", "SPK-FW", "1.0.0", "controller" },
        { "Scan head", "SPK-HEAD", "1.0.0", "head" },
    };
    uint32_t n = sizeof components / sizeof components[0];
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (length < n)
        return SPK_BUFFER_PROVIDED_TOO_SMALL;
    for (uint32_t i = 0; i < n; i++)
    {
        copy_str(v_info[i].description, 80, components[i][0]);
        copy_str(v_info[i].part_number, 80, components[i][1]);
        copy_str(v_info[i].version_number, 80, components[i][2]);
        copy_str(v_info[i].board_type, 80, components[i][3]);
    }
    *count = n;
    return SPK_OPERATION_OK;
}

/* ---- transform maths: m[r*4+c], r = row X/Y/Z, c = 3 the translation ---- */

spk_rc spk_mult_xform(const Xform_3d_type *a, const Xform_3d_type *b, Xform_3d_type *c)
{
    Xform_3d_type r;
    if (!a || !b || !c)
        return SPK_BAD_DATA_POINTER;
    for (int i = 0; i < 3; i++)
        for (int j = 0; j < 4; j++)
            r.m[i * 4 + j] = a->m[i * 4] * b->m[j] + a->m[i * 4 + 1] * b->m[4 + j] + a->m[i * 4 + 2] * b->m[8 + j]
                + (j == 3 ? a->m[i * 4 + 3] : 0.0f);
    *c = r;
    return SPK_OPERATION_OK;
}

/* inverse of a rigid transform: rotation transposed, translation -R^T t */
spk_rc spk_inv_xform(const Xform_3d_type *x, Xform_3d_type *inv)
{
    Xform_3d_type r;
    if (!x || !inv)
        return SPK_BAD_DATA_POINTER;
    for (int i = 0; i < 3; i++)
    {
        for (int j = 0; j < 3; j++)
            r.m[i * 4 + j] = x->m[j * 4 + i];
        r.m[i * 4 + 3] = -(x->m[i] * x->m[3] + x->m[4 + i] * x->m[7] + x->m[8 + i] * x->m[11]);
    }
    *inv = r;
    return SPK_OPERATION_OK;
}

/* R = Rz(rz) * Ry(ry) * Rx(rx), no translation */
spk_rc spk_eul_2_xform_zyx(float rz, float ry, float rx, Xform_3d_type *x)
{
    double cz = cos(rz), sz = sin(rz), cy = cos(ry), sy = sin(ry), cx = cos(rx), sx = sin(rx);
    if (!x)
        return SPK_BAD_DATA_POINTER;
    float m[12] = {
        (float)(cz * cy), (float)(cz * sy * sx - sz * cx), (float)(cz * sy * cx + sz * sx), 0,
        (float)(sz * cy), (float)(sz * sy * sx + cz * cx), (float)(sz * sy * cx - cz * sx), 0,
        (float)(-sy),     (float)(cy * sx),                (float)(cy * cx),                0 };
    memcpy(x->m, m, sizeof m);
    return SPK_OPERATION_OK;
}

spk_rc spk_xform_2_eul_zyx(float *rz, float *ry, float *rx, const Xform_3d_type *x)
{
    if (!rz || !ry || !rx || !x)
        return SPK_BAD_DATA_POINTER;
    *ry = (float)atan2(-x->m[8], sqrt((double)x->m[0] * x->m[0] + (double)x->m[4] * x->m[4]));
    *rz = (float)atan2(x->m[4], x->m[0]);
    *rx = (float)atan2(x->m[9], x->m[10]);
    return SPK_OPERATION_OK;
}
