/*
 * Stand-in for the native camera SDK behind 019's ArenaNET wrapper (Arena_v140.dll and the
 * GenApi node maps it hands out), built into libArena_v140.so, and for the camera itself:
 * - one GigE camera on this machine: its address comes from ARENA_STUB_CAMERA_IP (default
 *   127.0.0.1), its model name from ARENA_STUB_CAMERA_MODEL; UpdateDevices finds it, ForceIp
 *   changes its address until the system is closed (a forced address is temporary);
 * - its nodes (device, stream and transport-layer maps) keep the values written to them; ranges,
 *   increments, enumeration entries and read-only access are checked; image format nodes are
 *   locked while the stream runs;
 * - with TriggerMode On and TriggerSource Software, TriggerSoftware yields one Mono8/Mono16 frame
 *   of Width x Height; with TriggerMode Off the camera runs free (a frame per ExposureTime).
 * Functions return 0 or an error code (see NativeMethods.Check); LastErrorMessage tells more.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { OK, E_TIMEOUT, E_ARGUMENT, E_RANGE, E_ACCESS, E_LOGICAL };
/* interface types as GenApi _EInterfaceType */
enum { T_INT = 2, T_BOOL = 3, T_CMD = 4, T_FLOAT = 5, T_STRING = 6, T_ENUM = 9, T_ENTRY = 10 };
/* access modes as GenApi _EAccessMode */
enum { AM_RO = 3, AM_RW = 4 };
#define F_RO 1
#define F_LOCK 2
#define SENSOR_W 2448
#define SENSOR_H 2048
#define MAX_NODES 64
#define MAX_ENTRIES 8
#define MAX_BUFFERS 256

typedef struct node {
    const char *name;
    int type, flags;
    int64_t i, imin, imax, iinc;
    double f, fmin, fmax;
    char s[64];
    int map, cur, nentries;
    struct node *entries[MAX_ENTRIES];
} node;

typedef struct { int which; } nodemap;
typedef struct { char ip[16]; char model[32]; int64_t mac; } deviceinfo;
typedef struct {
    unsigned char *data;
    uint32_t size;
    uint64_t frame_id, timestamp, pixel_format;
    int state; /* 0 free for acquisition, 1 filled, 2 handed to the user */
} buffer;
typedef struct { int open, found; } sys_t;

static struct {
    int ready, open, streaming, nbuffers;
    deviceinfo info;
    nodemap maps[3];
    node nodes[MAX_NODES];
    node entries[MAX_NODES * 2];
    int nnodes, nentries;
    buffer bufs[MAX_BUFFERS];
    uint64_t frame_id;
} cam;

static sys_t sys;
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t filled = PTHREAD_COND_INITIALIZER;
static char last_error[256];

static int fail(int code, const char *fmt, const char *what)
{
    snprintf(last_error, sizeof last_error, fmt, what);
    return code;
}

static node *add(int map, const char *name, int type, int flags)
{
    node *n = &cam.nodes[cam.nnodes++];
    n->map = map; n->name = name; n->type = type; n->flags = flags;
    return n;
}

static void add_int(const char *name, int flags, int64_t v, int64_t min, int64_t max, int64_t inc)
{
    node *n = add(0, name, T_INT, flags);
    n->i = v; n->imin = min; n->imax = max; n->iinc = inc;
}

static void add_float(const char *name, double v, double min, double max)
{
    node *n = add(0, name, T_FLOAT, 0);
    n->f = v; n->fmin = min; n->fmax = max;
}

/* entries: comma separated symbolics, the first is the value at power-up */
static void add_enum(int map, const char *name, int flags, const char *entries)
{
    node *n = add(map, name, T_ENUM, flags);
    char list[128], *tok, *save;
    snprintf(list, sizeof list, "%s", entries);
    for (tok = strtok_r(list, ",", &save); tok; tok = strtok_r(NULL, ",", &save)) {
        node *e = &cam.entries[cam.nentries++];
        e->type = T_ENTRY; e->flags = F_RO; e->name = n->name;
        snprintf(e->s, sizeof e->s, "%s", tok);
        n->entries[n->nentries++] = e;
    }
}

