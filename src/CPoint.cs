namespace GLTest
{
    /// <summary>
    /// A point or vector of three floats (12 bytes), built by its ctor and copied by _Construct.
    /// </summary>
    public struct CPoint
    {
        public float x;
        public float y;
        public float z;
    }
}
