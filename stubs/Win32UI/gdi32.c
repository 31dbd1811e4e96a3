/*
 * Stand-in for the gdi32.dll call of PriraTor's ImageVisualizationsControl (DeleteObject on the
 * bitmaps GetIconInfo returns), built into libgdi32.so; PriraTor.dll.config maps "gdi32.dll" to it
 * (Mono maps gdi32 to libgdiplus otherwise, which has no DeleteObject). The user32.c stand-in hands
 * out no separate bitmaps, so there is nothing to free: a null handle fails as in Win32.
 */
#include <stdint.h>
#include <stddef.h>

int32_t DeleteObject(void *hObject)
{
    return hObject != NULL;
}
