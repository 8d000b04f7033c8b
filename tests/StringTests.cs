/*
 * Checks both string layouts through assign, _Grow, erase and dtor, reading capacity directly as
 * word 6 of the struct. Str helpers turn size characters at the data pointer into managed strings.
 */
using System.Runtime.InteropServices;
using GLTest.std;
using Xunit;

namespace GLTest.Tests
{
    // The two string layouts: text inline up to 15 characters, else on the heap.
    public unsafe class StringTests
    {
        /// <summary>
        /// 39 characters, too many for the 15-character inline buffer.
        /// </summary>
        private const string Long = "a string longer than fifteen characters";

        /// <summary>
        /// _Tidy(false, 0) first puts the uninitialised stack string into its empty inline state.
        /// </summary>
        private static basic_string Text(string text)
        {
            basic_string s;
            Module._Tidy(&s, false, 0);
            Module.assign(&s, (sbyte*)Marshal.StringToHGlobalAnsi(text));
            return s;
        }

        /// <summary>
        /// _Myptr_const points inline or at the heap block, as the capacity decides.
        /// </summary>
        private static string Str(basic_string* s)
        {
            return new string(Module._Myptr_const(s), 0, (int)Module.size(s));
        }

        private static string Str(basic_string_DebugHeap* s)
        {
            return new string(Module._Myptr_const(s), 0, (int)Module.size(s));
        }

        private static basic_string_DebugHeap DebugText(string text)
        {
            basic_string_DebugHeap s;
            Module._Tidy(&s, false, 0);
            // Without assign, _Grow makes room, copy writes the characters and _Eos records the
            // length as the size.
            Module._Grow(&s, (uint)text.Length, false);
            Module.copy(Module._Myptr(&s), (sbyte*)Marshal.StringToHGlobalAnsi(text), (uint)text.Length);
            Module._Eos(&s, (uint)text.Length);
            return s;
        }

        [Fact]
        public void AssignmentTakesSubstringsItselfAndGrowsOntoTheHeap()
        {
            basic_string s = Text("hello world"), t = Text("x"), heap = Text(Long);
            // The long text moves to the heap, so the data pointer is no longer byte 4 and
            // capacity is 47.
            Assert.True(Module._Myptr_const(&heap) != (sbyte*)&heap + 4);
            Assert.Equal(Long, Str(&heap));
            Assert.Equal(47u, ((uint*)&heap)[6]);

            // npos as the count takes everything from the offset: "hello world" from 6 gives
            // "world".
            Module.assign(&t, &s, 6, Module.npos);
            Assert.Equal("world", Str(&t));
            Module.assign(&t, &heap, 2, 6);
            Assert.Equal("string", Str(&t));
            Module.assign(&t, &heap, 2, Module.npos);
            Assert.Equal(Long.Substring(2), Str(&t));

            // A source inside the same string must still copy correctly: 5 characters from 2 give
            // "llo w".
            Module.assign(&s, &s, 2, 5);
            Assert.Equal("llo w", Str(&s));
            // The pointer form also copes with a source inside the string's own heap block.
            Module.assign(&heap, Module._Myptr_const(&heap) + 2, 6);
            Assert.Equal("string", Str(&heap));
            // dtor frees the heap block and resets the capacity to the inline 15.
            Module.dtor(&heap);
            Assert.Equal(15u, ((uint*)&heap)[6]);
        }

        [Fact]
        public void GrowthTakesHalfAsMuchAgainWhereThatIsLarger()
        {
            basic_string s = Text(Long);
            // The capacities fit the request rounded up to | 15 unless half as much again is
            // larger: 50 | 15 = 63 < 47 + 23 = 70; 100 | 15 = 111 > 70 + 35 = 105.
            Module._Grow(&s, 50, false);
            Assert.Equal(70u, ((uint*)&s)[6]);
            Assert.Equal(Long, Str(&s));
            Module._Grow(&s, 100, false);
            Assert.Equal(111u, ((uint*)&s)[6]);
        }

        [Fact]
        public void EraseMovesTheTailDownAndStopsAtTheEnd()
        {
            basic_string s = Text("hello world");
            // Erasing 3 from 1 drops "ell" to give "ho world"; npos from 2 cuts to "ho" and moves
            // the terminator.
            Module.erase(&s, 1, 3);
            Assert.Equal("ho world", Str(&s));
            Module.erase(&s, 2, Module.npos);
            Assert.Equal("ho", Str(&s));
            Assert.Equal(0, Module._Myptr_const(&s)[2]);
        }

        [Fact]
        public void TheDebugHeapStringAssignsLikeTheString()
        {
            basic_string_DebugHeap s = DebugText("hello world"), t = DebugText("x");
            _DebugHeapString from, to;
            from._Str = DebugText(Long);
            to._Str = DebugText("short");

            // The copy ctor gives to its own heap buffer rather than sharing from's.
            Module.ctor(&to, &from);
            Assert.Equal(Long, Str(&to._Str));
            Assert.True(Module._Myptr_const(&to._Str) != Module._Myptr_const(&from._Str));

            Module.assign(&t, &s, 6, Module.npos);
            Assert.Equal("world", Str(&t));
            Module.assign(&s, &s, 2, 5);
            Assert.Equal("llo w", Str(&s));
            // Erasing 2 from 1 of "llo w" leaves "l w".
            Module.erase(&s, 1, 2);
            Assert.Equal("l w", Str(&s));
            Module.dtor(&to._Str);
            Assert.Equal(0u, Module.size(&to._Str));
        }
    }
}
