/* Stand-in for gdi32.dll under Linux, for the calls that runs under Mono reach: the screen device context (user32's stand-in GetDC(NULL)) has the 96 logical pixels per inch that Mono's forms are laid out at; a device context that Mono's Graphics.GetHdc hands out (a printer's page) is libgdiplus's graphics itself, and the pens, brushes, lines, fills and clips drawn on it go to libgdiplus. No memory device contexts are made here. */
#include <stddef.h>
#include <stdlib.h>
#include <dlfcn.h>

#define SCREEN_DC ((void *)1)
#define LOGPIXELSX 88
#define LOGPIXELSY 90

int GetDeviceCaps(void *hdc, int nIndex)
{
    if (hdc == SCREEN_DC && (nIndex == LOGPIXELSX || nIndex == LOGPIXELSY))
        return 96;
    return 0;
}

/* The graphics behind a device context from Graphics.GetHdc: any other than the screen's (or none). */
#define IS_GRAPHICS(hdc) ((hdc) != NULL && (hdc) != SCREEN_DC)

typedef struct { int x, y; } POINT;

enum { OBJ_PEN = 1, OBJ_BRUSH = 2 };
typedef struct { int kind; void *gp; } GdiObject;

/* What is selected into a device context, and its current position. */
typedef struct { void *hdc; GdiObject *pen, *brush; int x, y; } DcState;
static DcState states[16];

