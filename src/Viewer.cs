namespace GLTest
{
    /// <summary>
    /// The camera: its position, the unit vector it looks along and the unit vector that is up.
    /// </summary>
    public struct Viewer
    {
        public float x;
        public float y;
        public float z;
        public CPoint VecForward;
        public CPoint VecUpside;
    }
}
