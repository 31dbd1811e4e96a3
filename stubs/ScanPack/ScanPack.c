/*
 * Stand-in for the vendor's ScanPack.dll (scan controller client library), built into
 * libScanPack.so. A plain stand-in of the controller device:
 * - the controllers come from the environment variable SPK_STUB_CONTROLLERS,
 *   "name=address[,name=address...]" (addresses on this machine, e.g. 127.0.0.1);
 * - sync-domain handles are kept in memory; the lock owner of each controller is a file
 *   <SPK_STUB_DIR or /tmp/ScanPackStub>/<name>.lock holding the owner's pid and text, so other
 *   processes see the lock (a lock whose process has ended counts as released);
 * - the transform maths is real (rows X, Y, Z of a 3x4 matrix, angles in radians);
 * - marking (at the end): each open domain keeps its device state, and a job recorded to a dump
 *   file (the path the caller sends, under its %SPK_DATA_DIR%) holds what was sent as text lines.
 */
#include "ScanPack.h"
#include <errno.h>
#include <math.h>
#include <stdarg.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <arpa/inet.h>
#include <dirent.h>
#include <sys/socket.h>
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
    copy_str(info->m_LaserPathVersion, 40, "version");
    copy_str(info->m_LaserUsername, 40, "laser");
    return SPK_OPERATION_OK;
}

/* Opens the file 'file' of controller 'name', <SPK_STUB_DIR or /tmp/ScanPackStub>/<name>/<file> */
static FILE *controller_file(const char *name, const char *file, const char *mode)
{
    char path[1024];
    const char *dir = getenv("SPK_STUB_DIR");
    snprintf(path, sizeof path, "%s/%s/%s", dir && *dir ? dir : "/tmp/ScanPackStub", name, file);
    return fopen(path, mode);
}

spk_rc spk_get_version_information(uint32_t sdh, VersionInformation *v_info, uint32_t length, uint32_t *count)
{
    static const char *components[][4] = {
        { "Scan controller firmware", "SPK-FW", "1.0.0", "controller" },
        { "Scan head", "SPK-HEAD", "1.0.0", "head" },
    };
    uint32_t n = sizeof components / sizeof components[0];
    char line[400];
    FILE *f;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    /* A controller whose versions file is set up reports its lines instead (see spk_stub_take_in) */
    if ((f = controller_file(sd[sdh - 1].name, "versions", "r")))
    {
        for (n = 0; fgets(line, sizeof line, f); n++)
        {
            char *field[4] = { line, "", "", "" };
            if (n == length)
            {
                fclose(f);
                return SPK_BUFFER_PROVIDED_TOO_SMALL;
            }
            line[strcspn(line, "\r\n")] = 0;
            for (int i = 1; i < 4 && (field[i] = strchr(field[i - 1], '|')); i++)
                *field[i]++ = 0;
            for (int i = 1; i < 4; i++)
                field[i] = field[i] ? field[i] : "";
            copy_str(v_info[n].description, 80, field[0]);
            copy_str(v_info[n].part_number, 80, field[1]);
            copy_str(v_info[n].version_number, 80, field[2]);
            copy_str(v_info[n].board_type, 80, field[3]);
        }
        fclose(f);
        *count = n;
        return SPK_OPERATION_OK;
    }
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

/* ---- marking: device state of each open sync domain, outputs recorded to dump files ----
 * Parameter blocks (polygon, coordination, raster, rotary, stage offset) are kept as they are
 * sent and handed back on a get. While a vector dump file is open every output, configuration and
 * wait is written to it as a text line; a point dump file gets the x y z of every point sent
 * (vector ends included). Outputs are done at once: the output byte count stays 0. */

typedef struct { float x, y, z; } Point_3d_type;
typedef struct { uint32_t OutObjectCount, OutStalled, OutByteCount, EventStatus, WaitEventStatus, Warning,
    OutJobCount, JobID, ObjectID, FrameID, IssuedObjectID, OutFrameCount; float ResvA, ResvB, ResvC, ResvD; } Bridge_status_t;
typedef struct { uint32_t handle; char name[80], shortname[80]; } SyncDomainDescriptor;

static struct
{
    Bridge_status_t status;
    uint32_t ldd_object_id, sequence_id, port[4]; /* ports A, B, C, F */
    Point_3d_type stage;
    unsigned char block[SPK_BLOCK_COUNT][128];
    FILE *vectors, *points;
} dev[MAX_SD];

/* Opens a file of the stand-in: Windows separators become '/', for writing missing folders are made */
static FILE *open_file(const char *FileName, const char *mode)
{
    char path[1024];
    copy_str(path, sizeof path, FileName);
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    for (char *p = strchr(path + 1, '/'); p && mode[0] == 'w'; p = strchr(p + 1, '/'))
    {
        *p = 0;
        mkdir(path, 0777);
        *p = '/';
    }
    return fopen(path, mode);
}

spk_rc spk_stub_block(uint32_t sdh, int block, void *data, uint32_t size, int set)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (!data || size > sizeof dev[0].block[0])
        return SPK_BAD_DATA_POINTER;
    if (set)
        memcpy(dev[sdh - 1].block[block], data, size);
    else
        memcpy(data, dev[sdh - 1].block[block], size);
    return SPK_OPERATION_OK;
}