static void set_address(void)
{
    const char *ip = getenv("ARENA_STUB_CAMERA_IP");
    snprintf(cam.info.ip, sizeof cam.info.ip, "%s", ip && *ip ? ip : "127.0.0.1");
}

static void init_camera(void)
{
    const char *model = getenv("ARENA_STUB_CAMERA_MODEL");
    snprintf(cam.info.model, sizeof cam.info.model, "%s", model && *model ? model : "STANDIN-5MP-M");
    cam.info.mac = 0x1C0FAF000001LL;
    for (int m = 0; m < 3; m++) cam.maps[m].which = m;

    add_int("Width", F_LOCK, SENSOR_W, 64, SENSOR_W, 8);
    add_int("Height", F_LOCK, SENSOR_H, 64, SENSOR_H, 2);
    add_int("OffsetX", F_LOCK, 0, 0, 0, 8);
    add_int("OffsetY", F_LOCK, 0, 0, 0, 2);
    add_int("BinningHorizontal", F_LOCK, 1, 1, 4, 1);
    add_int("BinningVertical", F_LOCK, 1, 1, 4, 1);
    add_int("DeviceLinkThroughputLimit", 0, 1000000000, 31250000, 1250000000, 1);
    add_float("ExposureTime", 10000.0, 20.0, 10000000.0);
    add_float("Gain", 0.0, 0.0, 48.0);
    add_enum(0, "PixelFormat", F_LOCK, "Mono8,Mono16");
    add_enum(0, "BinningSelector", F_LOCK, "Digital,Sensor");
    add_enum(0, "BinningHorizontalMode", F_LOCK, "Sum,Average");
    add_enum(0, "BinningVerticalMode", F_LOCK, "Sum,Average");
    add_enum(0, "AcquisitionMode", 0, "Continuous,SingleFrame,MultiFrame");
    add_enum(0, "TriggerSelector", 0, "FrameStart,AcquisitionStart");
    add_enum(0, "TriggerMode", 0, "Off,On");
    add_enum(0, "TriggerSource", 0, "Software,Line0,Line2,Line3");
    add_enum(0, "TriggerActivation", 0, "RisingEdge,FallingEdge");
    add_enum(0, "TriggerOverlap", 0, "Off,PreviousFrame");
    add_enum(0, "TransferControlMode", 0, "Automatic,UserControlled");
    add_enum(0, "ExposureAuto", 0, "Off,Continuous");
    add_enum(0, "GainAuto", 0, "Off,Continuous");
    add_enum(0, "ISPClockSpeed", 0, "Fast,Slow");
    add_enum(0, "LineSelector", 0, "Line0,Line1,Line2,Line3");
    add_enum(0, "LineMode", 0, "Input,Output");
    add_enum(0, "LineSource", 0, "Off,ExposureActive");
    add_enum(0, "DeviceLinkThroughputLimitMode", 0, "Off,On");
    add_enum(0, "UserSetSelector", 0, "Default,UserSet1,UserSet2");
    add_enum(0, "UserSetDefault", 0, "Default,UserSet1,UserSet2");
    add_enum(0, "GenDCStreamingStatus", F_RO, "Off,On");
    add_enum(0, "TransportStreamProtocol", 0, "GVSP,RDMA");
    add(0, "ReverseX", T_BOOL, 0);
    add(0, "ReverseY", T_BOOL, 0);
    add(0, "LineInverter", T_BOOL, 0);
    add(0, "AcquisitionFrameRateEnable", T_BOOL, 0)->i = 1;
    add(0, "TriggerArmed", T_BOOL, F_RO);
    add(0, "TriggerSoftware", T_CMD, 0);
    add(0, "UserSetSave", T_CMD, 0);
    snprintf(add(0, "DeviceFirmwareVersion", T_STRING, F_RO)->s, 64, "%s", "1.130.0.0");
    snprintf(add(0, "DeviceModelName", T_STRING, F_RO)->s, 64, "%s", cam.info.model);
    add(1, "StreamAutoNegotiatePacketSize", T_BOOL, 0);
    add(1, "StreamPacketResendEnable", T_BOOL, 0);
    add_enum(1, "StreamBufferHandlingMode", 0, "OldestFirst,NewestOnly");
    add_enum(2, "DeviceStreamProtocol", 0, "Automatic,GVSP,GVRSP");
    cam.ready = 1;
}

