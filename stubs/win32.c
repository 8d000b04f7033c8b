/*
 * Stand-in for the Windows DLLs that GLTest calls and Linux lacks; it is not those DLLs.
 * user32's GetDC and ReleaseDC, gdi32's ChoosePixelFormat, SetPixelFormat and SwapBuffers and
 * opengl32's wgl functions draw through GLX on the form's X window; kernel32's Sleep,
 * msvcr80's operator new and delete and msvcp80's debug-heap new (debug_heap_new) work on
 * libc; msvcp80's string errors (_Xran, _Xlen) end the program as the uncaught C++ error
 * would. winmm's joystick is a device, stood in for by a text file (see joyGetPosEx).
 * GLTest.exe.config sends these names here.
 */
#include <GL/glx.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define PFD_DOUBLEBUFFER 0x0001
#define PFD_TYPE_RGBA 0
#define JOYERR_UNPLUGGED 167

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

/* msvcp80's operator new for the debug heap; GLTest.exe.config sends its new here. */
void *debug_heap_new(unsigned int size, void *tag, const char *file, int line)
{
    return new(size);
}

static void fail(const char *what)
{
    fprintf(stderr, "%s\n", what);
    exit(3);
}

void _Xran(void *string)
{
    fail("invalid string position");
}

void _Xlen(void *string)
{
    fail("string too long");
}

typedef struct {
    unsigned int dwSize, dwFlags, dwXpos, dwYpos, dwZpos, dwRpos, dwUpos, dwVpos, dwButtons;
    unsigned int dwButtonNumber, dwPOV, dwReserved1, dwReserved2;
} JOYINFOEX;

static FILE *joystick(void)
{
    const char *path = getenv("GLTEST_JOYSTICK");
    return path ? fopen(path, "r") : NULL;
}

/* One device, while the file that GLTEST_JOYSTICK names can be read. */
unsigned int joyGetNumDevs(void)
{
    FILE *f = joystick();
    if (!f)
        return 0;
    fclose(f);
    return 1;
}

/* Device 0's state is read from that file at each poll: the X, Y, Z, R, U and V axes, then the
 * button bits, as integers. Without it the device is unplugged. */
unsigned int joyGetPosEx(unsigned int id, JOYINFOEX *ji)
{
    FILE *f = id == 0 ? joystick() : NULL;
    unsigned int v[7];
    int n = 0;
    if (f) {
        n = fscanf(f, "%u %u %u %u %u %u %u", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6]);
        fclose(f);
    }
    if (n != 7)
        return JOYERR_UNPLUGGED;
    ji->dwXpos = v[0];
    ji->dwYpos = v[1];
    ji->dwZpos = v[2];
    ji->dwRpos = v[3];
    ji->dwUpos = v[4];
    ji->dwVpos = v[5];
    ji->dwButtons = v[6];
    return 0;
}