spk_rc spk_stub_record(uint32_t sdh, const char *format, ...)
{
    va_list args;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (dev[sdh - 1].vectors)
    {
        va_start(args, format);
        vfprintf(dev[sdh - 1].vectors, format, args);
        va_end(args);
        fputc('\n', dev[sdh - 1].vectors);
    }
    return SPK_OPERATION_OK;
}

static void record_point(uint32_t sdh, float x, float y, float z)
{
    if (dev[sdh - 1].points)
        fprintf(dev[sdh - 1].points, "%g %g %g\n", x, y, z);
}

spk_rc spk_check_scanner(const char *name, uint32_t *status)
{
    if (spk_stub_status(name, status) != SPK_OPERATION_OK)
        *status = 0;
    return SPK_OPERATION_OK;
}

spk_rc spk_check_sync_domain(uint32_t sdh, uint32_t *status)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    return spk_stub_status(sd[sdh - 1].name, status);
}

spk_rc spk_get_sync_domain_descriptor(uint32_t sdh, SyncDomainDescriptor *d)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    memset(d, 0, sizeof *d);
    d->handle = sdh;
    copy_str(d->name, sizeof d->name, sd[sdh - 1].name);
    copy_str(d->shortname, sizeof d->shortname, sd[sdh - 1].name);
    return SPK_OPERATION_OK;
}

spk_rc spk_get_sync_domain_status(uint32_t sdh, Bridge_status_t *status)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *status = dev[sdh - 1].status;
    return SPK_OPERATION_OK;
}

/* system timing increment: 10 us */
spk_rc spk_get_system_parameters(uint32_t sdh, float *params)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    memset(params, 0, 5 * sizeof(float));
    params[0] = 10e-6f;
    return SPK_OPERATION_OK;
}

/* the canvas: a 100 x 100 field centred on the origin */
spk_rc spk_get_canvas_size(uint32_t sdh, Point_3d_type *segment)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    segment[0] = (Point_3d_type){ -50, -50, 0 };
    segment[1] = (Point_3d_type){ 50, 50, 0 };
    return SPK_OPERATION_OK;
}

static spk_rc get_id(uint32_t sdh, uint32_t *field, uint32_t *id)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *id = *field;
    return SPK_OPERATION_OK;
}

static spk_rc set_id(uint32_t sdh, uint32_t *field, uint32_t id)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *field = id;
    return SPK_OPERATION_OK;
}