static node *find(int map, const char *name)
{
    for (int k = 0; k < cam.nnodes; k++)
        if (cam.nodes[k].map == map && strcmp(cam.nodes[k].name, name) == 0) return &cam.nodes[k];
    return NULL;
}

static const char *symbolic(int map, const char *name)
{
    node *n = find(map, name);
    return n->entries[n->cur]->s;
}

/* Width/Height/Offset bounds follow the binned sensor and each other */
static void bounds(node *n, int64_t *min, int64_t *max)
{
    int64_t sw = SENSOR_W / find(0, "BinningHorizontal")->i, sh = SENSOR_H / find(0, "BinningVertical")->i;
    *min = n->imin; *max = n->imax;
    if (!strcmp(n->name, "Width")) *max = sw - find(0, "OffsetX")->i;
    else if (!strcmp(n->name, "Height")) *max = sh - find(0, "OffsetY")->i;
    else if (!strcmp(n->name, "OffsetX")) *max = sw - find(0, "Width")->i;
    else if (!strcmp(n->name, "OffsetY")) *max = sh - find(0, "Height")->i;
}

static int64_t now_ns(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_REALTIME, &ts);
    return (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
}

/* one exposure into a free buffer: a diagonal ramp moving with the frame number */
static int acquire(void)
{
    buffer *b = NULL;
    for (int k = 0; k < cam.nbuffers && !b; k++)
        if (cam.bufs[k].state == 0) b = &cam.bufs[k];
    if (!b) return 0;
    int w = (int)find(0, "Width")->i, h = (int)find(0, "Height")->i;
    int mono16 = strcmp(symbolic(0, "PixelFormat"), "Mono16") == 0, bpp = mono16 ? 2 : 1;
    if (b->size != (uint32_t)(w * h * bpp)) {
        free(b->data);
        b->size = (uint32_t)(w * h * bpp);
        b->data = malloc(b->size);
    }
    b->frame_id = ++cam.frame_id;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            unsigned v = (unsigned)(x + y + b->frame_id * 8);
            if (mono16) { b->data[(y * w + x) * 2] = 0; b->data[(y * w + x) * 2 + 1] = (unsigned char)v; }
            else b->data[y * w + x] = (unsigned char)v;
        }
    b->timestamp = (uint64_t)now_ns();
    b->pixel_format = mono16 ? 17825799u : 17301505u;
    b->state = 1;
    pthread_cond_broadcast(&filled);
    return 1;
}

const char *LastErrorMessage(void) { return last_error; }

/* the wrapper's memory helpers for the native value types it copies and releases */
void ConcatGcStrings(void *target, const void *source) { memcpy(target, source, 80); }
void FreeGcString(void *target) { memset(target, 0, 80); }
void AssignDe(void *target, const void *source) { memcpy(target, source, 32); }
void FreeDe(void *target) { memset(target, 0, 32); }
void CopyDeviceInfo(void *target, const void *source) { memcpy(target, source, 16); }
void FreeDeviceInfo(void *target) { memset(target, 0, 16); }
void CopyInterfaceInfo(void *target, const void *source) { memcpy(target, source, 16); }
void FreeInterfaceInfo(void *target) { memset(target, 0, 16); }
void AssignExceptionPtr(void *target, const void *source) { memcpy(target, source, 16); }
void FreeExceptionPtr(void *target) { memset(target, 0, 16); }
void ReleaseImage(void *image) { free(image); }
void FreeMemory(void *p) { free(p); }

