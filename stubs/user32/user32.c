/* Stand-in for Windows' user32.dll (the host's window manager): the functions that
 * Galvilix.Interop.User32 imports, over X11 on the display that DISPLAY names. Built into
 * libuser32.so beside JalbeNex.exe, where Mono looks for "user32.dll". */
#include <string.h>
#include <X11/Xlib.h>

static Display *display(void)
{
  static Display *d;
  if (!d)
    d = XOpenDisplay(NULL);
  return d;
}

/* A window message is the X atom of that name: the same number in every process. */
unsigned int RegisterWindowMessage(const char *name)
{
  return display() ? (unsigned int)XInternAtom(display(), name, False) : 0;
}

/* The top-level window whose name is windowName; the class is not looked at. 0 if none. */
int FindWindow(const char *className, const char *windowName)
{
  Window root, parent, *children = NULL;
  unsigned int count, i;
  int found = 0;
  char *name;

  if (!display() || !windowName
      || !XQueryTree(display(), DefaultRootWindow(display()), &root, &parent, &children, &count))
    return 0;
  for (i = 0; i < count && !found; i++)
  {
    if (XFetchName(display(), children[i], &name))
    {
      if (strcmp(name, windowName) == 0)
        found = (int)children[i];
      XFree(name);
    }
  }
  if (children)
    XFree(children);
  return found;
}

/* Sends the window a ClientMessage of type msg with the two parameters; it does not wait. */
int SendMessage(int hWnd, unsigned int msg, int wParam, int lParam)
{
  XEvent event;

  if (!display())
    return 0;
  memset(&event, 0, sizeof event);
  event.xclient.type = ClientMessage;
  event.xclient.window = (Window)hWnd;
  event.xclient.message_type = msg;
  event.xclient.format = 32;
  event.xclient.data.l[0] = wParam;
  event.xclient.data.l[1] = lParam;
  XSendEvent(display(), (Window)hWnd, False, NoEventMask, &event);
  XFlush(display());
  return 0;
}

int SetForegroundWindow(Window hWnd)
{
  if (!display())
    return 0;
  XRaiseWindow(display(), hWnd);
  XFlush(display());
  return 1;
}
