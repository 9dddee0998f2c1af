/* Stand-in for user32.dll under Linux, for the calls that runs under Mono reach: there are no Win32 windows here (Mono's forms are X11 windows that no Win32 message reaches), so FindWindow finds none; GetDC/ReleaseDC hand out and take back the one screen device context that gdi32's stand-in answers for. */
#include <stddef.h>

#define SCREEN_DC ((void *)1)

void *FindWindowW(const void *lpClassName, const void *lpWindowName)
{
    (void)lpClassName;
    (void)lpWindowName;
    return NULL;
}

void *GetDC(void *hWnd)
{
    return hWnd == NULL ? SCREEN_DC : NULL;
}

int ReleaseDC(void *hWnd, void *hDC)
{
    (void)hWnd;
    return hDC == SCREEN_DC ? 1 : 0;
}
