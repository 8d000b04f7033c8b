namespace GLTest
{
    // The C++ runtime's exception object and the description _CxxThrowException takes with it.
    public struct exception
    {
    }

    public struct _s__ThrowInfo
    {
    }
}
