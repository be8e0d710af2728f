/*
 * user32.c
 * Stand-in for Windows' user32.dll on the X server: built as libuser32.so, which Mono loads for "user32.dll".
 * It holds only the four calls that NsAssist makes. A window handle is the X window id.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 -lXRes
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/extensions/XRes.h>

#define SW_HIDE 0

static Display *GetDisplay(void)
{
	static Display *display = NULL;
	if (display == NULL) { display = XOpenDisplay(NULL); }
	return display;
}

/* The window below parent whose title is windowName, the topmost first, searched inside each child too:
 * a window manager puts a program's window inside its own frame. */
static Window FindWindowBelow(Display *display, Window parent, const char *windowName)
{
	Window root, parentOfParent, *children = NULL, found = 0;
	unsigned int count = 0;
	if (!XQueryTree(display, parent, &root, &parentOfParent, &children, &count)) { return 0; }
	for (unsigned int i = count; i-- > 0 && found == 0;) /* the topmost first */
	{
		char *name = NULL;
		if (XFetchName(display, children[i], &name) && name != NULL)
		{
			if (windowName == NULL || strcmp(name, windowName) == 0) { found = children[i]; }
			XFree(name);
		}
		if (found == 0) { found = FindWindowBelow(display, children[i], windowName); }
	}
	if (children != NULL) { XFree(children); }
	return found;
}

/* A window that closes while FindWindow searches is not found, as on Windows: its BadWindow error is ignored. */
static int IgnoreError(Display *display, XErrorEvent *error) { return 0; }

/* The window whose title is windowName. X has no window classes such as "#32770": className is not compared. */
void *FindWindow(const char *className, const char *windowName)
{
	Display *display = GetDisplay();
	if (display == NULL) { return NULL; }
	XErrorHandler previous = XSetErrorHandler(IgnoreError);
	Window found = FindWindowBelow(display, DefaultRootWindow(display), windowName);
	XSetErrorHandler(previous); /* XQueryTree and XFetchName wait for their replies: no error is left pending */
	return (void *)(uintptr_t)found;
}

/* The process that owns the window, from the X-Resource extension. X has no thread ids: the process id stands for it. */
unsigned int GetWindowThreadProcessId(void *hWnd, intptr_t *processId)
{
	Display *display = GetDisplay();
	XResClientIdSpec spec = { (XID)(uintptr_t)hWnd, XRES_CLIENT_ID_PID_MASK };
	XResClientIdValue *values = NULL;
	long count = 0;
	intptr_t pid = 0;
	if (display != NULL && XResQueryClientIds(display, 1, &spec, &count, &values) == Success)
	{
		for (long i = 0; i < count; i++)
		{
			if (XResGetClientPid(&values[i]) > 0) { pid = XResGetClientPid(&values[i]); }
		}
		XResClientIdsDestroy(count, values);
	}
	if (processId != NULL) { *processId = pid; }
	return (unsigned int)pid;
}

/* Whether the window is mapped and viewable. */
int IsWindowVisible(void *hWnd)
{
	Display *display = GetDisplay();
	XWindowAttributes attributes;
	if (display == NULL || !XGetWindowAttributes(display, (Window)(uintptr_t)hWnd, &attributes)) { return 0; }
	return attributes.map_state == IsViewable;
}

/* SW_HIDE unmaps the window, any other command maps it. Returns whether it was visible before. */
int ShowWindow(void *hWnd, int nCmdShow)
{
	Display *display = GetDisplay();
	int wasVisible = IsWindowVisible(hWnd);
	if (display == NULL) { return 0; }
	if (nCmdShow == SW_HIDE) { XUnmapWindow(display, (Window)(uintptr_t)hWnd); }
	else { XMapWindow(display, (Window)(uintptr_t)hWnd); }
	XSync(display, False);
	return wasVisible;
}