sys_t *OpenSystem(void)
{
    pthread_mutex_lock(&mtx);
    if (!cam.ready) init_camera();
    set_address();
    sys.open = 1; sys.found = 0;
    pthread_mutex_unlock(&mtx);
    return &sys;
}

static void stop_stream(void)
{
    for (int k = 0; k < cam.nbuffers; k++) { free(cam.bufs[k].data); memset(&cam.bufs[k], 0, sizeof(buffer)); }
    cam.nbuffers = 0;
    cam.streaming = 0;
    find(0, "TriggerArmed")->i = 0;
    pthread_cond_broadcast(&filled);
}

void CloseSystem(sys_t *s)
{
    pthread_mutex_lock(&mtx);
    if (cam.open) { stop_stream(); cam.open = 0; }
    s->open = 0;
    pthread_mutex_unlock(&mtx);
}

int UpdateDevices(sys_t *s, uint64_t timeout)
{
    (void)timeout;
    pthread_mutex_lock(&mtx);
    s->found = s->open;
    pthread_mutex_unlock(&mtx);
    return s->open ? OK : fail(E_LOGICAL, "%s: system closed", "UpdateDevices");
}

int GetDeviceCount(sys_t *s) { return s->found; }
deviceinfo *GetDeviceInfo(sys_t *s, int index) { (void)s; (void)index; return &cam.info; }
const char *DeviceInfoIpAddress(deviceinfo *d) { return d->ip; }
const char *DeviceInfoModelName(deviceinfo *d) { return d->model; }
int64_t DeviceInfoMacAddress(deviceinfo *d) { return d->mac; }

int ForceIp(sys_t *s, uint64_t mac, uint64_t ip, uint64_t mask, uint64_t gateway)
{
    (void)s; (void)mask; (void)gateway;
    if ((int64_t)mac != cam.info.mac) return fail(E_ARGUMENT, "%s: no device with this MAC address", "ForceIp");
    pthread_mutex_lock(&mtx);
    snprintf(cam.info.ip, sizeof cam.info.ip, "%u.%u.%u.%u", (unsigned)(ip >> 24) & 255,
             (unsigned)(ip >> 16) & 255, (unsigned)(ip >> 8) & 255, (unsigned)ip & 255);
    pthread_mutex_unlock(&mtx);
    return OK;
}

int CreateDevice(sys_t *s, deviceinfo *d, void **device)
{
    int rc = OK;
    pthread_mutex_lock(&mtx);
    if (!s->found || d != &cam.info) rc = fail(E_ARGUMENT, "%s: unknown device", "CreateDevice");
    else if (cam.open) rc = fail(E_ACCESS, "%s: device already open", "CreateDevice");
    else { cam.open = 1; *device = &cam; }
    pthread_mutex_unlock(&mtx);
    return rc;
}

int DestroyDevice(sys_t *s, void *device)
{
    (void)s; (void)device;
    pthread_mutex_lock(&mtx);
    if (cam.open) stop_stream();
    cam.open = 0;
    pthread_mutex_unlock(&mtx);
    return OK;
}

int IsConnected(void *device) { (void)device; return cam.open; }
nodemap *GetNodeMap(void *device, int which) { (void)device; return &cam.maps[which]; }
int InvalidateNodes(nodemap *map) { (void)map; return OK; }

node *GetNode(nodemap *map, const char *name)
{
    pthread_mutex_lock(&mtx);
    node *n = find(map->which, name);
    pthread_mutex_unlock(&mtx);
    return n;
}

int NodeInterfaceType(node *n) { return n->type; }
int NodeAccessMode(node *n) { return (n->flags & F_RO) ? AM_RO : AM_RW; }

