/* Stand-in for user32.dll (the Windows host), for Mono on X11: only GetWindowDC, which
 * 001_CustomControl calls in WndProc on WM_PAINT and hands to Graphics.FromHdc, and
 * ReleaseDC, which it calls after that Graphics is disposed.
 * Mono maps "user32.dll" here through CustomControl.dll.config.
 *
 * Under Mono a control's handle is its X client window; the window (with the frame Mono
 * draws round the client area) is that window's parent, the whole window. The DC returned
 * is a GDI+ graphics made by libgdiplus on the whole window on Mono's own display, so the
 * drawing goes out in order with Mono's painting; Graphics.FromHdc takes such a graphics.
 * Where the client window covers all of the whole window (no frame), drawing on the whole
 * window would lie hidden beneath it, so the client window is used: same origin and size. */
#include <X11/Xlib.h>

int GdipCreateFromXDrawable_linux(Drawable drawable, Display *display, void **graphics);
int GdipDeleteGraphics(void *graphics);

/* Mono's embedding API, from the mono process this library is loaded into. */
void *mono_image_loaded(const char *name);
void *mono_class_from_name(void *image, const char *name_space, const char *name);
void *mono_class_get_field_from_name(void *klass, const char *name);
void *mono_class_vtable(void *domain, void *klass);
void *mono_domain_get(void);
void mono_field_static_get_value(void *vtable, void *field, void *value);

/* The display that Mono's WinForms driver opened and gave to System.Drawing (GDIPlus.Display). */
static Display *mono_display(void)
{
    Display *display = NULL;
    void *klass = mono_class_from_name(mono_image_loaded("System.Drawing"), "System.Drawing", "GDIPlus");
    if (klass)
        mono_field_static_get_value(mono_class_vtable(mono_domain_get(), klass),
                                    mono_class_get_field_from_name(klass, "Display"), &display);
    return display;
}

void *GetWindowDC(void *hWnd)
{
    Display *display = mono_display();
    Window client = (Window)hWnd, root, parent, *children;
    unsigned int count, width, height, pwidth, pheight, border, depth;
    int x, y, px, py;
    void *graphics = NULL;

    if (!display || !XQueryTree(display, client, &root, &parent, &children, &count))
        return NULL;
    if (children)
        XFree(children);
    Drawable window = parent;
    if (parent == root
        || !XGetGeometry(display, client, &root, &x, &y, &width, &height, &border, &depth)
        || !XGetGeometry(display, parent, &root, &px, &py, &pwidth, &pheight, &border, &depth)
        || (x == 0 && y == 0 && width == pwidth && height == pheight))
        window = client;
    if (GdipCreateFromXDrawable_linux(window, display, &graphics) != 0)
        return NULL;
    return graphics;
}

/* Frees the graphics that GetWindowDC made (Graphics.FromHdc draws through a graphics of its
 * own); 1 when released, 0 when not, as user32's. */
int ReleaseDC(void *hWnd, void *hDC)
{
    return hDC && GdipDeleteGraphics(hDC) == 0;
}
