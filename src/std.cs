using System.Runtime.InteropServices;

namespace GLTest.std
{
    /// <summary>
    /// The vector of points: _Myfirst is the first element, _Mylast the end of the elements and
    /// _Myend the end of the capacity.
    /// </summary>
    public unsafe struct vector
    {
        public CPoint* _Myfirst;
        public CPoint* _Mylast;
        public CPoint* _Myend;

        // Both iterators hold a point pointer, read through casts by their ctors,
        // op_PointerDereference, op_Equality, op_Increment and op_AdditionAssignment.
        public struct const_iterator
        {
            public CPoint* _Ptr;
        }

        public struct iterator
        {
            public CPoint* _Ptr;
        }
    }

    /// <summary>
    /// The string (28 bytes): 15 characters and the terminator lie inline from byte 4 while the
    /// capacity (word 6) is under 16, else byte 4 holds the heap pointer; the size is word 5.
    /// </summary>
    public unsafe struct basic_string
    {
        public int _Alval;
        public fixed sbyte _Buf[16];
        public uint _Mysize;
        public uint _Myres;
    }

    /// <summary>
    /// The string on the debug heap allocator: basic_string's layout, its heap block from the
    /// debug heap's @new and free.
    /// </summary>
    public unsafe struct basic_string_DebugHeap
    {
        public int _Alval;
        public fixed sbyte _Buf[16];
        public uint _Mysize;
        public uint _Myres;
    }

    public struct _DebugHeapString
    {
        public basic_string_DebugHeap _Str;
    }

    /// <summary>
    /// The exception's 12 bytes come first; the message string follows at byte 12, where what
    /// reads it.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    public struct logic_error
    {
        [FieldOffset(12)] public basic_string _Str;
    }

    public unsafe struct _Timevec
    {
        public void* _Timeptr;
    }

    /// <summary>
    /// _Ptr is the locale's implementation: a vtable pointer, then its reference count.
    /// </summary>
    public unsafe struct locale
    {
        public void* _Ptr;
    }

    // Allocators, bases and tags that hold no data of their own.
    public struct allocator_CPoint
    {
    }

    public struct _Vector_val
    {
    }

    public struct allocator_char
    {
    }

    public struct _String_val
    {
    }

    public struct _DebugHeapAllocator
    {
    }

    public struct _String_val_DebugHeap
    {
    }

    public struct ac
    {
    }

    public struct _String_base
    {
    }

    public struct _Lockit
    {
        public int _Locktype;
    }

    public struct _DebugHeapTag_t
    {
    }

    public struct _Nonscalar_ptr_iterator_tag
    {
    }
}
