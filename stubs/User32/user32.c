/*
 * Stand-in for Windows' User32 under Mono, which has none: the one function the reader calls,
 * SetForegroundWindow (bfUtils, from BabelFishGUILauncher.Activate). Built by the build into
 * libUser32.so beside the executables; Mono finds it there for [DllImport("User32")].
 * It raises the window's top-level X11 window (the caller then gives it the focus). libX11 is
 * loaded at run time, so no X11 headers are needed to build it.
 */
#include <dlfcn.h>
#include <stddef.h>

typedef void *(*OpenDisplayFn)(const char *);
typedef int (*DisplayFn)(void *);
typedef int (*WindowFn)(void *, unsigned long);
typedef int (*QueryTreeFn)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned int *);
typedef int (*FreeFn)(void *);

int SetForegroundWindow(void *hWnd)
{
    void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
    if (x11 == NULL)
        return 0;
    OpenDisplayFn openDisplay = (OpenDisplayFn)dlsym(x11, "XOpenDisplay");
    DisplayFn closeDisplay = (DisplayFn)dlsym(x11, "XCloseDisplay");
    QueryTreeFn queryTree = (QueryTreeFn)dlsym(x11, "XQueryTree");
    WindowFn raiseWindow = (WindowFn)dlsym(x11, "XRaiseWindow");
    FreeFn xFree = (FreeFn)dlsym(x11, "XFree");
    void *display = openDisplay(NULL);
    if (display == NULL)
    {
        dlclose(x11);
        return 0;
    }

    /* Climb to the window just below the root: that is the one the stacking order holds. */
    unsigned long window = (unsigned long)hWnd, root = 0, parent = 0, *children = NULL;
    unsigned int count = 0;
    int found = 0;
    while (queryTree(display, window, &root, &parent, &children, &count))
    {
        found = 1;
        if (children != NULL)
            xFree(children);
        children = NULL;
        if (parent == root || parent == 0)
            break;
        window = parent;
    }
    if (found)
        raiseWindow(display, window);
    closeDisplay(display);
    dlclose(x11);
    return found;
}