static int check_write(node *n)
{
    if (!cam.open) return fail(E_ACCESS, "%s: device not open", n->name);
    if (n->flags & F_RO) return fail(E_ACCESS, "%s: node is read-only", n->name);
    if ((n->flags & F_LOCK) && cam.streaming) return fail(E_ACCESS, "%s: node locked while streaming", n->name);
    return OK;
}

int GetIntegerValue(node *n, int64_t *v) { *v = n->i; return OK; }

int GetIntegerInfo(node *n, int64_t *min, int64_t *max, int64_t *inc)
{
    pthread_mutex_lock(&mtx);
    bounds(n, min, max);
    *inc = n->iinc;
    pthread_mutex_unlock(&mtx);
    return OK;
}

int SetIntegerValue(node *n, int64_t v)
{
    int64_t min, max;
    pthread_mutex_lock(&mtx);
    int rc = check_write(n);
    bounds(n, &min, &max);
    if (rc == OK && (v < min || v > max || (v - min) % n->iinc != 0))
        rc = fail(E_RANGE, "%s: value out of range or off the increment", n->name);
    if (rc == OK) {
        n->i = v;
        if (!strncmp(n->name, "Binning", 7)) {
            /* a new binning brings the image area back to the full binned sensor */
            find(0, "OffsetX")->i = 0; find(0, "OffsetY")->i = 0;
            find(0, "Width")->i = SENSOR_W / find(0, "BinningHorizontal")->i / 8 * 8;
            find(0, "Height")->i = SENSOR_H / find(0, "BinningVertical")->i / 2 * 2;
        }
    }
    pthread_mutex_unlock(&mtx);
    return rc;
}

int GetFloatValue(node *n, double *v) { *v = n->f; return OK; }
int GetFloatInfo(node *n, double *min, double *max) { *min = n->fmin; *max = n->fmax; return OK; }

int SetFloatValue(node *n, double v)
{
    pthread_mutex_lock(&mtx);
    int rc = check_write(n);
    if (rc == OK && (v < n->fmin || v > n->fmax)) rc = fail(E_RANGE, "%s: value out of range", n->name);
    if (rc == OK) n->f = v;
    pthread_mutex_unlock(&mtx);
    return rc;
}

int GetBooleanValue(node *n, int *v) { *v = (int)n->i; return OK; }

int SetBooleanValue(node *n, int v)
{
    pthread_mutex_lock(&mtx);
    int rc = check_write(n);
    if (rc == OK) n->i = v != 0;
    pthread_mutex_unlock(&mtx);
    return rc;
}

const char *GetStringValue(node *n) { return n->s; }

int SetStringValue(node *n, const char *v)
{
    pthread_mutex_lock(&mtx);
    int rc = check_write(n);
    if (rc == OK) snprintf(n->s, sizeof n->s, "%s", v);
    pthread_mutex_unlock(&mtx);
    return rc;
}

node *GetEnumEntry(node *n) { return n->entries[n->cur]; }
const char *GetEnumEntrySymbolic(node *entry) { return entry->s; }

int SetEnumValue(node *n, const char *entry)
{
    pthread_mutex_lock(&mtx);
    int rc = check_write(n), k;
    for (k = 0; k < n->nentries && strcmp(n->entries[k]->s, entry) != 0; k++) {}
    if (rc == OK && k == n->nentries) rc = fail(E_ARGUMENT, "%s: no such entry", n->name);
    if (rc == OK) n->cur = k;
    pthread_mutex_unlock(&mtx);
    return rc;
}

int ExecuteCommand(node *n)
{
    pthread_mutex_lock(&mtx);
    int rc = check_write(n);
    if (rc == OK && !strcmp(n->name, "TriggerSoftware")) {
        if (strcmp(symbolic(0, "TriggerSource"), "Software") != 0)
            rc = fail(E_ACCESS, "%s: trigger source is not Software", n->name);
        else if (cam.streaming && !strcmp(symbolic(0, "TriggerMode"), "On"))
            acquire();
    }
    pthread_mutex_unlock(&mtx);
    return rc;
}

int IsCommandDone(node *n) { (void)n; return 1; }