spk_rc spk_get_ldd_object_id(uint32_t sdh, uint32_t *id) { return get_id(sdh, &dev[(sdh - 1) % MAX_SD].ldd_object_id, id); }
spk_rc spk_set_ldd_object_id(uint32_t sdh, uint32_t id) { return set_id(sdh, &dev[(sdh - 1) % MAX_SD].ldd_object_id, id); }
spk_rc spk_get_sequence_id(uint32_t sdh, uint32_t *id) { return get_id(sdh, &dev[(sdh - 1) % MAX_SD].sequence_id, id); }
spk_rc spk_set_sequence_id(uint32_t sdh, uint32_t id) { return set_id(sdh, &dev[(sdh - 1) % MAX_SD].sequence_id, id); }
spk_rc spk_set_job_id(uint32_t sdh, uint32_t id) { return set_id(sdh, &dev[(sdh - 1) % MAX_SD].status.JobID, id); }

spk_rc spk_get_port_a(uint32_t sdh, uint32_t loc, uint32_t *v) { return get_id(sdh, &dev[(sdh - 1) % MAX_SD].port[0], v); }
spk_rc spk_get_port_b(uint32_t sdh, uint32_t loc, uint32_t *v) { return get_id(sdh, &dev[(sdh - 1) % MAX_SD].port[1], v); }
spk_rc spk_get_port_c(uint32_t sdh, uint32_t loc, uint32_t *v) { return get_id(sdh, &dev[(sdh - 1) % MAX_SD].port[2], v); }
spk_rc spk_get_port_f(uint32_t sdh, uint32_t loc, uint32_t *v) { return get_id(sdh, &dev[(sdh - 1) % MAX_SD].port[3], v); }
spk_rc spk_write_port_b(uint32_t sdh, uint32_t loc, uint32_t v) { return set_id(sdh, &dev[(sdh - 1) % MAX_SD].port[1], v); }

/* sensors of the head: the window photodiode reads no light, the temperature is the room's */
spk_rc spk_get_photo(uint32_t sdh, uint32_t select, float *value)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *value = 0;
    return SPK_OPERATION_OK;
}

spk_rc spk_get_temp(uint32_t sdh, uint32_t select, float *value)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *value = 25.0f;
    return SPK_OPERATION_OK;
}

spk_rc spk_open_vector_dump_file(uint32_t sdh, const char *FileName)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (dev[sdh - 1].vectors)
        fclose(dev[sdh - 1].vectors);
    return (dev[sdh - 1].vectors = open_file(FileName, "w")) ? SPK_OPERATION_OK : SPK_OPERATION_FAILED;
}

spk_rc spk_close_vector_dump_file(uint32_t sdh)
{
    if (!valid_handle(sdh) || !dev[sdh - 1].vectors)
        return SPK_OPERATION_FAILED;
    fclose(dev[sdh - 1].vectors);
    dev[sdh - 1].vectors = NULL;
    return SPK_OPERATION_OK;
}

spk_rc spk_open_point_dump_file(uint32_t sdh, const char *FileName)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (dev[sdh - 1].points)
        fclose(dev[sdh - 1].points);
    return (dev[sdh - 1].points = open_file(FileName, "w")) ? SPK_OPERATION_OK : SPK_OPERATION_FAILED;
}

spk_rc spk_close_point_dump_file(uint32_t sdh)
{
    if (!valid_handle(sdh) || !dev[sdh - 1].points)
        return SPK_OPERATION_FAILED;
    fclose(dev[sdh - 1].points);
    dev[sdh - 1].points = NULL;
    return SPK_OPERATION_OK;
}

spk_rc spk_output_vectors(uint32_t sdh, const float *v, int32_t count)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (count < 0 || (count && !v))
        return SPK_BAD_DATA_POINTER;
    spk_stub_record(sdh, "vectors %d", count);
    for (int i = 0; i < count; i++, v += 6)
    {
        spk_stub_record(sdh, "%g %g %g %g %g %g", v[0], v[1], v[2], v[3], v[4], v[5]);
        record_point(sdh, v[0], v[1], v[2]);
        record_point(sdh, v[3], v[4], v[5]);
    }
    dev[sdh - 1].status.OutObjectCount++;
    return SPK_OPERATION_OK;
}

