using System.Runtime.InteropServices;
using GLTest.std;
using Xunit;

namespace GLTest.Tests
{
    // The two string layouts: text inline up to 15 characters, else on the heap.
    public unsafe class StringTests
    {
        private const string Long = "a string longer than fifteen characters";

        private static i Text(string text)
        {
            i s;
            Module.gt(&s, false, 0);
            Module.gy(&s, (sbyte*)Marshal.StringToHGlobalAnsi(text));
            return s;
        }

        private static string Str(i* s)
        {
            return new string(Module.go(s), 0, (int)Module.gz(s));
        }

        private static string Str(al* s)
        {
            return new string(Module.jw(s), 0, (int)Module.jz(s));
        }

        private static al DebugText(string text)
        {
            al s;
            Module.jv(&s, false, 0);
            Module.kb(&s, (uint)text.Length, false);
            Module.gu(Module.li(&s), (sbyte*)Marshal.StringToHGlobalAnsi(text), (uint)text.Length);
            Module.ka(&s, (uint)text.Length);
            return s;
        }

        [Fact]
        public void AssignmentTakesSubstringsItselfAndGrowsOntoTheHeap()
        {
            i s = Text("hello world"), t = Text("x"), heap = Text(Long);
            Assert.True(Module.go(&heap) != (sbyte*)&heap + 4);
            Assert.Equal(Long, Str(&heap));
            Assert.Equal(47u, ((uint*)&heap)[6]);

            Module.gy(&t, &s, 6, Module.bl);
            Assert.Equal("world", Str(&t));
            Module.gy(&t, &heap, 2, 6);
            Assert.Equal("string", Str(&t));
            Module.gy(&t, &heap, 2, Module.bl);
            Assert.Equal(Long.Substring(2), Str(&t));

            Module.gy(&s, &s, 2, 5);
            Assert.Equal("llo w", Str(&s));
            Module.gy(&heap, Module.go(&heap) + 2, 6);
            Assert.Equal("string", Str(&heap));
            Module.hm(&heap);
            Assert.Equal(15u, ((uint*)&heap)[6]);
        }

        [Fact]
        public void GrowthTakesHalfAsMuchAgainWhereThatIsLarger()
        {
            i s = Text(Long);
            Module.hc(&s, 50, false);
            Assert.Equal(70u, ((uint*)&s)[6]);
            Assert.Equal(Long, Str(&s));
            Module.hc(&s, 100, false);
            Assert.Equal(111u, ((uint*)&s)[6]);
        }

        [Fact]
        public void EraseMovesTheTailDownAndStopsAtTheEnd()
        {
            i s = Text("hello world");
            Module.ha(&s, 1, 3);
            Assert.Equal("ho world", Str(&s));
            Module.ha(&s, 2, Module.bl);
            Assert.Equal("ho", Str(&s));
            Assert.Equal(0, Module.go(&s)[2]);
        }

        [Fact]
        public void TheDebugHeapStringAssignsLikeTheString()
        {
            al s = DebugText("hello world"), t = DebugText("x");
            _DebugHeapString from, to;
            from._Str = DebugText(Long);
            to._Str = DebugText("short");

            Module.jm(&to, &from);
            Assert.Equal(Long, Str(&to._Str));
            Assert.True(Module.jw(&to._Str) != Module.jw(&from._Str));

            Module.ju(&t, &s, 6, Module.dp);
            Assert.Equal("world", Str(&t));
            Module.ju(&s, &s, 2, 5);
            Assert.Equal("llo w", Str(&s));
            Module.jy(&s, 1, 2);
            Assert.Equal("l w", Str(&s));
            Module.js(&to._Str);
            Assert.Equal(0u, Module.jz(&to._Str));
        }
    }
}
