/*
 * Stand-in for the Windows DLLs that GLTest calls and Linux lacks; it is not those DLLs.
 * user32's GetDC and ReleaseDC, gdi32's ChoosePixelFormat, SetPixelFormat and SwapBuffers and
 * opengl32's wgl functions draw through GLX on the form's X window; kernel32's Sleep,
 * msvcr80's operator new and delete and msvcp80's debug-heap new (lg) work on libc; msvcp80's
 * string errors (lb, lc) end the program as the uncaught C++ error would.
 * GLTest.exe.config sends these names here.
 */
#include <GL/glx.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define PFD_DOUBLEBUFFER 0x0001
#define PFD_TYPE_RGBA 0

typedef struct {
    unsigned short nSize, nVersion;
    unsigned int dwFlags;
    unsigned char iPixelType, cColorBits, cColorAndAccumBits[13], cDepthBits, cStencilBits, cAuxBuffers, iLayerType, bReserved;
    unsigned int dwLayerMask, dwVisibleMask, dwDamageMask;
} PIXELFORMATDESCRIPTOR;

/* A device context: the window, and the visual its pixel format was set to. */
typedef struct {
    Window win;
    XVisualInfo *vi;
} DC;

static Display *dpy;

static Display *display(void)
{
    if (!dpy)
        dpy = XOpenDisplay(NULL);
    return dpy;
}

static XVisualInfo *visual(VisualID id)
{
    XVisualInfo tmpl;
    int n;
    tmpl.visualid = id;
    return XGetVisualInfo(dpy, VisualIDMask, &tmpl, &n);
}

DC *GetDC(void *hwnd)
{
    DC *dc = calloc(1, sizeof *dc);
    if (dc)
        dc->win = (Window)hwnd;
    return dc;
}

int ReleaseDC(void *hwnd, DC *dc)
{
    if (!dc)
        return 0;
    if (dc->vi)
        XFree(dc->vi);
    free(dc);
    return 1;
}

/* The window's own visual is the one format there is: its id is the format's number, where it
 * has what the descriptor asks for. */
int ChoosePixelFormat(DC *dc, const PIXELFORMATDESCRIPTOR *pfd)
{
    XWindowAttributes wa;
    XVisualInfo *vi;
    int gl = 0, rgba = 0, db = 0, depth = 0, format = 0;
    if (!dc || !pfd || !display() || !XGetWindowAttributes(dpy, dc->win, &wa) || !(vi = visual(XVisualIDFromVisual(wa.visual))))
        return 0;
    glXGetConfig(dpy, vi, GLX_USE_GL, &gl);
    glXGetConfig(dpy, vi, GLX_RGBA, &rgba);
    glXGetConfig(dpy, vi, GLX_DOUBLEBUFFER, &db);
    glXGetConfig(dpy, vi, GLX_DEPTH_SIZE, &depth);
    if (gl && rgba == (pfd->iPixelType == PFD_TYPE_RGBA) && db == !!(pfd->dwFlags & PFD_DOUBLEBUFFER) && depth >= pfd->cDepthBits)
        format = (int)vi->visualid;
    XFree(vi);
    return format;
}

/* As on Windows, a window's pixel format is set once. */
int SetPixelFormat(DC *dc, int format, const PIXELFORMATDESCRIPTOR *pfd)
{
    if (!dc || dc->vi || !format || !display())
        return 0;
    dc->vi = visual((VisualID)format);
    return dc->vi != NULL;
}

int SwapBuffers(DC *dc)
{
    if (!dc || !display())
        return 0;
    glXSwapBuffers(dpy, dc->win);
    return 1;
}

GLXContext wglCreateContext(DC *dc)
{
    return dc && dc->vi ? glXCreateContext(dpy, dc->vi, NULL, True) : NULL;
}

/* Without a context the thread's context is released; a window with none is an X error. */
int wglMakeCurrent(DC *dc, GLXContext ctx)
{
    if (!display() || (ctx && !dc))
        return 0;
    return glXMakeCurrent(dpy, ctx ? dc->win : None, ctx);
}

int wglDeleteContext(GLXContext ctx)
{
    if (!ctx || !display())
        return 0;
    glXDestroyContext(dpy, ctx);
    return 1;
}

void Sleep(unsigned int ms)
{
    usleep(ms * 1000u);
}

/* operator new gives a distinct block even for no bytes. */
void *new(unsigned int size)
{
    return malloc(size ? size : 1);
}

void delete(void *p)
{
    free(p);
}

void *lg(unsigned int size, void *tag, const char *file, int line)
{
    return new(size);
}

static void fail(const char *what)
{
    fprintf(stderr, "%s\n", what);
    exit(3);
}

void lb(void *string)
{
    fail("invalid string position");
}

void lc(void *string)
{
    fail("string too long");
}
