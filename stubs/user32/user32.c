/* Stand-in for user32.dll under Linux, for the calls that runs under Mono reach: there are no Win32 windows here (Mono's forms are X11 windows that no Win32 message reaches), so FindWindow finds none and device notifications are never registered; GetDC/ReleaseDC hand out and take back the one screen device context that gdi32's stand-in answers for; there is no screen saver to switch, so SystemParametersInfo has nothing to do. */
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

/* No device notifications reach a window here: the registration fails (NULL), as Windows reports a failure. */
void *RegisterDeviceNotification(void *hRecipient, void *NotificationFilter, unsigned int Flags)
{
    (void)hRecipient;
    (void)NotificationFilter;
    (void)Flags;
    return NULL;
}

int UnregisterDeviceNotification(void *Handle)
{
    (void)Handle;
    return 0;
}

/* No screen saver or system setting is kept here: the call succeeds and changes nothing. */
int SystemParametersInfo(unsigned int uiAction, unsigned int uiParam, void *pvParam, unsigned int fWinIni)
{
    (void)uiAction;
    (void)uiParam;
    (void)pvParam;
    (void)fWinIni;
    return 1;
}