spk_rc spk_output_points(uint32_t sdh, const Point_3d_type *p, int32_t count)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (count < 0 || (count && !p))
        return SPK_BAD_DATA_POINTER;
    spk_stub_record(sdh, "points %d", count);
    for (int i = 0; i < count; i++)
    {
        spk_stub_record(sdh, "%g %g %g", p[i].x, p[i].y, p[i].z);
        record_point(sdh, p[i].x, p[i].y, p[i].z);
    }
    dev[sdh - 1].status.OutObjectCount++;
    return SPK_OPERATION_OK;
}

spk_rc spk_output_raster(uint32_t sdh, const Point_3d_type *at, uint32_t words, const uint32_t *data)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (!at || (words && !data))
        return SPK_BAD_DATA_POINTER;
    if (dev[sdh - 1].vectors)
    {
        fprintf(dev[sdh - 1].vectors, "raster %g %g %g %u", at->x, at->y, at->z, words);
        for (uint32_t i = 0; i < words; i++)
            fprintf(dev[sdh - 1].vectors, " %08x", data[i]);
        fputc('\n', dev[sdh - 1].vectors);
    }
    dev[sdh - 1].status.OutObjectCount++;
    return SPK_OPERATION_OK;
}

spk_rc spk_park(uint32_t sdh, float rate, const float *p)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    return spk_stub_record(sdh, "park %g %g %g", p[0], p[1], p[2]);
}

spk_rc spk_wait(uint32_t sdh, float seconds)
{
    return spk_stub_record(sdh, "wait %g", seconds);
}

spk_rc spk_set_wait_on_event(uint32_t sdh, uint32_t event)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    dev[sdh - 1].status.WaitEventStatus = event;
    return spk_stub_record(sdh, "wait_on_event %08x", event);
}

spk_rc spk_clear_sw_wait(uint32_t sdh)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    dev[sdh - 1].status.WaitEventStatus = 0;
    return SPK_OPERATION_OK;
}

spk_rc spk_flush(uint32_t sdh)
{
    return valid_handle(sdh) ? SPK_OPERATION_OK : SPK_SYNC_DOMAIN_NOT_AVAILABLE;
}

spk_rc spk_exit_output(uint32_t sdh) { return spk_stub_record(sdh, "exit"); }
spk_rc spk_reset_tracking(uint32_t sdh) { return spk_stub_record(sdh, "reset_tracking"); }

/* parameter blocks */
spk_rc spk_get_polygon_parameters(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_POLYGON, p, 96, 0); }
spk_rc spk_set_polygon_parameters(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_POLYGON, p, 96, 1); }
spk_rc spk_get_coordination_parameters(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_COORDINATION, p, 32, 0); }
spk_rc spk_set_coordination_parameters(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_COORDINATION, p, 32, 1); }
spk_rc spk_get_raster_parameters(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_RASTER, p, 48, 0); }
spk_rc spk_set_raster_parameters(uint32_t sdh, void *p) { return spk_stub_block(sdh, SPK_BLOCK_RASTER, p, 48, 1); }

/* the head's work space is its actuator space */
spk_rc spk_get_work_2_actuator_xform(uint32_t sdh, Xform_3d_type *x)
{
    static const Xform_3d_type identity = { { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0 } };
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *x = identity;
    return SPK_OPERATION_OK;
}

/* stage axes A, B, C = x, y, z; moves end at once */
static void set_axes(uint32_t sdh, uint32_t mask, float x, float y, float z)
{
    Point_3d_type *s = &dev[sdh - 1].stage;
    if (mask & 1) s->x = x;
    if (mask & 2) s->y = y;
    if (mask & 4) s->z = z;
}

spk_rc spk_get_stage_position(uint32_t sdh, Point_3d_type *p)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *p = dev[sdh - 1].stage;
    return SPK_OPERATION_OK;
}

spk_rc spk_set_stage_position(uint32_t sdh, const Point_3d_type *p)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    set_axes(sdh, 7, p->x, p->y, p->z);
    return SPK_OPERATION_OK;
}

