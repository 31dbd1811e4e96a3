/*
 * Stand-in for the native vision library EVRARIAScanVision_x64.dll, built with gcc into
 * libEVRARIAScanVision_x64.so. Only the entry points VisionDLLImports declares, with its signatures.
 * Images are 8-bit grey, row major, width * height bytes; the return value is a VISION_ECR code.
 * The image arithmetic and the generated shapes are real; seam and correlation detection are plain
 * (a profile across the area of interest, see below); stitching copies each tile to its place.
 */
#include <math.h>
#include <stdint.h>
#include <string.h>

#define VISION_OK 0
#define VISION_INVALID_AOI 3
#define VISION_CORRELATION_PEAK_NOT_FOUND 11
#define VISION_NO_IMAGE 19
#define VISION_CANT_FIND_EDGE 29

typedef struct { float x, y; } fPoint2D;
typedef struct { int control; fPoint2D center, size, direction; } EdgeParameters;
typedef struct { int control; fPoint2D center, size, direction; float filterRadius; } CorrelationParameters;
typedef struct { int error_code; float metric; fPoint2D p1, p2, p3, p4, p5, p6, p7, p8; } DetectorResult;
typedef struct { int GridX, GridY, GridCountX, GridCountY, CropLeft, CropTop, UseWidthPixels, UseHeightPixels,
    DestX, DestY, DestXEnd, DestYEnd; const uint8_t *SourceData; int SourceWidth, SourceHeight, SourceStride; } TileInfo;
typedef struct { int GridX, GridY; const uint8_t *SourceData; int SourceWidth, SourceHeight, SourceStride;
    int IsPlaceholder; uint8_t PlaceholderGrayValue;
    float ForwardM11, ForwardM12, ForwardDx, ForwardM21, ForwardM22, ForwardDy;
    float InverseM11, InverseM12, InverseDx, InverseM21, InverseM22, InverseDy; } FullCanvasTileInfo;

static uint8_t clamp255(int v) { return (uint8_t)(v < 0 ? 0 : v > 255 ? 255 : v); }

int op_add(int w, int h, const uint8_t *a, const uint8_t *b, uint8_t *out)
{
    if (!a || !b || !out) return VISION_NO_IMAGE;
    for (int i = 0; i < w * h; i++) out[i] = clamp255(a[i] + b[i]);
    return VISION_OK;
}

int op_sub(int w, int h, const uint8_t *a, const uint8_t *b, uint8_t *out)
{
    if (!a || !b || !out) return VISION_NO_IMAGE;
    for (int i = 0; i < w * h; i++) out[i] = clamp255(a[i] - b[i]);
    return VISION_OK;
}

/* out(x, y) = in(x - dx, y - dy); outside the image: wrapped round when circular, else the fill value */
int op_shift(int w, int h, const uint8_t *in, int dx, int dy, uint8_t circular, uint8_t fill, uint8_t *out)
{
    if (!in || !out) return VISION_NO_IMAGE;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            int sx = x - dx, sy = y - dy;
            if (circular) { sx = ((sx % w) + w) % w; sy = ((sy % h) + h) % h; }
            out[y * w + x] = (sx < 0 || sy < 0 || sx >= w || sy >= h) ? fill : in[sy * w + sx];
        }
    return VISION_OK;
}

/* Rows bottom..top, columns left..right; pixels outside the image are 0 */
int op_crop(int w, int h, const uint8_t *in, int left, int bottom, int right, int top, uint8_t *out)
{
    if (!in || !out) return VISION_NO_IMAGE;
    if (right < left || top < bottom) return VISION_INVALID_AOI;
    int ow = right - left + 1;
    for (int y = bottom; y <= top; y++)
        for (int x = left; x <= right; x++)
            out[(y - bottom) * ow + (x - left)] = (x < 0 || y < 0 || x >= w || y >= h) ? 0 : in[y * w + x];
    return VISION_OK;
}

