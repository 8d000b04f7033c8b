using System.Collections.Generic;
using System.Runtime.InteropServices;
using GLTest.std;
using Xunit;

namespace GLTest.Tests
{
    // The point vector, its iterators and the raw-storage copies it builds with.
    public unsafe class VectorTests
    {
        // A vector of the points (x, 0, 0) with room for capacity points.
        private static g Vector(uint capacity, params float[] xs)
        {
            g v = default(g);
            Module.ff(&v, capacity);
            foreach (float x in xs)
            {
                CPoint p;
                v.d = Module.ie(&v, v.d, 1, Module.ctor(&p, x, 0.0f, 0.0f));
            }
            return v;
        }

        private static float[] Xs(g* v)
        {
            var xs = new List<float>();
            g.const_iterator it, end;
            for (Module.ev(v, &it), Module.ew(v, &end); Module.fc(&it, &end); Module.iu(&it))
            {
                xs.Add(Module.fo(&it)->x);
            }
            return xs.ToArray();
        }

        [Fact]
        public void AssignmentCoversTheThreeCasesSelfAndAnEmptySource()
        {
            g a = Vector(3, 1, 2, 3), b = Vector(4, 5), c = Vector(1, 6), two = Vector(2, 7, 8), three = Vector(3, 7, 8, 9), empty = default(g);
            CPoint* aStorage = a.c, bStorage = b.c;

            Module.eu(&a, &two);
            Assert.Equal(new float[] { 7, 8 }, Xs(&a));
            Assert.True(a.c == aStorage && a.e == aStorage + 3);

            Module.eu(&b, &three);
            Assert.Equal(new float[] { 7, 8, 9 }, Xs(&b));
            Assert.True(b.c == bStorage);

            Module.eu(&c, &three);
            Assert.Equal(new float[] { 7, 8, 9 }, Xs(&c));
            Assert.Equal(3u, Module.fd(&c));

            Module.eu(&c, &c);
            Assert.Equal(new float[] { 7, 8, 9 }, Xs(&c));

            Module.eu(&c, &empty);
            Assert.True(c.c == null && c.d == null && c.e == null);
        }

        [Fact]
        public void AnOverlongSourceThrowsAndLeavesTheVectorEmpty()
        {
            g* a = stackalloc g[2];
            a[0] = Vector(1, 1);
            a[1].c = (CPoint*)sizeof(CPoint);
            a[1].d = a[1].c + 400000000;

            Assert.Throws<SEHException>(() => Module.eu(a, a + 1));
            Assert.True(a->c == null && a->d == null && a->e == null);
        }

        [Fact]
        public void IteratorsStepAndCopyByWholePoints()
        {
            g v = Vector(3, 1, 2, 3);
            g.iterator it;
            Module.ev(&v, &it);
            Assert.Equal(3.0f, Module.fa(Module.fv(Module.fb(&it), 1))->x);

            g.const_iterator first, last;
            Module.ev(&v, &first);
            Module.ew(&v, &last);
            Assert.Equal(3, Module.ii(&last, &first));
            CPoint* copies = stackalloc CPoint[3];
            Assert.True(Module.ij(&v, first, last, copies) == copies + 3);
            Assert.Equal(new float[] { 1, 2, 3 }, new[] { copies[0].x, copies[1].x, copies[2].x });
        }
    }
}