spk_rc spk_init_stage(uint32_t sdh, uint32_t mask)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    set_axes(sdh, mask, 0, 0, 0);
    return SPK_OPERATION_OK;
}

spk_rc spk_clear_stage_count(uint32_t sdh, uint32_t mask) { return spk_init_stage(sdh, mask); }

spk_rc spk_set_stage_count(uint32_t sdh, uint32_t mask, int32_t count)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    set_axes(sdh, mask, (float)count, (float)count, (float)count);
    return SPK_OPERATION_OK;
}

spk_rc spk_turn_off_stage(uint32_t sdh, uint32_t mask)
{
    return spk_stub_record(sdh, "stage_off %u", mask);
}

spk_rc spk_move_stage(uint32_t sdh, float accel, float velocity, const Point_3d_type *p)
{
    spk_rc rc = spk_set_stage_position(sdh, p);
    return rc ? rc : spk_stub_record(sdh, "stage_move %g %g %g", p->x, p->y, p->z);
}

spk_rc spk_track_stage(uint32_t sdh, const Point_3d_type *p)
{
    spk_rc rc = spk_set_stage_position(sdh, p);
    return rc ? rc : spk_stub_record(sdh, "stage_track %g %g %g", p->x, p->y, p->z);
}

spk_rc spk_wait_stage_done(uint32_t sdh)
{
    return valid_handle(sdh) ? SPK_OPERATION_OK : SPK_SYNC_DOMAIN_NOT_AVAILABLE;
}

/* Copies a file to (direction 0) or from (1) the controller, whose files are kept under
 * <SPK_STUB_DIR or /tmp/ScanPackStub>/<name>/; a relative remote path starts at /home/laser */
spk_rc spk_copy_file(uint32_t sdh, const char *filename, const char *local_path, const char *remote_path, uint32_t direction)
{
    char local[1024], remote[1024], buf[8192];
    const char *dir = getenv("SPK_STUB_DIR");
    FILE *in, *out;
    size_t n;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (!filename || !local_path || !remote_path)
        return SPK_BAD_DATA_POINTER;
    snprintf(local, sizeof local, "%s/%s", local_path, filename);
    snprintf(remote, sizeof remote, "%s/%s/%s%s/%s", dir && *dir ? dir : "/tmp/ScanPackStub", sd[sdh - 1].name,
        remote_path[0] == '/' ? "" : "home/laser/", remote_path, filename); /* relative: from the laser user's home */
    if (!(in = open_file(direction ? remote : local, "rb")))
        return SPK_OPERATION_FAILED;
    if (!(out = open_file(direction ? local : remote, "wb")))
    {
        fclose(in);
        return SPK_OPERATION_FAILED;
    }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        fwrite(buf, 1, n, out);
    fclose(in);
    return fclose(out) ? SPK_OPERATION_FAILED : SPK_OPERATION_OK;
}

/* ---- firmware: the controller takes in what is copied to its version folder ----
 * A listing of a folder of the controller first takes in the firmware files there: a *.RPM is
 * installed (its name added to <name>/rpms, the list the controller's web page rpm.sh shows), a
 * *.EVRARIA sets the version of the "system infrastructure" line of <name>/versions to the version
 * in its file name; both then leave the folder. */

