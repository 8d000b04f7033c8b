namespace GLTest
{
    // Windows handles are pointers to these otherwise empty structs.
    public struct HWND__
    {
        public int unused;
    }

    public struct HDC__
    {
        public int unused;
    }

    public struct HGLRC__
    {
        public int unused;
    }

    public struct HINSTANCE__
    {
        public int unused;
    }
}
