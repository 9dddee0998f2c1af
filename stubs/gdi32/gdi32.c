/* Stand-in for gdi32.dll under Linux, for the calls that runs under Mono reach: the screen device context (user32's stand-in GetDC(NULL)) has the 96 logical pixels per inch that Mono's forms are laid out at. */
#include <stddef.h>

#define SCREEN_DC ((void *)1)
#define LOGPIXELSX 88
#define LOGPIXELSY 90

int GetDeviceCaps(void *hdc, int nIndex)
{
    if (hdc == SCREEN_DC && (nIndex == LOGPIXELSX || nIndex == LOGPIXELSY))
        return 96;
    return 0;
}