static void spk_stub_take_in(const char *name, const char *folder)
{
    char path[1024], lines[32][400];
    DIR *d = opendir(folder);
    struct dirent *e;
    int n = 0;
    FILE *f;
    while (d && (e = readdir(d)))
    {
        size_t len = strlen(e->d_name);
        int rpm = len > 4 && strcasecmp(e->d_name + len - 4, ".RPM") == 0;
        int evraria = len > 8 && strcasecmp(e->d_name + len - 8, ".EVRARIA") == 0;
        if (rpm && (f = controller_file(name, "rpms", "a")))
        {
            fprintf(f, "%s\n", e->d_name);
            fclose(f);
        }
        if (evraria && (f = controller_file(name, "versions", "r")))
        {
            const char *v = strpbrk(e->d_name, "0123456789");
            int vlen = v ? (int)strspn(v, "0123456789.") : 0;
            while (vlen && v[vlen - 1] == '.')
                vlen--;
            for (n = 0; n < 32 && fgets(lines[n], sizeof lines[n], f); n++)
            {
                char copy[400], *field[4];
                if (!vlen || !strstr(lines[n], "system infrastructure"))
                    continue;
                copy_str(copy, sizeof copy, lines[n]);
                copy[strcspn(copy, "\r\n")] = 0;
                field[0] = copy;
                for (int i = 1; i < 4; i++)
                    if ((field[i] = field[i - 1] ? strchr(field[i - 1], '|') : NULL))
                        *field[i]++ = 0;
                snprintf(lines[n], sizeof lines[n], "%s|%s|%.*s|%s\n", field[0], field[1] ? field[1] : "", vlen, v, field[3] ? field[3] : "");
            }
            fclose(f);
            if ((f = controller_file(name, "versions", "w")))
            {
                for (int i = 0; i < n; i++)
                    fputs(lines[i], f);
                fclose(f);
            }
        }
        if (rpm || evraria)
        {
            snprintf(path, sizeof path, "%s/%s", folder, e->d_name);
            unlink(path);
        }
    }
    if (d)
        closedir(d);
}

typedef struct { char name[80]; uint64_t FileSizeBytes; uint32_t ResvA, ResvB, ResvC, ResvD; } ScannerFile;

spk_rc spk_scanner_file_list_with_path(uint32_t sdh, const char *path_name, ScannerFile *files, uint32_t files_length, uint32_t *p_num_files)
{
    char folder[1024], file[1100];
    const char *dir = getenv("SPK_STUB_DIR");
    struct dirent *e;
    struct stat st;
    DIR *d;
    uint32_t n = 0;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    snprintf(folder, sizeof folder, "%s/%s/%s%s", dir && *dir ? dir : "/tmp/ScanPackStub", sd[sdh - 1].name,
        path_name[0] == '/' ? "" : "home/laser/", path_name);
    spk_stub_take_in(sd[sdh - 1].name, folder);
    if ((d = opendir(folder)))
    {
        while ((e = readdir(d)) && n < files_length)
        {
            snprintf(file, sizeof file, "%s/%s", folder, e->d_name);
            memset(&files[n], 0, sizeof files[n]);
            copy_str(files[n].name, 80, e->d_name);
            files[n++].FileSizeBytes = stat(file, &st) == 0 ? (uint64_t)st.st_size : 0;
        }
        closedir(d);
    }
    *p_num_files = n;
    return SPK_OPERATION_OK;
}

/* Address of this machine's interface that reaches the controller (network byte order) */
spk_rc spk_get_outgoing_interface_address(uint32_t sdh, uint32_t *ip_address)
{
    char addr[40];
    struct sockaddr_in to = { 0 }, from = { 0 };
    socklen_t len = sizeof from;
    int s;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    find_controller(sd[sdh - 1].name, -1, NULL, addr);
    to.sin_family = AF_INET;
    to.sin_port = htons(80);
    if (inet_pton(AF_INET, addr, &to.sin_addr) != 1 || (s = socket(AF_INET, SOCK_DGRAM, 0)) < 0)
        return SPK_OPERATION_FAILED;
    if (connect(s, (struct sockaddr *)&to, sizeof to) != 0 || getsockname(s, (struct sockaddr *)&from, &len) != 0)
    {
        close(s);
        return SPK_OPERATION_FAILED;
    }
    close(s);
    *ip_address = from.sin_addr.s_addr;
    return SPK_OPERATION_OK;
}

/* Closes every sync domain this process opened */
spk_rc spk_close(void)
{
    for (uint32_t h = 1; h <= MAX_SD; h++)
        if (sd[h - 1].open)
            spk_close_sync_domain(h);
    return SPK_OPERATION_OK;
}

