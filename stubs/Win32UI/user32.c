/*
 * Stand-in for the user32.dll calls of PriraTor's alignment forms, built into libuser32.so
 * (Mono's DllImport of "user32.dll" finds it beside PriraTor.dll):
 * - the icon/cursor calls of ImageVisualizationsControl (GetIconInfo, CreateIconIndirect,
 *   DestroyIcon) on the icon handles Mono's Bitmap.GetHicon hands out, which are libgdiplus images;
 * - EnableWindow of LocationSelectionForm, keeping the disabled state of each window handle.
 * No windowing-system cursor can be made from here (Mono draws its cursors on X11 itself):
 * CreateIconIndirect fails as Win32 does, with a null handle, and the control keeps its cursor.
 */
#include <stdint.h>
#include <string.h>

typedef struct {
    int32_t fIcon;
    int32_t xHotspot;
    int32_t yHotspot;
    void *hbmMask;
    void *hbmColor;
} ICONINFO;

/* libgdiplus, whose images stand behind Mono's icon handles */
extern int GdipDisposeImage(void *image);

int32_t GetIconInfo(void *hIcon, ICONINFO *info)
{
    if (hIcon == NULL || info == NULL)
        return 0;
    /* Mono's icons hold one image and no separate mask or colour bitmaps */
    memset(info, 0, sizeof(*info));
    info->fIcon = 1;
    return 1;
}

void *CreateIconIndirect(ICONINFO *info)
{
    (void)info;
    return NULL;
}

int32_t DestroyIcon(void *hIcon)
{
    if (hIcon == NULL)
        return 0;
    return GdipDisposeImage(hIcon) == 0;
}

#define MAX_WINDOWS 256
static void *disabled[MAX_WINDOWS];

/* Returns nonzero when the window was disabled before the call, as Win32 does */
int32_t EnableWindow(void *hWnd, int32_t bEnable)
{
    int i, free_slot = -1, found = -1;
    for (i = 0; i < MAX_WINDOWS; i++) {
        if (disabled[i] == hWnd && hWnd != NULL)
            found = i;
        else if (disabled[i] == NULL && free_slot < 0)
            free_slot = i;
    }
    if (bEnable && found >= 0)
        disabled[found] = NULL;
    else if (!bEnable && found < 0 && free_slot >= 0)
        disabled[free_slot] = hWnd;
    return found >= 0;
}
