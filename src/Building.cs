/*
 * A building whose only data is one float field, size.
 */
namespace GLTest
{
    public struct Building
    {
        public float size;
    }
}