static DcState *state(void *hdc)
{
    int i, free_slot = -1;
    for (i = 0; i < 16; i++)
    {
        if (states[i].hdc == hdc)
            return &states[i];
        if (states[i].hdc == NULL && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0)
        free_slot = 0;
    states[free_slot] = (DcState){ hdc, NULL, NULL, 0, 0 };
    return &states[free_slot];
}

/* libgdiplus, as loaded by Mono already. */
static void *gdiplus(const char *name)
{
    static void *lib;
    if (lib == NULL)
        lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
    return lib == NULL ? NULL : dlsym(lib, name);
}

typedef int (*GraphicsCall)(void *graphics, void *arg, const int *values, int count);

/* libgdiplus keeps the graphics busy while its device context is out: it is given back for the call and taken again. */
static int on_graphics(void *hdc, GraphicsCall call, void *arg, const int *values, int count)
{
    int (*release)(void *, void *) = (int (*)(void *, void *))gdiplus("GdipReleaseDC");
    int (*get)(void *, void **) = (int (*)(void *, void **))gdiplus("GdipGetDC");
    void *again;
    int released, status;
    if (!IS_GRAPHICS(hdc) || release == NULL || get == NULL)
        return 1;
    released = release(hdc, hdc) == 0;
    status = call(hdc, arg, values, count);
    if (released)
        get(hdc, &again);
    return status;
}

/* A COLORREF (0x00BBGGRR) as an opaque ARGB colour. */
static unsigned int argb(unsigned int colorref)
{
    return 0xFF000000u | ((colorref & 0xFF) << 16) | (colorref & 0xFF00) | ((colorref >> 16) & 0xFF);
}

void *CreatePen(int fnPenStyle, int nWidth, unsigned int crColor)
{
    int (*create)(unsigned int, float, int, void **) = (int (*)(unsigned int, float, int, void **))gdiplus("GdipCreatePen1");
    int (*dash)(void *, int) = (int (*)(void *, int))gdiplus("GdipSetPenDashStyle");
    GdiObject *pen;
    void *gp = NULL;
    /* Unit 2: pixels; PS_DOT (2) is dash style 2 (dot). */
    if (create == NULL || create(argb(crColor), nWidth < 1 ? 1.0f : (float)nWidth, 2, &gp) != 0)
        return NULL;
    if (fnPenStyle == 2 && dash != NULL)
        dash(gp, 2);
    pen = malloc(sizeof(GdiObject));
    *pen = (GdiObject){ OBJ_PEN, gp };
    return pen;
}

void *CreateSolidBrush(int crColor)
{
    int (*create)(unsigned int, void **) = (int (*)(unsigned int, void **))gdiplus("GdipCreateSolidFill");
    GdiObject *brush;
    void *gp = NULL;
    if (create == NULL || create(argb((unsigned int)crColor), &gp) != 0)
        return NULL;
    brush = malloc(sizeof(GdiObject));
    *brush = (GdiObject){ OBJ_BRUSH, gp };
    return brush;
}

/* Gives back the object of the same kind selected before; a bitmap (into a memory device context) selects nothing. */
void *SelectObject(void *hdc, void *hObject)
{
    GdiObject *object = hObject, *previous = NULL;
    DcState *dc;
    if (hdc == NULL || object == NULL)
        return NULL;
    dc = state(hdc);
    if (object->kind == OBJ_PEN)
    {
        previous = dc->pen;
        dc->pen = object;
    }
    else if (object->kind == OBJ_BRUSH)
    {
        previous = dc->brush;
        dc->brush = object;
    }
    return previous;
}

int DeleteObject(void *hObject)
{
    GdiObject *object = hObject;
    int (*delete_pen)(void *) = (int (*)(void *))gdiplus("GdipDeletePen");
    int (*delete_brush)(void *) = (int (*)(void *))gdiplus("GdipDeleteBrush");
    int i;
    if (object == NULL || (object->kind != OBJ_PEN && object->kind != OBJ_BRUSH))
        return 0;
    for (i = 0; i < 16; i++)
    {
        if (states[i].pen == object)
            states[i].pen = NULL;
        if (states[i].brush == object)
            states[i].brush = NULL;
    }
    if (object->kind == OBJ_PEN && delete_pen != NULL)
        delete_pen(object->gp);
    if (object->kind == OBJ_BRUSH && delete_brush != NULL)
        delete_brush(object->gp);
    free(object);
    return 1;
}

/* Lines are drawn plainly whatever the mix mode. */
int SetROP2(void *hdc, int fnDrawMode)
{
    (void)hdc;
    (void)fnDrawMode;
    return 13; /* R2_COPYPEN */
}

int MoveToEx(void *hdc, int X, int Y, POINT *lpPoint)
{
    DcState *dc;
    if (hdc == NULL)
        return 0;
    dc = state(hdc);
    if (lpPoint != NULL)
        *lpPoint = (POINT){ dc->x, dc->y };
    dc->x = X;
    dc->y = Y;
    return 1;
}

static int draw_lines(void *graphics, void *pen, const int *values, int count)
{
    int (*draw)(void *, void *, const int *, int) = (int (*)(void *, void *, const int *, int))gdiplus("GdipDrawLinesI");
    return draw == NULL ? 1 : draw(graphics, pen, values, count);
}

int LineTo(void *hdc, int nXEnd, int nYEnd)
{
    DcState *dc;
    int line[4];
    if (hdc == NULL)
        return 0;
    dc = state(hdc);
    line[0] = dc->x;
    line[1] = dc->y;
    line[2] = nXEnd;
    line[3] = nYEnd;
    dc->x = nXEnd;
    dc->y = nYEnd;
    return dc->pen == NULL || on_graphics(hdc, draw_lines, dc->pen->gp, line, 2) == 0;
}

int Polyline(void *hdc, const POINT *lppt, int cPoints)
{
    DcState *dc;
    if (hdc == NULL || cPoints < 2)
        return 0;
    dc = state(hdc);
    return dc->pen == NULL || on_graphics(hdc, draw_lines, dc->pen->gp, (const int *)lppt, cPoints) == 0;
}

static int fill_rectangle(void *graphics, void *brush, const int *values, int count)
{
    int (*fill)(void *, void *, int, int, int, int) = (int (*)(void *, void *, int, int, int, int))gdiplus("GdipFillRectangleI");
    (void)count;
    return fill == NULL ? 1 : fill(graphics, brush, values[0], values[1], values[2], values[3]);
}

/* Only PATCOPY (the brush itself) is painted; the mixes with what is there are left out. */
int PatBlt(void *hdc, int nXLeft, int nYLeft, int nWidth, int nHeight, int dwRop)
{
    DcState *dc;
    int rect[4] = { nXLeft, nYLeft, nWidth, nHeight };
    if (hdc == NULL)
        return 0;
    dc = state(hdc);
    if (dwRop != 0x00F00021 || dc->brush == NULL)
        return 1;
    return on_graphics(hdc, fill_rectangle, dc->brush->gp, rect, 1) == 0;
}

static int reset_clip(void *graphics, void *arg, const int *values, int count)
{
    int (*reset)(void *) = (int (*)(void *))gdiplus("GdipResetClip");
    (void)arg;
    (void)values;
    (void)count;
    return reset == NULL ? 1 : reset(graphics);
}

static int intersect_clip(void *graphics, void *arg, const int *values, int count)
{
    int (*clip)(void *, int, int, int, int, int) = (int (*)(void *, int, int, int, int, int))gdiplus("GdipSetClipRectI");
    (void)arg;
    (void)count;
    /* Combine mode 1: intersect. */
    return clip == NULL ? 1 : clip(graphics, values[0], values[1], values[2], values[3], 1);
}

/* Only the region "none" (NULL) is selected here: the clip is taken off. */
int SelectClipRgn(void *hdc, void *hrgn)
{
    (void)hrgn;
    return on_graphics(hdc, reset_clip, NULL, NULL, 0) == 0 ? 1 : 0; /* SIMPLEREGION : ERROR */
}

int IntersectClipRect(void *hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect)
{
    int rect[4] = { nLeftRect, nTopRect, nRightRect - nLeftRect, nBottomRect - nTopRect };
    return on_graphics(hdc, intersect_clip, NULL, rect, 1) == 0 ? 2 : 0; /* SIMPLEREGION : ERROR */
}

/* No memory device contexts or bitmaps are made here, so there is nothing to copy between them. */
void *CreateCompatibleDC(void *hDC)
{
    (void)hDC;
    return NULL;
}

void *CreateCompatibleBitmap(void *hDC, int nWidth, int nHeight)
{
    (void)hDC;
    (void)nWidth;
    (void)nHeight;
    return NULL;
}

int DeleteDC(void *hDC)
{
    (void)hDC;
    return 0;
}

int BitBlt(void *hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, void *hdcSrc, int nXSrc, int nYSrc, int dwRop)
{
    (void)hdcDest; (void)nXDest; (void)nYDest; (void)nWidth; (void)nHeight;
    (void)hdcSrc; (void)nXSrc; (void)nYSrc; (void)dwRop;
    return 0;
}