/* Rotation about the image centre by angle degrees (nearest pixel); uncovered pixels take the fill value */
int op_rotate(int w, int h, const uint8_t *in, float angle, uint8_t fill, uint8_t *out)
{
    if (!in || !out) return VISION_NO_IMAGE;
    double a = angle * M_PI / 180.0, c = cos(a), s = sin(a), cx = (w - 1) / 2.0, cy = (h - 1) / 2.0;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            double u = x - cx, v = y - cy;
            int sx = (int)lround(c * u + s * v + cx), sy = (int)lround(-s * u + c * v + cy);
            out[y * w + x] = (sx < 0 || sy < 0 || sx >= w || sy >= h) ? fill : in[sy * w + sx];
        }
    return VISION_OK;
}

/* A centred rectangle: black on white, or white on black */
int generate_filled_rectangle(int w, int h, int rw, int rh, uint8_t blackOnWhite, uint8_t *out)
{
    if (!out) return VISION_NO_IMAGE;
    uint8_t bg = blackOnWhite ? 255 : 0, fg = blackOnWhite ? 0 : 255;
    int x0 = (w - rw) / 2, y0 = (h - rh) / 2;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            out[y * w + x] = (x >= x0 && x < x0 + rw && y >= y0 && y < y0 + rh) ? fg : bg;
    return VISION_OK;
}

/* A centred disc */
int generate_filled_circle(int w, int h, int r, uint8_t blackOnWhite, uint8_t *out)
{
    if (!out) return VISION_NO_IMAGE;
    uint8_t bg = blackOnWhite ? 255 : 0, fg = blackOnWhite ? 0 : 255;
    double cx = (w - 1) / 2.0, cy = (h - 1) / 2.0;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            out[y * w + x] = ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= (double)r * r) ? fg : bg;
    return VISION_OK;
}

/*
 * Mean grey level of the strip across the area of interest at each step t along the direction
 * (the area is size.x long along the direction and size.y wide across it). Returns the step count.
 */
static int profile(int w, int h, const uint8_t *img, fPoint2D c, fPoint2D size, fPoint2D d, double *prof, int max)
{
    int n = (int)size.x;
    if (n > max) n = max;
    double nx = -d.y, ny = d.x;
    for (int i = 0; i < n; i++) {
        double t = i - n / 2.0, sum = 0;
        int count = 0;
        for (int j = 0; j < (int)size.y; j++) {
            double sv = j - size.y / 2.0;
            int x = (int)lround(c.x + t * d.x + sv * nx), y = (int)lround(c.y + t * d.y + sv * ny);
            if (x >= 0 && y >= 0 && x < w && y < h) { sum += img[y * w + x]; count++; }
        }
        prof[i] = count ? sum / count : -1;
    }
    return n;
}

/* The detected line: across the area at step t along the direction */
static void set_line(DetectorResult *r, EdgeParameters p, double t)
{
    double nx = -p.direction.y, ny = p.direction.x, half = p.size.y / 2.0;
    double mx = p.center.x + t * p.direction.x, my = p.center.y + t * p.direction.y;
    r->p1.x = (float)(mx - half * nx); r->p1.y = (float)(my - half * ny);
    r->p2.x = (float)(mx + half * nx); r->p2.y = (float)(my + half * ny);
}

#define MAX_PROFILE 8192

/* Plain seam/edge detection: the strongest grey-level step along the direction; metric = step / 255 */
int det_seam_standalone(int w, int h, const uint8_t *img, EdgeParameters p, DetectorResult *r)
{
    static double prof[MAX_PROFILE];
    memset(r, 0, sizeof *r);
    if (!img) return r->error_code = VISION_NO_IMAGE;
    if (p.size.x < 3 || p.size.y < 1) return r->error_code = VISION_INVALID_AOI;
    int n = profile(w, h, img, p.center, p.size, p.direction, prof, MAX_PROFILE), best = -1;
    double bestStep = 0;
    for (int i = 1; i < n; i++)
        if (prof[i] >= 0 && prof[i - 1] >= 0 && fabs(prof[i] - prof[i - 1]) > bestStep) {
            bestStep = fabs(prof[i] - prof[i - 1]);
            best = i;
        }
    if (best < 0) return r->error_code = VISION_CANT_FIND_EDGE;
    set_line(r, p, best - 0.5 - n / 2.0);
    r->metric = (float)(bestStep / 255.0);
    return VISION_OK;
}