int StartStream(void *device, uint64_t count)
{
    (void)device;
    int rc = OK;
    pthread_mutex_lock(&mtx);
    if (!cam.open) rc = fail(E_ACCESS, "%s: device not open", "StartStream");
    else if (cam.streaming) rc = fail(E_LOGICAL, "%s: stream already started", "StartStream");
    else if (count < 1 || count > MAX_BUFFERS) rc = fail(E_RANGE, "%s: buffer count out of range", "StartStream");
    else {
        cam.nbuffers = (int)count;
        cam.streaming = 1;
        find(0, "TriggerArmed")->i = 1;
    }
    pthread_mutex_unlock(&mtx);
    return rc;
}

int StopStream(void *device)
{
    (void)device;
    pthread_mutex_lock(&mtx);
    stop_stream();
    pthread_mutex_unlock(&mtx);
    return OK;
}

int GetBuffer(void *device, uint64_t timeout, buffer **out)
{
    (void)device;
    int64_t deadline = now_ns() + (int64_t)timeout * 1000000LL;
    int rc = OK;
    pthread_mutex_lock(&mtx);
    for (;;) {
        if (!cam.open) { rc = fail(E_ARGUMENT, "%s: device not open", "GetBuffer"); break; }
        if (!cam.streaming) { rc = fail(E_LOGICAL, "%s: stream not started", "GetBuffer"); break; }
        int newest = strcmp(symbolic(1, "StreamBufferHandlingMode"), "NewestOnly") == 0;
        buffer *b = NULL;
        for (int k = 0; k < cam.nbuffers; k++)
            if (cam.bufs[k].state == 1 && (!b || (newest ? cam.bufs[k].frame_id > b->frame_id : cam.bufs[k].frame_id < b->frame_id)))
                b = &cam.bufs[k];
        if (b) {
            for (int k = 0; newest && k < cam.nbuffers; k++)
                if (cam.bufs[k].state == 1 && &cam.bufs[k] != b) cam.bufs[k].state = 0;
            b->state = 2;
            *out = b;
            break;
        }
        int64_t now = now_ns();
        if (!strcmp(symbolic(0, "TriggerMode"), "Off")) {
            /* free run: the next frame is ready one exposure after this call */
            int64_t ready = now + (int64_t)(find(0, "ExposureTime")->f * 1000.0);
            if (ready <= deadline) {
                pthread_mutex_unlock(&mtx);
                struct timespec ts = { 0, (long)(ready - now) % 1000000000L };
                ts.tv_sec = (ready - now) / 1000000000LL;
                nanosleep(&ts, NULL);
                pthread_mutex_lock(&mtx);
                if (cam.streaming) acquire();
                continue;
            }
        }
        if (now >= deadline) { rc = fail(E_TIMEOUT, "%s: no frame within the timeout", "GetBuffer"); break; }
        struct timespec until = { (time_t)(deadline / 1000000000LL), (long)(deadline % 1000000000LL) };
        pthread_cond_timedwait(&filled, &mtx, &until);
    }
    pthread_mutex_unlock(&mtx);
    return rc;
}

int RequeueBuffer(void *device, buffer *b)
{
    (void)device;
    pthread_mutex_lock(&mtx);
    int rc = b->state == 2 ? OK : fail(E_ARGUMENT, "%s: buffer not handed out", "RequeueBuffer");
    if (rc == OK) b->state = 0;
    pthread_mutex_unlock(&mtx);
    return rc;
}

unsigned char *BufferData(buffer *b) { return b->data; }
uint32_t BufferSize(buffer *b) { return b->size; }
int BufferIsIncomplete(buffer *b) { (void)b; return 0; /* no packets are lost on this machine */ }
uint64_t BufferFrameId(buffer *b) { return b->frame_id; }
uint64_t BufferTimestamp(buffer *b) { return b->timestamp; }
uint64_t BufferPixelFormat(buffer *b) { return b->pixel_format; }
