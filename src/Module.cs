/*
 * Starts a Windows Forms OpenGL test program and holds the native imports and helper routines it
 * uses, as static methods that take the object they work on as the pointer a. A point array keeps
 * first, last and end pointers and builds, copies and destroys points in raw heap blocks. Two
 * string layouts keep up to 15 characters inline and longer text on the heap, switched by the
 * capacity word. Point arithmetic turns a viewer's forward and up vectors, which feed gluLookAt. A
 * GL manager is built, bound by BeginDraw, drawn into and released by EndDraw; a joystick is
 * probed by Init, then read by Capture.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;

namespace GLTest
{
    internal unsafe partial class Module
    {
        #region constants
        /// <summary>
        /// GL_LINES makes glBegin pair successive vertices into separate segments; the two matrix
        /// modes choose which stack glLoadIdentity and gluPerspective act on in Resize.
        /// </summary>
        private const uint GL_LINES = 0x0001;
        private const uint GL_MODELVIEW = 0x1700;
        private const uint GL_PROJECTION = 0x1701;

        /// <summary>
        /// JOY_RETURNALL asks joyGetPosEx to fill every field of the info struct; each JOY_BUTTONn
        /// is a single bit of dwButtons, tested one by one in Capture.
        /// </summary>
        private const int JOY_RETURNALL = 0x00FF;
        private const int JOY_BUTTON1 = 0x0001;
        private const int JOY_BUTTON2 = 0x0002;
        private const int JOY_BUTTON3 = 0x0004;
        private const int JOY_BUTTON4 = 0x0008;
        private const int JOY_BUTTON5 = 0x0010;
        private const int JOY_BUTTON6 = 0x0020;
        private const int JOY_BUTTON7 = 0x0040;
        private const int JOY_BUTTON8 = 0x0080;

        /// <summary>
        /// The PFD flags are OR-ed into dwFlags by SetupPixelFormat; the two byte values pick RGBA
        /// colour and the main drawing plane, and SW_SHOWDEFAULT is what Main hands WinMain as
        /// nCmdShow.
        /// </summary>
        private const uint PFD_DOUBLEBUFFER = 0x0001;
        private const uint PFD_DRAW_TO_WINDOW = 0x0004;
        private const uint PFD_SUPPORT_OPENGL = 0x0020;
        private const byte PFD_TYPE_RGBA = 0;
        private const byte PFD_MAIN_PLANE = 0;
        private const int SW_SHOWDEFAULT = 10;
        #endregion

        #region opengl32
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void auxWireSphere(double p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glTranslatef(float p0, float p1, float p2);
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glPopMatrix();

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glEnd();

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glVertex3f(float x, float y, float z);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glBegin(uint mode);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glColor3f(float red, float green, float blue);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glPushMatrix();

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glLightfv(uint lightNum, uint type, float* ss);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glCullFace(uint p0);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glLoadIdentity();

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glMatrixMode(uint mode);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glViewport(int x, int y, int w, int h);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glDepthFunc(uint p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glEnable(uint p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glClearColor(float p0, float p1, float p2, float p3);

        [DllImport("glu32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void gluPerspective(double fovy, double aspect, double zNear, double zFar);

        [DllImport("glu32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void gluLookAt(double eyeX, double eyeY, double eyeZ, double centerX, double centerY, double centerZ, double upX, double upY, double upZ);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glGetFloatv(uint pname, float* data);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glReadPixels(int x, int y, int w, int h, uint format, uint type, [Out] void* pixels);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int gluProject(double objX, double objY, double objZ, double* model, double* proj, int* view, double* winX, double* winY, double* winZ);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glGetDoublev(uint p0, double* p1);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glGetIntegerv(uint pname, int* data);
        #endregion

        #region WGL, GDI and joystick
        /// <summary>
        /// With a null context, wglMakeCurrent releases whatever context the calling thread has
        /// current, which is how EndDraw and the GL manager's dtor unbind.
        /// </summary>
        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int wglMakeCurrent(HDC__* hdc, HGLRC__* hglrc);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glFlush();

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glClear(uint mask);

        /// <summary>
        /// SwapBuffers shows the back buffer of a double-buffered pixel format, so nothing drawn
        /// becomes visible until EndDraw calls it.
        /// </summary>
        [DllImport("gdi32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int SwapBuffers(HDC__* hdc);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glVertex3d(double x, double y, double z);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void glLineWidth(float width);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void ld();

        /// <summary>
        /// wglCreateContext needs the device context to carry a pixel format already, which is why
        /// the GL manager's ctor calls SetupPixelFormat before it; it returns null on failure.
        /// </summary>
        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern HGLRC__* wglCreateContext(HDC__* hdc);

        [DllImport("user32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern HDC__* GetDC(HWND__* hWnd);

        [DllImport("user32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int ReleaseDC(HWND__* hWnd, HDC__* hDC);

        [DllImport("opengl32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int wglDeleteContext(HGLRC__* hglrc);

        /// <summary>
        /// A window's pixel format can be set only once, so SetPixelFormat is reached just through
        /// SetupPixelFormat in the GL manager's ctor.
        /// </summary>
        [DllImport("gdi32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int SetPixelFormat(HDC__* hdc, int format, tagPIXELFORMATDESCRIPTOR* ppfd);

        /// <summary>
        /// ChoosePixelFormat returns the index, counted from 1, of the closest format the device
        /// offers, or 0 when none matches.
        /// </summary>
        [DllImport("gdi32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int ChoosePixelFormat(HDC__* hdc, tagPIXELFORMATDESCRIPTOR* ppfd);

        /// <summary>
        /// joyGetPosEx reads dwSize and dwFlags from the struct before filling it, and returns 0 on
        /// success; Init and Capture set dwSize first for that reason.
        /// </summary>
        [DllImport("winmm.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern uint joyGetPosEx(uint uJoyID, [Out] joyinfoex_tag* pji);

        /// <summary>
        /// joyGetNumDevs reports how many joystick IDs the driver supports, not how many devices
        /// are plugged in, so Init still probes IDs 0 and 1 one at a time.
        /// </summary>
        [DllImport("winmm.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern uint joyGetNumDevs();
        #endregion

        #region MSVCR
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern uint _WinMainCRTStartup();

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void _assert(sbyte* p0, sbyte* p1, uint p2);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void delete(void* _Ptr);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity, SpecialName]
        public static extern exception* ctor(exception* p0, exception* p1);

        /// <summary>
        /// Raw allocation in bytes; both the point array's and the plain string's allocators get
        /// their blocks here, and deallocate hands them back to delete.
        /// </summary>
        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void* @new(uint _Size);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int __CxxQueryExceptionSize();

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int __CxxDetectRethrow(void* p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void dtor(exception* p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void la(void* p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity, SpecialName]
        public static extern exception* ctor(exception* p0);

        [DllImport("msvcp80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void _Xran(std._String_base* a);

        /// <summary>
        /// memcpy needs source and destination not to overlap; the string copy helpers use it only
        /// between two separate buffers.
        /// </summary>
        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void* memcpy(void* dest, void* src, uint count);

        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern uint strlen(sbyte* str);

        /// <summary>
        /// memmove allows overlap, which erase needs because it shifts text down within one buffer.
        /// </summary>
        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void* memmove(void* dest, void* src, uint count);

        [DllImport("msvcp80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void _Xlen(std._String_base* a);
        #region math function
        
        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern double sqrt(double x);

        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern double sin(double val);

        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern double cos(double val);

        #endregion
        #region msvcp
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void dtor(std._Lockit* p0);

        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity, SpecialName]
        public static extern std._Lockit* ctor(std._Lockit* p0, int p1);

        [DllImport("msvcp80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void* @new(uint _Size, std._DebugHeapTag_t* _Tag, sbyte* _File, int _Line);

        [DllImport("msvcr80.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void free(void* pval);

        #endregion
        /// <summary>
        /// Blocks the calling thread for the given number of milliseconds; LookAt calls it on every
        /// use.
        /// </summary>
        [DllImport("kernel32.dll")]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern void Sleep(uint ms);
        #endregion

        #region USER32
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
        public static extern int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);
        #endregion

        #region non-extern functions
        [SpecialName]
        public static CPoint* ctor(CPoint* a)
        {
            // The default constructor sets all three coordinates to zero.
            a->x = 0.0f;
            a->y = 0.0f;
            a->z = 0.0f;
            return a;
        }

        [SpecialName]
        public static CPoint* ctor(CPoint* a, float x, float y, float z)
        {
            a->x = x;
            a->y = y;
            a->z = z;
            return a;
        }

        /// <summary>
        /// Destroying a point does nothing, so every destroy path for points only walks its range
        /// and leaves the bytes as they were.
        /// </summary>
        public static void dtor(CPoint* a)
        {

        }

        // +
        public static CPoint* Add(CPoint* a, CPoint* p)
        {
            // Adds p into a in place and returns a; a and p may be the same point, which doubles
            // it, since each sum reads its two fields before writing.
            a->x = a->x + p->x;
            a->y = a->y + p->y;
            a->z = a->z + p->z;
            return a;
        }

        public static float Distance(CPoint* a, CPoint* p)
        {
            // Euclidean distance: each difference is squared by the integer pow and the sum goes
            // through the float sqrt, which calls the double import; for (0,0,0) and (3,4,0), 9 +
            // 16 + 0 = 25 gives 5.
            return sqrt(pow(a->x - p->x, 2) + pow(a->y - p->y, 2) + pow(a->z - p->z, 2));
        }


        public static void dtor(std.vector* a)
        {
            // Destroys the points and frees the block through _Tidy, so after this all three
            // pointers are null.
            _Tidy(a);
        }
        /// <summary>
        /// Assigns by one of four cases chosen by _Right's size against a's size and capacity,
        /// reusing a's block whenever it is large enough and allocating a fresh one only in the
        /// last case.
        /// </summary>
        public static std.vector* op_Assign(std.vector* a, std.vector* _Right)
        {
            // Assigning a vector to itself leaves it untouched.
            if (a != _Right)
            {
                // An empty source releases a's block as well as its points, because clear goes
                // through _Tidy rather than only moving _Mylast.
                if (size(_Right) == 0) // _Right is empty
                {
                    clear(a);
                }
                else if (size(_Right) <= size(a))
                {
                    CPoint* _Ptr;

                    // copy returns one past the last slot written; the points after it up to the
                    // old _Mylast are then destroyed. For a of size 5 and _Right of size 3, slots
                    // 0 to 2 are overwritten, 3 and 4 destroyed, and _Mylast becomes _Myfirst + 3
                    // with capacity kept.
                    _Ptr = copy(_Right->_Myfirst, _Right->_Mylast, a->_Myfirst);
                    _Destroy(a, _Ptr, a->_Mylast);
                    a->_Mylast = a->_Myfirst + size(_Right);

                }
                else if (size(_Right) <= capacity(a))
                {
                    // The first size(a) elements overwrite the live slots, and the rest are built
                    // into raw capacity past the old end.
                    CPoint* _First;
                    // For a of size 2 and capacity 6 and _Right of size 5: _First is _Right's
                    // third point, two points overwrite a's live slots, three are built from the
                    // old _Mylast on, and _Ucopy returns _Myfirst + 5.
                    _First = _Right->_Myfirst + size(a);
                    copy(_Right->_Myfirst, _First, a->_Myfirst);
                    a->_Mylast = _Ucopy(a, _First, _Right->_Mylast, a->_Mylast);
                }
                else
                {
                    // The old storage is destroyed and freed before the new allocation, and the
                    // pointers are then cleared inside _Buy.
                    if (a->_Myfirst != null)
                    {
                        _Destroy(a, a->_Myfirst, a->_Mylast);
                        deallocate((std.allocator_CPoint*)a, a->_Myfirst, (uint)(a->_Myend - a->_Myfirst));
                    }
                    // The new block holds exactly size(_Right) points with no spare room; that
                    // size is above the old capacity and so non-zero here, and _Buy returns true
                    // unless _Xlen throws first.
                    if (_Buy(a, size(_Right)))
                    {
                        a->_Mylast = _Ucopy(a, _Right->_Myfirst, _Right->_Mylast, a->_Myfirst);
                    }
                }

            }
            return a;
        }
        /// <summary>
        /// begin and end write the iterator into storage b supplied by the caller and return that
        /// same pointer, so no iterator is allocated.
        /// </summary>
        public static std.vector.iterator* begin(std.vector* a, std.vector.iterator* b)
        {
            ctor(b, a->_Myfirst);
            return b;
        }
        public static std.vector.iterator* end(std.vector* a, std.vector.iterator* b)
        {
            ctor(b, a->_Mylast);
            return b;
        }
        /// <summary>
        /// Size is (_Mylast - _Myfirst) counted in elements; a null begin pointer means size 0.
        /// </summary>
        public static uint size(std.vector* a)
        {
            return (uint)(a->_Myfirst == null ? 0 : a->_Mylast - a->_Myfirst);
        }

        /// <summary>
        /// iterator and const_iterator share one layout, a single point pointer, so each iterator
        /// operation casts and forwards to the const_iterator version.
        /// </summary>
        [SpecialName]
        public static std.vector.iterator* ctor(std.vector.iterator* a)
        {
            ctor((std.vector.const_iterator*)a);
            return a;
        }
        /// <summary>
        /// Returns the pointer held in the iterator, so writes through it change the point inside
        /// the vector.
        /// </summary>
        public static CPoint* op_PointerDereference(std.vector.iterator* a)
        {
            return op_PointerDereference((std.vector.const_iterator*)a);
        }
        /// <summary>
        /// Two iterators differ exactly when they hold different addresses.
        /// </summary>
        public static bool op_Inequality(std.vector.const_iterator* a, std.vector.const_iterator* _Right)
        {
            return !op_Equality(a, _Right);
        }
        /// <summary>
        /// Capacity counts whole points between _Myfirst and _Myend, and is 0 while no block is
        /// held.
        /// </summary>
        public static uint capacity(std.vector* a)
        {
            return (uint)(a->_Myfirst == null ? 0 : a->_Myend - a->_Myfirst);
        }
        /// <summary>
        /// clear frees the block as well as destroying the points, so a later assignment must
        /// allocate again.
        /// </summary>
        public static void clear(std.vector* a)
        {
            _Tidy(a);
        }
        /// <summary>
        /// All three pointers are cleared first, so a capacity of 0, or a call that goes to
        /// _Xlen, leaves the vector empty.
        /// </summary>
        public static bool _Buy(std.vector* a, uint _Capacity)
        {
            a->_Myfirst = null;
            a->_Mylast = null;
            a->_Myend = null;

            if (_Capacity == 0)
            {
                return false;
            }
            else
            {
                // A request above max_size goes to _Xlen, which throws, so no block is allocated
                // on that path.
                if (max_size(a) < _Capacity)
                {
                    _Xlen(a);
                }
                else
                {
                    // _Mylast starts equal to _Myfirst, an empty but reserved array; for a
                    // capacity of 4, _Myend is _Myfirst + 4, and the caller builds points and
                    // moves _Mylast afterwards.
                    a->_Myfirst = allocate((std.allocator_CPoint*)a, _Capacity);
                    a->_Mylast = a->_Myfirst;
                    a->_Myend = a->_Myfirst + _Capacity;
                }
                return true;
            }
        }
        /// <summary>
        /// The vector's length error. It does not return: it throws, as the C++ length_error
        /// reaches managed code.
        /// </summary>
        public static void _Xlen(std.vector* a)
        {
            throw new SEHException("vector<T> too long");
        }
        public static void _Destroy(std.vector* a, CPoint* _First, CPoint* _Last)
        {
            // The vector itself is passed as the allocator, which carries no state of its own.
            _Destroy_range(_First, _Last, (std.allocator_CPoint*)a);
        }
        public static void _Tidy(std.vector* a)
        {
            // Destroys then frees only when a block is held; the pointers are cleared in either
            // case, so calling _Tidy twice is harmless.
            if (a->_Myfirst != null)
            {
                _Destroy(a, a->_Myfirst, a->_Mylast);
                deallocate((std.allocator_CPoint*)a, a->_Myfirst, (uint)(a->_Myend - a->_Myfirst));
            }
            a->_Myfirst = null;
            a->_Mylast = null;
            a->_Myend = null;
        }
        [SpecialName]
        public static std._Vector_val* ctor(std._Vector_val* a, std.allocator_CPoint* _Al)
        {
            // The allocator carries no state, so constructing it from another only returns the
            // pointer.
            ctor((std.allocator_CPoint*)a, _Al);
            return a;
        }
        [SpecialName]
        public static std.allocator_CPoint* ctor(std.allocator_CPoint* a)
        {
            return a;
        }

        public static void deallocate(std.allocator_CPoint* a, CPoint* _Ptr, uint __unnamed001)
        {
            delete(_Ptr);
        }

        [SpecialName]
        public static std.vector.iterator* ctor(std.vector.iterator* a, CPoint* _Ptr)
        {
            // Stores _Ptr as the iterator's only field through the const_iterator constructor.
            ctor((std.vector.const_iterator*)a, _Ptr);
            return a;
        }

        /// <summary>
        /// Iterators hold a full-width pointer, stepped here by one point's size in bytes.
        /// </summary>
        public static std.vector.iterator* op_Increment(std.vector.iterator* a)
        {
            *((sbyte**)a) = *((sbyte**)a) + sizeof(CPoint);
            return a;
        }

        [SpecialName]
        public static std.vector.const_iterator* ctor(std.vector.const_iterator* a)
        {
            *((sbyte**)a) = null; // ptr = null
            return a;
        }

        /// <summary>
        /// Reads the first pointer-sized word of the iterator, the point it refers to.
        /// </summary>
        public static CPoint* op_PointerDereference(std.vector.const_iterator* a)
        {
            return *((CPoint**)a);
        }
        /// <summary>
        /// Equality compares the raw addresses, so iterators into different arrays are equal only
        /// when they hold the same address.
        /// </summary>
        public static bool op_Equality(std.vector.const_iterator* a, std.vector.const_iterator* _Right)
        {
            return *((sbyte**)a) == *((sbyte**)_Right);
        }

        #region std::vector<CPoint>

        public static uint max_size(std.vector* a)
        {
            // The vector's limit is its allocator's, which _Buy checks before every allocation.
            return max_size((std.allocator_CPoint*)a);
        }

        [SpecialName]
        public static std.allocator_CPoint* ctor(std.allocator_CPoint* a, std.allocator_CPoint* __unnamed000)
        {
            return a;
        }
        public static CPoint* allocate(std.allocator_CPoint* a, uint _Count)
        {
            // Converts a point count into a raw block; the null point pointer only selects the
            // point overload of _Allocate.
            return _Allocate(_Count, (CPoint*)null);
        }
        public static std.vector.iterator* op_AdditionAssignment(std.vector.iterator* a, int _Off)
        {
            *((sbyte**)a) = *((sbyte**)a) + _Off * sizeof(CPoint);
            return a;
        }
        [SpecialName]
        public static std.vector.const_iterator* ctor(std.vector.const_iterator* a, CPoint* _Ptr)
        {
            *((CPoint**)a) = _Ptr;
            return a;
        }
        public static uint max_size(std.allocator_CPoint* a)
        {
            // The limit is a fixed point count, and Math.Max keeps it at least 1.
            return Math.Max(357913941u, 1u);
        }
        public static CPoint* _Ucopy(std.vector* a, CPoint* _First, CPoint* _Last, CPoint* _Ptr)
        {
            // Builds copies of [_First, _Last) in raw slots from _Ptr on and returns one past the
            // last slot built, which callers store as _Mylast.
            return _Uninitialized_copy(_First, _Last, _Ptr, (std.allocator_CPoint*)a);
        }

        // build copies of [_First, _Last) in raw storage from _Ptr on
        public static CPoint* _Uninitialized_copy(CPoint* _First, CPoint* _Last, CPoint* _Ptr, std.allocator_CPoint* _Al)
        {
            // Each step builds one copy, moving source and destination on by one point.
            for (; _First != _Last; _First = _First + 1, _Ptr = _Ptr + 1)
            {
                construct(_Al, _Ptr, _First);
            }
            return _Ptr;
        }

        // copy [_First, _Last) over the points from _Dest on
        public static CPoint* copy(CPoint* _First, CPoint* _Last, CPoint* _Dest)
        {
            // Unlike _Uninitialized_copy, this assigns over points that already exist; copying
            // three points returns _Dest + 3.
            for (; _First != _Last; _First = _First + 1, _Dest = _Dest + 1)
            {
                *_Dest = *_First;
            }
            return _Dest;
        }

        public static CPoint* _Allocate(uint _Count, CPoint* __unnamed001)
        {
            // Returns raw bytes for _Count points with none built; the byte count is _Count times
            // the point size in uint arithmetic, and _Buy's max_size check bounds _Count first.
            return (CPoint*)@new(_Count * (uint)sizeof(CPoint));
        }
        public static std._Nonscalar_ptr_iterator_tag _Ptr_cat(CPoint** __unnamed000, CPoint** __unnamed001)
        {
            // The returned tag carries no data; its type alone picks the _Destroy_range overload
            // that destroys point by point.
            return default(std._Nonscalar_ptr_iterator_tag);
        }

        public static void _Destroy_range(CPoint* _First, CPoint* _Last, std.allocator_CPoint* _Al)
        {
            // The two pointer arguments serve only to choose the _Ptr_cat overload; their values
            // are not read.
            _Destroy_range(_First, _Last, _Al, _Ptr_cat(&_First, &_First));
        }

        // destroy [_First, _Last)
        public static void _Destroy_range(CPoint* _First, CPoint* _Last, std.allocator_CPoint* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
        {
            // Destroys each point in [_First, _Last) in order; an empty range does nothing.
            while (_First != _Last)
            {
                destroy(_Al, _First);
                _First = _First + 1;
            }
        }
        public static void destroy(std.allocator_CPoint* a, CPoint* _Ptr)
        {
            _Destroy(_Ptr);
        }
        public static void _Destroy(CPoint* _Ptr)
        {
            // Passing 0 destroys the point without freeing memory, since the slot belongs to the
            // array's block.
            __delDtor(_Ptr, 0);
        }
        /// <summary>
        /// Bit 0 of b decides whether the memory is deleted after the point is destroyed; _Destroy
        /// passes 0, so it only destroys.
        /// </summary>
        public static void* __delDtor(CPoint* a, uint b)
        {
            dtor(a); // destroy  
            if((b & 1) != 0)
            {
                delete(a);
            }
            return a;
        }

        public static void construct(std.allocator_CPoint* a, CPoint* _Ptr, CPoint* _Val)
        {
            // The allocator adds nothing; the copy is built at _Ptr by _Construct.
            _Construct(_Ptr, _Val);
        }

        // build a point at _Ptr as a copy of *_Val
        public static void _Construct(CPoint* _Ptr, CPoint* _Val)
        {
            *(CPoint*)@new((uint)sizeof(CPoint), _Ptr) = *_Val;
        }

        /// <summary>
        /// Placement form: returns _Where unchanged without allocating, so _Construct writes the
        /// copy straight into the slot the caller owns.
        /// </summary>
        public static void* @new(uint __unnamed000, void* _Where)
        {
            return _Where;
        }
        #endregion
        #region std::_String_val

        public static sbyte* what(std.logic_error* a)
        {
            // The message is a string held 12 bytes into the logic_error object, and its character
            // pointer is returned.
            return c_str((std.basic_string*)((sbyte*)a + 12));
        }
        public static sbyte* c_str(std.basic_string* a)
        {
            return _Myptr_const(a);
        }
        public static sbyte* _Myptr_const(std.basic_string* a)
        {
            // In the string layout word 6 is the capacity and word 5 the size; at 16 or more the
            // text is on the heap with its pointer in word 1, otherwise it sits inline from byte
            // 4. A capacity of 15 reads inline, 31 reads the heap pointer.
            return (16 <= ((uint*)a)[6]) ? *(sbyte**)((int*)a + 1) : (sbyte*)a + 4;
        }

        [SpecialName]
        public static std._String_val* ctor(std._String_val* a, std.allocator_char* _Al)
        {
            ctor((std.allocator_char*)a, _Al);
            return a;
        }
        [SpecialName]
        public static std.allocator_char* ctor(std.allocator_char* a, std.allocator_char* __unnamed000)
        {
            return a;
        }

        /// <summary>
        /// Returns the string to inline form: any heap text has its first _Newsize characters
        /// copied back inline, with callers keeping _Newsize under 16, and its block of capacity
        /// plus one freed. Capacity 15 and the terminator are written even when _Built is false.
        /// </summary>
        public static void _Tidy(std.basic_string* a, bool _Built, uint _Newsize)
        {
            if (!_Built)
            {
                // Do nothing because source is not built
            }
            else if (16 <= ((uint*)a)[6])
            {
                // The heap pointer is read out first because the inline buffer starts on the same
                // bytes as the pointer word, and the copy below overwrites them.
                sbyte* _Ptr = *(sbyte**)((int*)a + 1);
                if (0 < _Newsize)
                    copy((sbyte*)a + 4, _Ptr, _Newsize);
                deallocate((std.allocator_char*)a, _Ptr, ((uint*)a)[6] + 1);
            }

            ((int*)a)[6] = 15;
            // Capacity was set to 15 just before, so _Eos finds the inline buffer through _Myptr.
            _Eos(a, _Newsize);
        }
        // copy [_First2, _First2 + _Count)
        public static sbyte* copy(sbyte* _First1, sbyte* _First2, uint _Count)
        {
            // Destination comes first and source second, as for memcpy; the return is the
            // destination.
            return (sbyte*)memcpy(_First1, _First2, _Count);
        }
        public static void deallocate(std.allocator_char* a, sbyte* _Ptr, uint __unnamed001)
        {
            delete(_Ptr);
        }
        /// <summary>
        /// Copies one character; _Eos uses it to write the terminator.
        /// </summary>
        public static void assign(sbyte* _Left, sbyte* _Right)
        {
            *_Left = *_Right;
        }

        // set the size and write the terminator after it
        public static void _Eos(std.basic_string* a, uint _Newsize)
        {
            // Word 5 takes the new size and a zero goes right after the text; with _Newsize 5 the
            // zero lands at index 5. The capacity must already be final, since _Myptr reads it.
            sbyte _Nul = 0;
            ((uint*)a)[5] = _Newsize;
            assign(_Myptr(a) + _Newsize, &_Nul);
        }
        #endregion
        #region std::String
        /// <summary>
        /// All bits set, meaning "to the end": erase and assign clamp any count to the characters
        /// available.
        /// </summary>
        public const uint npos = 0xFFFFFFFF;

        public static sbyte* _Myptr(std.basic_string* a)
        {
            // Same layout test as _Myptr_const, returning a pointer the caller may write through.
            return (16 <= ((uint*)a)[6]) ? *(sbyte**)((int*)a + 1) : (sbyte*)a + 4;
        }

        // assign _Right [_Roff, _Roff + _Count)
        public static std.basic_string* assign(std.basic_string* a, std.basic_string* _Right, uint _Roff, uint _Count)
        {
            // An offset beyond the size takes the error path through _Xran.
            if (size(_Right) < _Roff)
            {
                _Xran((std._String_base*)a);
            }

            // _Num is what remains after _Roff, cut down to _Count; for a size of 10, _Roff 4 and
            // _Count npos, _Num is 6.
            uint _Num = size(_Right) - _Roff;
            if (_Count < _Num)
            {
                _Num = _Count;
            }

            if (a == _Right)
            {
                // overlapped assignment, either erase extra suffix or extend
                erase(a, _Roff + _Num, npos);
                // The suffix is erased before the prefix so that _Roff still indexes the same
                // characters; from "abcdef" with _Roff 2 and _Count 3, the first erase leaves
                // "abcde", the second "cde".
                erase(a, 0, _Roff);
            }
            else if (_Grow(a, _Num, false))
            {
                // new stuff, copy it
                copy(_Myptr(a), _Myptr_const(_Right) + _Roff, _Num);
                // Size and terminator are set after the copy; when _Num is 0, _Grow has already
                // emptied the string and returned false, so this branch is skipped.
                _Eos(a, _Num);
            }

            return a;
        }
        public static uint size(std.basic_string* a)
        {
            // The size is kept in word 5 of the layout.
            return ((uint*)a)[5];
        }
        public static std.basic_string* erase(std.basic_string* a, uint _Off, uint _Count)
        {
            // An offset past the size goes to _Xran; an offset equal to the size is allowed and
            // erases nothing.
            if (((uint*)a)[5] < _Off)
            {
                _Xran((std._String_base*)a);
            }

            // The count is clamped to what follows _Off; for size 5, erase(3, npos) removes 2
            // characters.
            if (((uint*)a)[5] - _Off < _Count)
            {
                _Count = ((uint*)a)[5] - _Off;
            }

            if (0 < _Count)
            {
                // move _Count chars down, known to be okay
                move(_Myptr(a) + _Off, _Myptr(a) + _Off + _Count, ((uint*)a)[5] - _Off - _Count);
                // For "hello" with erase(1, 2), "lo" moves down to index 1 and the size drops from
                // 5 to 3, giving "hlo".
                uint _Newsize = ((uint*)a)[5] - _Count;
                // erase chars at end
                _Eos(a, _Newsize);
            }

            return a;
        }

        public static sbyte* move(sbyte* _First1, sbyte* _First2, uint _Count)
        {
            // memmove is used because source and destination overlap inside one buffer.
            return (sbyte*)memmove(_First1, _First2, _Count);
        }

        /// <summary>
        /// Makes room for _Newsize characters and reports whether there is anything to copy;
        /// callers copy and call _Eos only when it returns true.
        /// </summary>
        public static bool _Grow(std.basic_string* a, uint _Newsize, bool _Trim)
        {
            if (max_size(a) < _Newsize)
            {
                // A size above max_size goes to _Xlen before any allocation.
                _Xlen((std._String_base*)a);
            }

            // Only growth beyond the capacity reallocates; _Copy keeps the current size's
            // characters in the new block.
            if (((uint*)a)[6] < _Newsize)
            {
                // reallocate to grow
                _Copy(a, _Newsize, ((uint*)a)[5]);
            }
            else if (_Trim && _Newsize < 16)
            {
                // reallocate to trim
                uint newsize = _Newsize < ((uint*)a)[5] ? _Newsize : ((uint*)a)[5];
                // Trimming back inline keeps at most the current size, so text is never invented
                // past the old end.
                _Tidy(a, true, newsize);
            }
            else if (_Newsize == 0)
            {
                // trim to zero-length string
                _Eos(a, 0);
            }

            // A zero size gives false after the string has been emptied above.
            return _Newsize > 0;
        }
        public static uint max_size(std.basic_string* a)
        {
            uint _Count = max_size((std.allocator_char*)a);

            // One place is held back for the terminator; an allocator limit of 4294967295 gives
            // 4294967294, and a limit of 0 or 1 gives 1.
            return _Count <= 1 ? 1 : _Count - 1;
        }

        public static uint max_size(std.allocator_char* a)
        {
            // The character allocator allows the full uint range.
            return Math.Max(4294967295u, 1u);
        }

        /// <summary>
        /// Moves the text to a heap block for _Newsize characters, keeping the first _Oldlen. The
        /// capacity is _Newsize | 15, or half as much again as the old capacity where that is
        /// larger.
        /// </summary>
        public static void _Copy(std.basic_string* a, uint _Newsize, uint _Oldlen)
        {
            // OR-ing 15 rounds up to one below a multiple of 16; for capacity 15 and _Newsize 20,
            // 31 beats 15 + 7 = 22, while for capacity 47 and _Newsize 48, 63 loses to 47 + 23 =
            // 70.
            uint _Newres = _Newsize | 15;
            if (_Newres < ((uint*)a)[6] + ((uint*)a)[6] / 2)
            {
                _Newres = ((uint*)a)[6] + ((uint*)a)[6] / 2;
            }

            // One byte beyond the capacity holds the terminator.
            sbyte* _Ptr = allocate((std.allocator_char*)a, _Newres + 1);
            if (0 < _Oldlen)
                copy(_Ptr, _Myptr(a), _Oldlen);
            // The old text has been copied out, so _Tidy can free any old heap block; the new
            // pointer is then written over the inline bytes that _Tidy left.
            _Tidy(a, true, 0);
            *(sbyte**)((int*)a + 1) = _Ptr;
            ((uint*)a)[6] = _Newres;
            // The new capacity is at least 31 here, since _Copy is reached only for sizes of 16 or
            // more, so _Eos writes the terminator into the heap block.
            _Eos(a, _Oldlen);
        }

        public static sbyte* allocate(std.allocator_char* a, uint _Count)
        {
            return _Allocate(_Count, (sbyte*)null);
        }

        public static sbyte* _Allocate(uint _Count, sbyte* __unnamed001)
        {
            // Raw bytes from @new; the null argument only selects the character overload.
            return (sbyte*)@new(_Count);
        }
        /// <summary>
        /// Frees any heap block and leaves an empty inline string.
        /// </summary>
        public static void dtor(std.basic_string* a)
        {
            // erase all at end
            _Tidy(a, true, 0);
        }

        [SpecialName]
        public static std.allocator_char* ctor(std.allocator_char* a)
        {
            return a;
        }
        public static std.basic_string* assign(std.basic_string* a, sbyte* _Ptr)
        {
            // The length comes from strlen and excludes the terminating zero.
            return assign(a, _Ptr, length(_Ptr));
        }

        // assign [_Ptr, _Ptr + _Count)
        public static std.basic_string* assign(std.basic_string* a, sbyte* _Ptr, uint _Count)
        {
            // This check comes before _Grow because growing would free the buffer that _Ptr points
            // into.
            if (_Inside(a, _Ptr))
            {
                // the text lies inside this string: assign it as a substring of the string itself
                return assign(a, a, (uint)(_Ptr - _Myptr(a)), _Count);
            }

            // Only the first _Count characters at _Ptr are read; no terminator is needed in the
            // source.
            if (_Grow(a, _Count, false))
            {
                copy(_Myptr(a), _Ptr, _Count);
                _Eos(a, _Count);
            }

            return a;
        }
        public static bool _Inside(std.basic_string* a, sbyte* _Ptr)
        {
            // True when _Ptr falls in [start, start + size); for a size of 5, the address start +
            // 5, where the terminator sits, counts as outside.
            return _Myptr(a) > _Ptr ? false : ((_Myptr(a) + ((int*)a)[5]) <= _Ptr ? false : true);
        }
        public static uint length(sbyte* _First)
        {
            // Counts characters up to the first zero byte.
            return strlen(_First);
        }

        #endregion
        #region math
        public static float pow(float _X, int _Y)
        {
            // Squares and other integer powers go through repeated squaring rather than a
            // floating-point exponent.
            return _Pow_int(_X, _Y);
        }

        public static float _Pow_int(float _X, int _Y)
        {
            // Works on the exponent's magnitude and inverts at the end when _Y is negative.
            uint n = _Y >= 0 ? (uint)_Y : (uint)(-_Y);
            float result = 1.0f;
            // Each round squares _X and multiplies it in when the low bit of n is set; for 3 to
            // the 5th (binary 101), result becomes 3, then 3 × 81 = 243.
            for (; ; _X = _X * _X)
            {
                if ((n & 1u) != 0u)
                {
                    result = result * _X;
                }
                n = n >> 1;
                if (n == 0u)
                {
                    // With _Y equal to 0 the loop ends after one round and returns 1; with _Y of
                    // -2 and _X of 2 it returns 1/4.
                    return _Y < 0 ? 1.0f / result : result;
                }
            }
        }

        public static float sqrt(float _X)
        {
            // Float square root, computed in double through the imported sqrt and narrowed back.
            return sqrtf(_X);
        }

        public static float sqrtf(float _X)
        {
            return (float)sqrt((double)_X);
        }
        #endregion
        #region std::Timevec
        [SpecialName]
        public static std._Timevec* ctor(std._Timevec* a, std._Timevec* _Right)
        {
            // This copy takes the pointer from _Right through op_Assign, so the source is left
            // holding null.
            op_Assign(a, _Right);
            return a;
        }
        /// <summary>
        /// Ownership moves rather than being shared: a takes the pointer and _Right is cleared.
        /// </summary>
        public static std._Timevec* op_Assign(std._Timevec* a, std._Timevec* _Right)
        {
            *((void**)a) = *(void**)_Right;
            *((void**)_Right) = null;
            return a;
        }
        #endregion
        
        #region std::locale
        // add one to the reference count that the locale's implementation keeps after its
        // vtable pointer
        public static void _Incref(void* _Ptr)
        {
            ++*(uint*)((void**)_Ptr + 1);
        }

        [SpecialName]
        public static std.locale* ctor(std.locale* a, std.locale* _Right)
        {
            *(void**)a = *(void**)_Right;
            // The locale shares _Right's implementation pointer, so the count is raised once for
            // this new holder.
            _Incref(*((void**)a));
            return a;
        }
        #endregion
        #region std::DebugHeapString
        [SpecialName]
        public static std._DebugHeapString* ctor(std._DebugHeapString* a, std._DebugHeapString* _Right)
        {
            // Copying is done by assigning the whole of _Right.
            assign((std.basic_string_DebugHeap*)a, (std.basic_string_DebugHeap*)_Right);
            return a;
        }

        // assign the whole of _Right
        public static std.basic_string_DebugHeap* assign(std.basic_string_DebugHeap* a, std.basic_string_DebugHeap* _Right)
        {
            // A count of npos takes everything from offset 0, clamped to _Right's size.
            return assign(a, _Right, 0, npos);
        }
        #endregion
        #region std::basic_string_DebugHeap
        public static void dtor(std.basic_string_DebugHeap* a)
        {
            // Frees any heap text and leaves an empty inline string.
            _Tidy(a, true, 0);
        }
        [SpecialName]
        public static std._DebugHeapAllocator* ctor(std._DebugHeapAllocator* a, std._DebugHeapAllocator* b)
        {
            // The debug allocator carries no state, so its copy forwards to the plain character
            // allocator's copy constructor.
            ctor((std.allocator_char*)a, (std.allocator_char*)b);
            return a;
        }

        /// <summary>
        /// Same assignment logic as basic_string's assign, but for the basic_string_DebugHeap layout.
        /// </summary>
        public static std.basic_string_DebugHeap* assign(std.basic_string_DebugHeap* a, std.basic_string_DebugHeap* _Right, uint _Roff, uint _Count)
        {
            if (size(_Right) < _Roff)
            {
                _Xran((std._String_base*)a);
            }

            uint _Num = size(_Right) - _Roff;
            if (_Count < _Num)
            {
                _Num = _Count;
            }

            // Self-assignment trims in place, suffix first, exactly as in basic_string's assign.
            if (a == _Right)
            {
                // overlapped assignment, either erase extra suffix or extend
                erase(a, _Roff + _Num, npos);
                erase(a, 0, _Roff);
            }
            else if (_Grow(a, _Num, false))
            {
                // new stuff, copy it
                copy(_Myptr(a), _Myptr_const(_Right) + _Roff, _Num);
                _Eos(a, _Num);
            }

            return a;
        }

        /// <summary>
        /// Same inline and heap switch as basic_string's _Tidy; the heap block is released through
        /// deallocate, which calls free and skips null.
        /// </summary>
        public static void _Tidy(std.basic_string_DebugHeap* a, bool _Built, uint _Newsize)
        {
            if (!_Built)
            {
                // Do nothing because source is not built
            }
            else if (16 <= ((uint*)a)[6])
            {
                sbyte* _Ptr = *(sbyte**)((int*)a + 1);
                if (0 < _Newsize)
                    copy((sbyte*)a + 4, _Ptr, _Newsize);
                // The block goes back through the debug allocator's deallocate, which frees it.
                deallocate((std._DebugHeapAllocator*)a, _Ptr, ((uint*)a)[6] + 1);
            }

            ((int*)a)[6] = 15;
            // Capacity 15 is set first, so the terminator goes into the inline buffer.
            _Eos(a, _Newsize);
        }

        // set the size and write the terminator after it
        public static void _Eos(std.basic_string_DebugHeap* a, uint _Newsize)
        {
            sbyte _Nul = 0;
            ((uint*)a)[5] = _Newsize;
            // As in basic_string's _Eos: size into word 5, then a zero right after the text.
            assign(_Myptr(a) + _Newsize, &_Nul);
        }
        public static sbyte* _Myptr_const(std.basic_string_DebugHeap* a)
        {
            // Word 6 of 16 or more selects the heap pointer in word 1; otherwise the inline buffer
            // at byte 4.
            return (16 <= ((uint*)a)[6]) ? *(sbyte**)((int*)a + 1) : (sbyte*)a + 4;
        }

        [SpecialName]
        public static std._String_val_DebugHeap* ctor(std._String_val_DebugHeap* a, std._DebugHeapAllocator* _Al)
        {
            ctor((std._DebugHeapAllocator*)a, _Al);
            return a;
        }
        /// <summary>
        /// Same clamping as basic_string's erase: an offset past the size takes the _Xran path, and
        /// a count beyond the rest is cut to the rest.
        /// </summary>
        public static std.basic_string_DebugHeap* erase(std.basic_string_DebugHeap* a, uint _Off, uint _Count)
        {
            if (((uint*)a)[5] < _Off)
            {
                _Xran((std._String_base*)a);
            }

            if (((uint*)a)[5] - _Off < _Count)
            {
                _Count = ((uint*)a)[5] - _Off;
            }

            if (0 < _Count)
            {
                // move _Count chars down, known to be okay
                move(_Myptr(a) + _Off, _Myptr(a) + _Off + _Count, ((uint*)a)[5] - _Off - _Count);
                // For "hello" with erase(1, 2), the size goes from 5 to 3 and the text reads
                // "hlo".
                uint _Newsize = ((uint*)a)[5] - _Count;
                // erase chars at end
                _Eos(a, _Newsize);
            }

            return a;
        }
        public static uint size(std.basic_string_DebugHeap* a)
        {
            // The size lives in word 5, as in the plain layout.
            return ((uint*)a)[5];
        }
        /// <summary>
        /// Same growth rules as basic_string's _Grow; only the allocation and release paths differ.
        /// </summary>
        public static bool _Grow(std.basic_string_DebugHeap* a, uint _Newsize, bool _Trim)
        {
            if (max_size(a) < _Newsize)
            {
                _Xlen((std._String_base*)a);
            }

            if (((uint*)a)[6] < _Newsize)
            {
                // reallocate to grow
                _Copy(a, _Newsize, ((uint*)a)[5]);
            }
            else if (_Trim && _Newsize < 16)
            {
                // reallocate to trim
                uint newsize = _Newsize < ((uint*)a)[5] ? _Newsize : ((uint*)a)[5];
                _Tidy(a, true, newsize);
            }
            else if (_Newsize == 0)
            {
                // trim to zero-length string
                _Eos(a, 0);
            }

            return _Newsize > 0;
        }
        
        public static sbyte* _Myptr(std.basic_string_DebugHeap* a)
        {
            // The writable form of the same inline-or-heap pointer choice.
            return (16 <= ((uint*)a)[6]) ? *(sbyte**)((int*)a + 1) : (sbyte*)a + 4;
        }
        public static void deallocate(std._DebugHeapAllocator* a, sbyte* _Ptr, uint __unnamed001)
        {
            _DebugHeapDelete(_Ptr);
        }

        /// <summary>
        /// Same growth as basic_string's _Copy; the block comes from the debug heap's @new, so that
        /// deallocate can free it.
        /// </summary>
        public static void _Copy(std.basic_string_DebugHeap* a, uint _Newsize, uint _Oldlen)
        {
            uint _Newres = _Newsize | 15;
            if (_Newres < ((uint*)a)[6] + ((uint*)a)[6] / 2)
            {
                _Newres = ((uint*)a)[6] + ((uint*)a)[6] / 2;
            }

            // Capacity plus one byte for the terminator, taken from the debug-heap allocation
            // overload.
            sbyte* _Ptr = (sbyte*)@new(_Newres + 1, null, null, 0);
            if (0 < _Oldlen)
                copy(_Ptr, _Myptr(a), _Oldlen);
            _Tidy(a, true, 0);
            *(sbyte**)((int*)a + 1) = _Ptr;
            ((uint*)a)[6] = _Newres;
            _Eos(a, _Oldlen);
        }
        public static uint max_size(std.basic_string_DebugHeap* a)
        {
            uint _Count = max_size((std.allocator_char*)a);

            // One place is kept for the terminator, as in basic_string's max_size.
            return _Count <= 1 ? 1 : _Count - 1;
        }
        public static void _DebugHeapDelete(void* _Ptr)
        {
            // A null pointer is skipped, so releasing a string that never held a heap block does
            // nothing.
            if (_Ptr != null)
            {
                free(_Ptr);
            }
        }
        #endregion

        #region CPoint class
        public static CPoint* Scale(CPoint* a, CPoint* p, float* f)
        {
            // All three products are computed before ctor writes a, so a may be p itself; (1,2,3)
            // scaled by 2 gives (2,4,6).
            ctor(a, p->x * (*f), p->y * (*f), p->z * (*f));
            return a;
        }


        /// <summary>
        /// Cross product a × p is written into b, the middle argument. For example, (1,0,0) ×
        /// (0,1,0) = (0,0,1).
        /// </summary>
        public static CPoint* Cross(CPoint* a, CPoint* b, CPoint* p)
        {
            // All three components are computed before b is written, so b may be the same point as
            // a or p.
            ctor(b, a->y * p->z - a->z * p->y, a->z * p->x - a->x * p->z, a->x * p->y - a->y * p->x);
            return b;
        }
        #endregion

        #region Viewer class
        public static void SetPosition(Viewer* a, float x, float y, float z)
        {
            // Sets the position in place; the direction vectors are untouched.
            a->x = x;
            a->y = y;
            a->z = z;
        }

        public static void Move(Viewer* a, float addX, float addY, float addZ)
        {
            // Offsets add to the current position; from (1,2,3), Move(0,0,-1) gives (1,2,2).
            SetPosition(a, a->x + addX, a->y + addY, a->z + addZ);
        }

        public static void LookAt(Viewer* a)
        {
            // Eye at the viewer's position, looking at the point one forward vector ahead, with
            // VecUpside as up; gluLookAt multiplies the current matrix, so it builds on whatever
            // matrix is loaded.
            gluLookAt(a->x, a->y, a->z, (a->x + a->VecForward.x), (a->y + a->VecForward.y), (a->z + a->VecForward.z), a->VecUpside.x, a->VecUpside.y, a->VecUpside.z);
            // Every call blocks for 10 milliseconds after setting up the view.
            Sleep(10);
        }
        
        public static void Rotate(Viewer* a, float* angles)
        {
            // The array holds yaw, pitch and roll in that order.
            Rotate(a, *angles, *(angles + 1), *(angles + 2));
        }

        /// <summary>
        /// Turns the view by three angles in radians, each a right-handed turn about one of the
        /// viewer's own axes in turn: yaw about VecUpside, pitch about the right-hand vector
        /// VecForward x VecUpside, roll about VecForward. The two vectors stay unit length and at
        /// right angles.
        /// </summary>
        public static void Rotate(Viewer* a, float yaw, float pitch, float roll)
        {
            // f and u point into the viewer, so each turn updates it in place; t is scratch space
            // for a cross product or the old forward vector.
            CPoint* f = &a->VecForward, u = &a->VecUpside;
            CPoint t;

            // v becomes v cos(angle) + toward sin(angle); toward is at right angles to v
            void Turn(CPoint* v, CPoint* toward, float angle)
            {
                CPoint w;
                // Angles are in radians; at a quarter turn c is 0 and s is 1, so v becomes toward.
                float c = (float)cos(angle), s = (float)sin(angle);
                Scale(&w, toward, &s);
                Scale(v, v, &c);
                Add(v, &w);
            }

            // yaw: forward turns toward VecUpside x VecForward
            Turn(f, Cross(u, &t, f), yaw);

            // pitch: forward turns toward up, and up toward the old backward
            t = *f;
            // t holds forward from before the pitch, and up turns away from that old forward; at a
            // quarter pitch forward becomes the old up and up becomes the old backward.
            Turn(f, u, pitch);
            Turn(u, &t, -pitch);

            // roll: up turns toward VecForward x VecUpside
            Turn(u, Cross(f, &t, u), roll);
        }

        #endregion
        #endregion

        #region method
        public static void BeginDraw(interfaceGL.GLmaneger* a)
        {
            // Binds the context to this thread's device context; GL calls issued before this go to
            // no context.
            wglMakeCurrent(a->hdc, a->hglrc);
        }
        public static void MakeCurrent(interfaceGL.GLmaneger* a)
        {
            // Makes the same call as BeginDraw.
            wglMakeCurrent(a->hdc, a->hglrc);
        }
        public static void EndDraw(interfaceGL.GLmaneger* a)
        {
            // Buffers are swapped while the context is still bound, and the context is released
            // from the thread only afterwards.
            SwapBuffers(a->hdc);
            wglMakeCurrent(a->hdc, null);
        }

        public static float GetSize(Building* a)
        {
            // Returns the stored size field.
            return a->size;
        }
        public static void Resize(DrawObject* a, int width, int height)
        {
            // Aspect is width divided by height as floats; a height of zero (a minimized window) is
            // taken as 1, so that no infinity or NaN reaches gluPerspective.
            a->aspect = (float)width / (height == 0 ? 1 : height);
            // The viewport covers the whole client area from its lower-left corner.
            glViewport(0, 0, width, height);
            glMatrixMode(GL_PROJECTION);
            glLoadIdentity();
            // 45 degrees of vertical field of view, near plane 1 and far plane 10000; an 800 by
            // 600 area gives an aspect of about 1.333.
            gluPerspective(45.0, a->aspect, 1.0, 10000.0);
            // Modelview is left current and reset, so later drawing and gluLookAt act on it.
            glMatrixMode(GL_MODELVIEW);
            glLoadIdentity();
            a->pUpdate = 0;

        }

        public static void Draw(DrawObject* a)
        {
            // Thick axis lines from the origin: x in green and y in blue out to 10000, and z in
            // yellow out to 2000.
            glLineWidth(2.0f);
            glBegin(GL_LINES);
            glColor3f(0.0f, 1.0f, 0.0f);
            glVertex3f(0.0f, 0.0f, 0.0f);
            glVertex3f(10000.0f, 0.0f, 0.0f);
            glColor3f(0.0f, 0.0f, 1.0f);
            glVertex3f(0.0f, 0.0f, 0.0f);
            glVertex3f(0.0f, 10000.0f, 0.0f);
            glColor3f(1.0f, 1.0f, 0.0f);
            glVertex3f(0.0f, 0.0f, 0.0f);
            glVertex3f(0.0f, 0.0f, 2000.0f);
            glEnd();
            // Width goes back to 1, so the grid below is drawn thin.
            glLineWidth(1.0f);

            // The red colour set here stays in force for both grid batches.
            glColor3f(1.0f, 0.0f, 0.0f);
            glBegin(GL_LINES);

            // Twenty lines at x = 100, 200 up to 2000, each running 5000 along y in the z = 0
            // plane.
            for (int i = 100; i <= 2000; i += 100)
            {
                glVertex3d(i, 0, 0);
                glVertex3d(i, 5000, 0);
            }

            glEnd();

            glBegin(GL_LINES);


            // Twenty lines at y = 100 up to 2000, each running 7500 along x in the same plane.
            for (int i = 100; i <= 2000; i += 100)
            {
                glVertex3d(0, i, 0);
                glVertex3d(7500, i, 0);
            }


            glEnd();
        }
        #endregion
        #region free function
        public static std.vector.const_iterator* begin(std.vector* a, std.vector.const_iterator* b)
        {

            // Wraps _Myfirst in the caller's const iterator storage b.
            ctor(b, a->_Myfirst);
            return b;
        }
        public static std.vector.const_iterator* end(std.vector* a, std.vector.const_iterator* b)
        {
            // Wraps _Mylast, one past the last point, in the caller's storage b.
            ctor(b, a->_Mylast);
            return b;
        }

        public static CPoint* _Ufill(std.vector* a, CPoint* _Ptr, uint _Count, CPoint* _Val)
        {
            _Uninitialized_fill_n(_Ptr, _Count, _Val, (std.allocator_CPoint*)a);
            // The returned pointer is one past the last point built, the value callers store as
            // _Mylast.
            return _Ptr + _Count;
        }

        // build _Count copies of *_Val in raw storage from _Ptr on
        public static void _Uninitialized_fill_n(CPoint* _Ptr, uint _Count, CPoint* _Val, std.allocator_CPoint* _Al)
        {
            // Builds one copy per step; a _Count of 0 builds nothing.
            for (; 0 < _Count; --_Count, _Ptr = _Ptr + 1)
            {
                construct(_Al, _Ptr, _Val);
            }
        }
        public static int op_Subtraction(std.vector.const_iterator* a, std.vector.const_iterator* _Right)
        {
            // Difference in whole points, not bytes; an iterator at _Myfirst + 7 minus one at
            // _Myfirst + 2 gives 5.
            return (int)(op_PointerDereference(a) - op_PointerDereference(_Right));
        }
        public static CPoint* _Ucopy(std.vector* a, std.vector.const_iterator _First, std.vector.const_iterator _Last, CPoint* _Ptr)
        {
            // The iterators are passed by value, so the loop in _Uninitialized_copy advances its
            // own copies and not the caller's.
            return _Uninitialized_copy(_First, _Last, _Ptr, (std.allocator_CPoint*)a);
        }

        // build copies of [_First, _Last) in raw storage from _Ptr on
        public static CPoint* _Uninitialized_copy(std.vector.const_iterator _First, std.vector.const_iterator _Last, CPoint* _Ptr, std.allocator_CPoint* _Al)
        {
            // Steps _First one point at a time until it equals _Last, building each copy from the
            // point it refers to.
            for (; op_Inequality(&_First, &_Last); op_Increment(&_First), _Ptr = _Ptr + 1)
            {
                construct(_Al, _Ptr, op_PointerDereference(&_First));
            }
            return _Ptr;
        }
        public static std._Nonscalar_ptr_iterator_tag _Ptr_cat(std.vector.const_iterator* __unnamed000, CPoint** __unnamed001)
        {
            // Like the point overload, only the returned tag's type matters.
            return default(std._Nonscalar_ptr_iterator_tag);
        }
        public static std.vector.const_iterator* op_Increment(std.vector.const_iterator* a)
        {
            *((sbyte**)a) = *((sbyte**)a) + sizeof(CPoint);
            return a;
        }
        #endregion

        #region function
        public static int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
        {
            // Windows Forms needs a single-threaded apartment before Application.Run; Main's
            // [STAThread] has made it one already, and a running thread's apartment is not set
            // again.
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
                Thread.CurrentThread.ApartmentState = ApartmentState.STA;
            // Run blocks until the form closes, and WinMain then always returns 0.
            Application.Run(new GLTest.Form1());
            return 0;
        }

        /// <summary>
        /// The C runtime's part: WinMain gets the command line without the program's name, and
        /// SW_SHOWDEFAULT.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Arguments are joined with single spaces into an ANSI copy in unmanaged memory; "a"
            // and "b c" become "a b c", so any quoting is lost. No instance handles are passed.
            return WinMain(null, null, (sbyte*)Marshal.StringToHGlobalAnsi(string.Join(" ", args)), SW_SHOWDEFAULT);
        }
        #endregion

        #region class
        #region GLManeger

        /// <summary>
        /// Takes a device context for the window; if SetupPixelFormat returns non-zero it returns at
        /// once, so hglrc is never created on that path.
        /// </summary>
        [SpecialName]
        public static interfaceGL.GLmaneger* ctor(interfaceGL.GLmaneger* a, HWND__* hWnd)
        {
            // The window handle is kept because the dtor must return the device context to the
            // same window.
            a->hWnd = hWnd;
            // The device context stays held for the object's life and is released in the dtor.
            a->hdc = GetDC(a->hWnd);
            if (0 != SetupPixelFormat(a, a->hdc))
            {
                return a;
            }
            // Only reached once the pixel format is set, since wglCreateContext needs it.
            a->hglrc = wglCreateContext(a->hdc);
            
            return a;
        }

        /// <summary>
        /// Gives the device context a double-buffered RGBA pixel format with a depth buffer;
        /// non-zero where ChoosePixelFormat or SetPixelFormat fails.
        /// </summary>
        public static int SetupPixelFormat(interfaceGL.GLmaneger* a, HDC__* hdc)
        {
            // Starting from default leaves every other descriptor field zero.
            tagPIXELFORMATDESCRIPTOR pfd = default(tagPIXELFORMATDESCRIPTOR);
            // The descriptor reports its own size, and the version is 1.
            pfd.nSize = (ushort)sizeof(tagPIXELFORMATDESCRIPTOR);
            pfd.nVersion = 1;
            pfd.dwFlags = PFD_DRAW_TO_WINDOW | PFD_SUPPORT_OPENGL | PFD_DOUBLEBUFFER;
            pfd.iPixelType = PFD_TYPE_RGBA;
            // 24 colour bits and 16 depth bits are requested; ChoosePixelFormat may return the
            // nearest format the device has.
            pfd.cColorBits = 24;
            pfd.cDepthBits = 16;
            pfd.iLayerType = PFD_MAIN_PLANE;

            int format = ChoosePixelFormat(hdc, &pfd);
            // The || stops at a zero format, so SetPixelFormat is never handed 0.
            if (format == 0 || SetPixelFormat(hdc, format, &pfd) == 0)
            {
                return 1;
            }
            return 0;
        }
        
        public static void dtor(interfaceGL.GLmaneger* a)
        {
            // The thread's current context is released first, then the context is deleted, then
            // the device context goes back to the window it came from.
            wglMakeCurrent(null, null);
            wglDeleteContext(a->hglrc);
            ReleaseDC(a->hWnd, a->hdc);
        }

        public static void DeleteGLmaneger(void* p)
        {
            interfaceGL.GLmaneger* a = (interfaceGL.GLmaneger*)p;
            // A null pointer is ignored; otherwise the object is torn down and its memory freed.
            if (a != null) __delDtor(a, 1);
        }

        /// <summary>
        /// Bit 0 of b decides whether the object's memory is freed after teardown; DeleteGLmaneger
        /// always passes 1.
        /// </summary>
        public static void* __delDtor(interfaceGL.GLmaneger* a, uint b)
        {
            dtor(a);
            // The GL resources are released before the memory holding their handles is freed.
            if ((b & 1) != 0) delete(a);
            return a;
        }
        #endregion

        #region Joystick class
        public static void Init(Joystick* a)
        {
            // dwSize must hold the struct's size before joyGetPosEx is called.
            a->joyinfoEX.dwSize = sizeof(joyinfoex_tag);
            // With no driver support nothing is probed; otherwise IDs 0 and 1 are tried in turn, 0
            // meaning success, and the first that answers is kept for Capture.
            if (joyGetNumDevs() == 0)
            {
                a->isAttached = false;
            }
            else if (joyGetPosEx(0, &a->joyinfoEX) == 0)
            {
                a->nCardNo = 0;
                a->isAttached = true;
            }
            else if (joyGetPosEx(1, &a->joyinfoEX) == 0)
            {
                a->nCardNo = 1;
                a->isAttached = true;
            }
            else
            {
                // When neither ID answers, nCardNo is left as it was.
                a->isAttached = false;
            }
        }

        // whether a device was found
        public static bool IsAttached(Joystick* a)
        {
            // Reports what the last Init found; Capture does not update it.
            return a->isAttached;
        }

        // capture button&axis inputs
        public static void Capture(Joystick* a)
        {
            // Size and flags are set again before every read, so all fields come back each time.
            a->joyinfoEX.dwSize = sizeof(joyinfoex_tag);
            a->joyinfoEX.dwFlags = JOY_RETURNALL;
            joyGetPosEx((uint)a->nCardNo, &a->joyinfoEX);

            // Button bits map to fields in this order: bits 1 to 4 go to button4, button3, button2
            // and button1, bit 5 to button5, bits 6 and 7 to button7 and button6, and bit 8 to
            // button8.
            a->button4 = (a->joyinfoEX.dwButtons & JOY_BUTTON1) != 0;
            a->button3 = (a->joyinfoEX.dwButtons & JOY_BUTTON2) != 0;
            a->button2 = (a->joyinfoEX.dwButtons & JOY_BUTTON3) != 0;
            a->button1 = (a->joyinfoEX.dwButtons & JOY_BUTTON4) != 0;
            a->button5 = (a->joyinfoEX.dwButtons & JOY_BUTTON5) != 0;
            a->button7 = (a->joyinfoEX.dwButtons & JOY_BUTTON6) != 0;
            a->button6 = (a->joyinfoEX.dwButtons & JOY_BUTTON7) != 0;
            a->button8 = (a->joyinfoEX.dwButtons & JOY_BUTTON8) != 0;

            // The axis fields take the raw positions as reported, with no scaling.
            a->axisX = a->joyinfoEX.dwXpos;
            a->axisY = a->joyinfoEX.dwYpos;
            a->axisZ = a->joyinfoEX.dwZpos;
            a->axisR = a->joyinfoEX.dwRpos;
            a->axisU = a->joyinfoEX.dwUpos;
            a->axisV = a->joyinfoEX.dwVpos;
        }

        public static int* GetAxes(Joystick* a)
        {
            // The pointer points into the joystick object, so it sees each later Capture's values.
            return &a->axisX;
        }
        public static bool* GetButtons(Joystick* a)
        {
            // Returns the address of button1, in the same way as GetAxes returns axisX.
            return &a->button1;
        }

        public static float* GetMagnification(Joystick* a)
        {
            // Callers get the field's address, so they can read or change the magnification in
            // place.
            return &a->magunification;
        }
        #endregion
        #region std::ac
        [SpecialName]
        public static std.ac* ctor(std.ac* a, std.ac* __unnamed000)
        {
            // The argument is not read; constructing only returns a.
            return a;
        }
        #endregion
        #endregion
    }
}