/* Plain correlation: the shift along the direction that best matches the training profile (normalised) */
int det_correlation_FFT_standalone(int w, int h, const uint8_t *img, const uint8_t *train, CorrelationParameters cp, DetectorResult *r)
{
    static double a[MAX_PROFILE], b[MAX_PROFILE];
    memset(r, 0, sizeof *r);
    if (!img || !train) return r->error_code = VISION_NO_IMAGE;
    if (cp.size.x < 3 || cp.size.y < 1) return r->error_code = VISION_INVALID_AOI;
    int n = profile(w, h, img, cp.center, cp.size, cp.direction, a, MAX_PROFILE);
    profile(w, h, train, cp.center, cp.size, cp.direction, b, MAX_PROFILE);
    double best = -2;
    int bestShift = 0;
    for (int s = -n / 2; s <= n / 2; s++) {
        double sa = 0, sb = 0, saa = 0, sbb = 0, sab = 0;
        int m = 0;
        for (int i = 0; i < n; i++) {
            int j = i - s;
            if (j < 0 || j >= n || a[i] < 0 || b[j] < 0) continue;
            sa += a[i]; sb += b[j]; saa += a[i] * a[i]; sbb += b[j] * b[j]; sab += a[i] * b[j]; m++;
        }
        if (m < n / 2) continue;
        double va = saa - sa * sa / m, vb = sbb - sb * sb / m;
        if (va <= 0 || vb <= 0) continue;
        double ncc = (sab - sa * sb / m) / sqrt(va * vb);
        if (ncc > best) { best = ncc; bestShift = s; }
    }
    if (best < -1) return r->error_code = VISION_CORRELATION_PEAK_NOT_FOUND;
    EdgeParameters p = { cp.control, cp.center, cp.size, cp.direction };
    set_line(r, p, bestShift);
    r->metric = (float)best;
    return VISION_OK;
}

/* Copies the used part of each tile to its destination */
int StitchMultiCameraImages(const TileInfo *tiles, int count, uint8_t *out, int ow, int oh,
                            int normalOverlapX, int normalOverlapY, int effectiveOverlapX, int effectiveOverlapY)
{
    if (!tiles || !out) return VISION_NO_IMAGE;
    for (int k = 0; k < count; k++) {
        const TileInfo *t = &tiles[k];
        for (int y = 0; y < t->UseHeightPixels; y++)
            for (int x = 0; x < t->UseWidthPixels; x++) {
                int sx = t->CropLeft + x, sy = t->CropTop + y, dx = t->DestX + x, dy = t->DestY + y;
                if (sx < t->SourceWidth && sy < t->SourceHeight && dx >= 0 && dy >= 0 && dx < ow && dy < oh)
                    out[dy * ow + dx] = t->SourceData[sy * t->SourceStride + sx];
            }
    }
    return VISION_OK;
}

/* Fills each output pixel from the tile whose inverse transform maps it inside that tile (or its placeholder grey);
   the tile's pixel coordinates are taken from its centre, as the camera image transform has them */
int StitchFullCanvasScan(const FullCanvasTileInfo *tiles, int count, uint8_t *out, int ow, int oh, int overlapX, int overlapY)
{
    if (!tiles || !out) return VISION_NO_IMAGE;
    for (int k = 0; k < count; k++) {
        const FullCanvasTileInfo *t = &tiles[k];
        for (int y = 0; y < oh; y++)
            for (int x = 0; x < ow; x++) {
                double sx = t->InverseM11 * x + t->InverseM12 * y + t->InverseDx + t->SourceWidth / 2.0;
                double sy = t->InverseM21 * x + t->InverseM22 * y + t->InverseDy + t->SourceHeight / 2.0;
                int ix = (int)floor(sx), iy = (int)floor(sy);
                if (ix < 0 || iy < 0 || ix >= t->SourceWidth || iy >= t->SourceHeight) continue;
                out[y * ow + x] = t->IsPlaceholder ? t->PlaceholderGrayValue : t->SourceData[iy * t->SourceStride + ix];
            }
    }
    return VISION_OK;
}
