namespace GLTest
{
    /// <summary>
    /// A point or vector of three floats (12 bytes), built by ctor and copied by gk.
    /// </summary>
    public struct CPoint
    {
        public float x;
        public float y;
        public float z;
    }
}
