namespace GLTest.interfaceGL
{
    /// <summary>
    /// The window, its device context and the OpenGL rendering context made on it by its ctor.
    /// </summary>
    public unsafe struct GLmaneger
    {
        public HWND__* hWnd;
        public HDC__* hdc;
        public HGLRC__* hglrc;
    }
}
