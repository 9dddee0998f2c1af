/* Stand-in for user32.dll under Linux, for the calls that runs under Mono reach: there are no Win32 windows here (Mono's forms are X11 windows that no Win32 message reaches), so FindWindow finds none, device notifications are never registered and a message posted or sent to a window (PostMessage, SendMessage) reaches none; GetDC/ReleaseDC hand out and take back the one screen device context that gdi32's stand-in answers for; there is no screen saver to switch, so SystemParametersInfo has nothing to do. A form brought to the front (SetForegroundWindow) is an X11 window here: its top-level window is raised through libX11, loaded as it is first needed, as the keyboard's state (GetAsyncKeyState) is the X server's; no window is ever minimized (IsIconic), so ShowWindow has nothing to restore. An icon handle here is the image libgdiplus made for it (Mono's Bitmap.GetHicon), which DestroyIcon releases. */
#include <stddef.h>
#include <dlfcn.h>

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

/* No Win32 window takes a posted message here: the post fails (0), as Windows reports it for a window it does not know. */
int PostMessage(void *hWnd, unsigned int Msg, unsigned int wParam, unsigned int lParam)
{
    (void)hWnd;
    (void)Msg;
    (void)wParam;
    (void)lParam;
    return 0;
}

/* No Win32 window takes a sent message here: no window procedure runs, and the result is 0. */
long SendMessage(void *hWnd, unsigned int Msg, void *wParam, void *lParam)
{
    (void)hWnd;
    (void)Msg;
    (void)wParam;
    (void)lParam;
    return 0;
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

/* libX11's function of that name, from the library loaded on first use (NULL when there is none). */
static void *X11(const char *name)
{
    static void *lib;
    if (lib == NULL)
        lib = dlopen("libX11.so.6", RTLD_LAZY);
    return lib == NULL ? NULL : dlsym(lib, name);
}

/* The X server's display, opened on first use (NULL when libX11 or the server is not there). */
static void *Display(void)
{
    static void *display;
    void *(*openDisplay)(const char *) = (void *(*)(const char *))X11("XOpenDisplay");
    if (display == NULL && openDisplay != NULL)
        display = openDisplay(NULL);
    return display;
}

/* Raises the top-level X11 window of the form's window (the handle Mono gives a form is its X11 window). */
int SetForegroundWindow(void *hWnd)
{
    void *display = Display();
    int (*queryTree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned int *) =
        (int (*)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned int *))X11("XQueryTree");
    int (*raiseWindow)(void *, unsigned long) = (int (*)(void *, unsigned long))X11("XRaiseWindow");
    int (*freeData)(void *) = (int (*)(void *))X11("XFree");
    int (*flush)(void *) = (int (*)(void *))X11("XFlush");
    unsigned long window = (unsigned long)hWnd, root, parent, *children;
    unsigned int count;
    if (display == NULL || queryTree == NULL || raiseWindow == NULL || freeData == NULL || flush == NULL)
        return 0;
    while (queryTree(display, window, &root, &parent, &children, &count))
    {
        if (children != NULL)
            freeData(children);
        if (parent == 0 || parent == root)
            break;
        window = parent;
    }
    raiseWindow(display, window);
    flush(display);
    return 1;
}

#define VK_CONTROL 0x11
#define CONTROL_MASK (1 << 2)

/* The Ctrl key's state (the key its callers ask for), from the modifiers the X server holds now: the high bit set while it is down. Other keys read as up. */
short GetAsyncKeyState(int vKey)
{
    void *display = Display();
    unsigned long (*defaultRoot)(void *) = (unsigned long (*)(void *))X11("XDefaultRootWindow");
    int (*queryPointer)(void *, unsigned long, unsigned long *, unsigned long *, int *, int *, int *, int *, unsigned int *) =
        (int (*)(void *, unsigned long, unsigned long *, unsigned long *, int *, int *, int *, int *, unsigned int *))X11("XQueryPointer");
    unsigned long root, child;
    int rootX, rootY, x, y;
    unsigned int mask = 0;
    if (vKey != VK_CONTROL || display == NULL || defaultRoot == NULL || queryPointer == NULL)
        return 0;
    queryPointer(display, defaultRoot(display), &root, &child, &rootX, &rootY, &x, &y, &mask);
    return (mask & CONTROL_MASK) ? (short)0x8000 : 0;
}

int IsIconic(void *hWnd)
{
    (void)hWnd;
    return 0;
}

int ShowWindow(void *hWnd, int nCmdShow)
{
    (void)hWnd;
    (void)nCmdShow;
    return 1;
}

/* Mono's Bitmap.GetHicon hands out a libgdiplus image as the icon's handle (an Icon made from it keeps a copy of its own): DestroyIcon releases that image through the libgdiplus the process has loaded. */
int DestroyIcon(void *hIcon)
{
    void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
    int (*disposeImage)(void *);
    int done;
    if (gdiplus == NULL)
        gdiplus = dlopen("libgdiplus.so", RTLD_LAZY | RTLD_NOLOAD);
    if (gdiplus == NULL)
        return 0;
    disposeImage = (int (*)(void *))dlsym(gdiplus, "GdipDisposeImage");
    done = hIcon != NULL && disposeImage != NULL && disposeImage(hIcon) == 0;
    dlclose(gdiplus);
    return done;
}