/* Name of the controller of an open sync domain (NULL for none); for LaserLIB.c */
const char *spk_stub_name(uint32_t sdh)
{
    return valid_handle(sdh) ? sd[sdh - 1].name : NULL;
}

/* ---- alignment: the scan field and the transform from detector measurements ---- */

/* Local scan-field transform at a work point: the stand-in head has an ideal flat field (identity) */
spk_rc spk_get_jacobian_xform(uint32_t sdh, const Point_3d_type *point, Xform_3d_type *x)
{
    static const float identity[12] = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0 };
    if (!point || !x)
        return SPK_BAD_DATA_POINTER;
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    memcpy(x->m, identity, sizeof identity);
    return SPK_OPERATION_OK;
}

/*
 * The 2D transform (rotation th about Z, translation tx, ty) that best explains the measurements,
 * by weighted Gauss-Newton least squares. Measurement i: a detector at (Dx, Dy) of orient[i] with
 * axes X = (Xx, Xy), Y = (Yx, Yy) saw the offset posData[i] (x, y along its axes) and the rotation
 * rotData[i].z (radians). The model offset is the displacement R(th) c + t - c of the detector point c
 * seen along the detector axes; each residual is scaled by its weight. posRef gets the first
 * measurement point moved by the result (world coordinates).
 */
spk_rc spk_meas_2_xform_gn_2d(uint32_t *control, uint32_t count, const Xform_3d_type *orient,
                              const Point_3d_type *posWeight, const Point_3d_type *posData,
                              const Point_3d_type *rotWeight, const Point_3d_type *rotData,
                              Xform_3d_type *out, Point_3d_type *posRef)
{
    double p[3] = { 0, 0, 0 }; /* th, tx, ty */
    if (!orient || !posWeight || !posData || !rotWeight || !rotData || !out || !posRef)
        return SPK_BAD_DATA_POINTER;
    if (count == 0)
        return SPK_OPERATION_FAILED;
    for (int iter = 0; iter < 20; iter++)
    {
        double A[3][3] = { { 0 } }, g[3] = { 0 };
        double c = cos(p[0]), s = sin(p[0]);
        for (uint32_t i = 0; i < count; i++)
        {
            const float *m = orient[i].m;
            double cx = m[3], cy = m[7];
            double axis[2][2] = { { m[0], m[4] }, { m[1], m[5] } };
            double w[2] = { posWeight[i].x, posWeight[i].y }, meas[2] = { posData[i].x, posData[i].y };
            double dx = c * cx - s * cy + p[1] - cx, dy = s * cx + c * cy + p[2] - cy;
            double ddth[2] = { -s * cx - c * cy, c * cx - s * cy };
            for (int k = 0; k < 2; k++)
            {
                double r = w[k] * (axis[k][0] * dx + axis[k][1] * dy - meas[k]);
                double J[3] = { w[k] * (axis[k][0] * ddth[0] + axis[k][1] * ddth[1]), w[k] * axis[k][0], w[k] * axis[k][1] };
                for (int a = 0; a < 3; a++)
                {
                    g[a] += J[a] * r;
                    for (int b = 0; b < 3; b++)
                        A[a][b] += J[a] * J[b];
                }
            }
            double wr = rotWeight[i].z;
            A[0][0] += wr * wr;
            g[0] += wr * wr * (p[0] - rotData[i].z);
        }
        /* a small damping keeps the unobserved parameters at zero */
        for (int a = 0; a < 3; a++)
            A[a][a] += 1e-9 * (A[0][0] + A[1][1] + A[2][2]) + 1e-12;
        /* solve A d = -g (Cramer's rule) */
        double det = A[0][0] * (A[1][1] * A[2][2] - A[1][2] * A[2][1]) - A[0][1] * (A[1][0] * A[2][2] - A[1][2] * A[2][0])
                   + A[0][2] * (A[1][0] * A[2][1] - A[1][1] * A[2][0]);
        if (det == 0)
            return SPK_OPERATION_FAILED;
        double d[3];
        for (int col = 0; col < 3; col++)
        {
            double M[3][3];
            memcpy(M, A, sizeof M);
            for (int r = 0; r < 3; r++)
                M[r][col] = -g[r];
            d[col] = (M[0][0] * (M[1][1] * M[2][2] - M[1][2] * M[2][1]) - M[0][1] * (M[1][0] * M[2][2] - M[1][2] * M[2][0])
                    + M[0][2] * (M[1][0] * M[2][1] - M[1][1] * M[2][0])) / det;
        }
        for (int a = 0; a < 3; a++)
            p[a] += d[a];
        if (fabs(d[0]) < 1e-12 && fabs(d[1]) < 1e-9 && fabs(d[2]) < 1e-9)
            break;
    }
    double c = cos(p[0]), s = sin(p[0]);
    float m[12] = { (float)c, (float)-s, 0, (float)p[1], (float)s, (float)c, 0, (float)p[2], 0, 0, 1, 0 };
    memcpy(out->m, m, sizeof m);
    posRef->x = (float)(c * orient[0].m[3] - s * orient[0].m[7] + p[1]);
    posRef->y = (float)(s * orient[0].m[3] + c * orient[0].m[7] + p[2]);
    posRef->z = orient[0].m[11];
    return SPK_OPERATION_OK;
}

