/*
 * Stand-in for user32.dll, for running DorlaVio under Mono on Linux/X11, where there is no
 * user32.dll. DorlaVio.exe.config maps both spellings of user32.dll to this library.
 * It holds only the functions that DorlaVio calls, each doing what it can on this host:
 * ShowWindow, IsIconic, UpdateWindow and GetWindowRect act on the Windows Forms control with that
 * handle, through Windows Forms itself (Mono's embedding API), so that events such as
 * VisibleChanged fire as on Windows; GetLastInputInfo reads the X server's idle time (its
 * screen-saver extension); there is no taskbar, so FindWindowEx finds no tray window and
 * DrawAnimatedRects draws nothing.
 * The mono_* symbols come from the Mono runtime that has loaded this library.
 */
#include <mono/metadata/appdomain.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/object.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

#define SW_HIDE 0
#define SW_RESTORE 9
#define FORM_WINDOW_STATE_NORMAL 0
#define FORM_WINDOW_STATE_MINIMIZED 1

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { unsigned int cbSize; unsigned int dwTime; } LASTINPUTINFO;
typedef struct { int x, y, width, height; } MANAGED_RECTANGLE;

static MonoClass *forms_class(const char *name)
{
    MonoImage *image = mono_image_loaded("System.Windows.Forms");
    return image ? mono_class_from_name(image, "System.Windows.Forms", name) : NULL;
}

static MonoObject *call(MonoClass *klass, const char *method, MonoObject *target, void **args, int nargs)
{
    MonoObject *exc = NULL;
    MonoMethod *m = mono_class_get_method_from_name(klass, method, nargs);
    if (!m)
        return NULL;
    MonoObject *result = mono_runtime_invoke(m, target, args, &exc);
    return exc ? NULL : result;
}

/* Control.FromHandle(hwnd), or NULL when no Windows Forms control has that handle. */
static MonoObject *control_from_handle(void *hwnd)
{
    MonoClass *control = forms_class("Control");
    void *args[1] = { &hwnd };
    return control ? call(control, "FromHandle", NULL, args, 1) : NULL;
}

static MonoObject *form_from_handle(void *hwnd)
{
    MonoObject *ctl = control_from_handle(hwnd);
    MonoClass *form = forms_class("Form");
    return (ctl && form && mono_object_isinst(ctl, form)) ? ctl : NULL;
}

int ShowWindow(void *hwnd, int nCmdShow)
{
    MonoObject *ctl = control_from_handle(hwnd);
    MonoObject *form = form_from_handle(hwnd);
    MonoObject *was_visible;
    MonoBoolean visible = (short) nCmdShow != SW_HIDE;
    int normal = FORM_WINDOW_STATE_NORMAL;
    void *args[1];

    if (!ctl)
        return 0;
    was_visible = call(forms_class("Control"), "get_Visible", ctl, NULL, 0);
    if (form && (short) nCmdShow == SW_RESTORE) {
        args[0] = &normal;
        call(forms_class("Form"), "set_WindowState", form, args, 1);
    }
    args[0] = &visible;
    call(forms_class("Control"), "set_Visible", ctl, args, 1);
    return was_visible ? *(MonoBoolean *) mono_object_unbox(was_visible) : 0;
}

int IsIconic(void *hwnd)
{
    MonoObject *form = form_from_handle(hwnd);
    MonoObject *state = form ? call(forms_class("Form"), "get_WindowState", form, NULL, 0) : NULL;
    return state && *(int *) mono_object_unbox(state) == FORM_WINDOW_STATE_MINIMIZED;
}

int UpdateWindow(void *hwnd)
{
    MonoObject *ctl = control_from_handle(hwnd);
    if (!ctl)
        return 0;
    call(forms_class("Control"), "Update", ctl, NULL, 0);
    return 1;
}

int GetWindowRect(void *hwnd, RECT *rect)
{
    MonoObject *ctl = control_from_handle(hwnd);
    MonoObject *bounds = ctl ? call(forms_class("Control"), "get_Bounds", ctl, NULL, 0) : NULL;
    MANAGED_RECTANGLE *r;
    if (!bounds)
        return 0;
    r = (MANAGED_RECTANGLE *) mono_object_unbox(bounds);
    rect->left = r->x;
    rect->top = r->y;
    rect->right = r->x + r->width;
    rect->bottom = r->y + r->height;
    return 1;
}

/* There is no taskbar here, so no tray window is ever found. */
void *FindWindowEx(void *hwndParent, void *hwndChildAfter, const char *lpszClass, const char *lpszWindow)
{
    return 0;
}

/* The caption animation is skipped here. */
int DrawAnimatedRects(void *hwnd, int idAni, RECT *lprcFrom, RECT *lprcTo)
{
    return 1;
}

/* dwTime is the Environment.TickCount of the X server's last input. */
int GetLastInputInfo(LASTINPUTINFO *plii)
{
    static Display *display = NULL;
    XScreenSaverInfo *info;
    MonoClass *environment = mono_class_from_name(mono_get_corlib(), "System", "Environment");
    MonoObject *tick = call(environment, "get_TickCount", NULL, NULL, 0);
    int ok;

    if (!display)
        display = XOpenDisplay(NULL);
    if (!display || !tick)
        return 0;
    info = XScreenSaverAllocInfo();
    ok = XScreenSaverQueryInfo(display, DefaultRootWindow(display), info);
    if (ok)
        plii->dwTime = (unsigned int) *(int *) mono_object_unbox(tick) - (unsigned int) info->idle;
    XFree(info);
    return ok;
}
