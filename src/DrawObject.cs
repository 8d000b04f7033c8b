namespace GLTest
{
    /// <summary>
    /// The scene: the window's aspect ratio, and pUpdate, non-zero while the projection waits to
    /// be rebuilt by Resize.
    /// </summary>
    public struct DrawObject
    {
        public float aspect;
        public int pUpdate;
    }
}