/* ---- camera captures of the alignment: a strobe moves to the location, flashes and ends a frame ---- */

static uint32_t frame_number[MAX_SD];

spk_rc spk_strobe_image(uint32_t sdh, float rate, const Point_3d_type *p, float settle, float strobe_time, float min_period)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    frame_number[sdh - 1]++;
    return spk_stub_record(sdh, "strobe %g %g %g %g %g %g %g", rate, p->x, p->y, p->z, settle, strobe_time, min_period);
}

spk_rc spk_get_frame_number(uint32_t sdh, uint32_t *frame)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    *frame = frame_number[sdh - 1];
    return SPK_OPERATION_OK;
}

/* dry run: the output stream to the head off (0) or on (1) */
spk_rc spk_stream_enable(uint32_t sdh, uint32_t enable)
{
    return spk_stub_record(sdh, "stream_enable %u", enable);
}

/* ---- the rest of the camera strobe path of ScanPack.cs: port C, delay, trigger, bandwidth ---- */

static spk_rc port_c(uint32_t sdh, uint32_t mask, int set, const char *what)
{
    if (!valid_handle(sdh))
        return SPK_SYNC_DOMAIN_NOT_AVAILABLE;
    if (set)
        dev[sdh - 1].port[2] |= mask;
    else
        dev[sdh - 1].port[2] &= ~mask;
    return spk_stub_record(sdh, "%s 0x%x", what, mask);
}

spk_rc spk_set_port_c(uint32_t sdh, uint32_t mask) { return port_c(sdh, mask, 1, "port_c_set"); }
spk_rc spk_clear_port_c(uint32_t sdh, uint32_t mask) { return port_c(sdh, mask, 0, "port_c_clear"); }
spk_rc spk_set_port_c_msg(uint32_t sdh, uint32_t mask) { return port_c(sdh, mask, 1, "port_c_msg_set"); }
spk_rc spk_clear_port_c_msg(uint32_t sdh, uint32_t mask) { return port_c(sdh, mask, 0, "port_c_msg_clear"); }
spk_rc spk_delay(uint32_t sdh, float seconds) { return spk_stub_record(sdh, "delay %g", seconds); }
spk_rc spk_set_trigger(uint32_t sdh, uint32_t immediate) { return spk_stub_record(sdh, "trigger %u", immediate); }

/* The -3 dB bandwidth of the head's first-order response: 1 / (2 pi tau), tau from the system parameters */
spk_rc spk_get_xy_3db_bandwidth(uint32_t sdh, float *bandwidth)
{
    float params[5];
    spk_rc rc = spk_get_system_parameters(sdh, params);
    if (rc)
        return rc;
    *bandwidth = (float)(1.0 / (2 * M_PI * params[0]));
    return SPK_OPERATION_OK;
}
