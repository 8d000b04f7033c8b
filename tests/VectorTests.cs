/*
 * Checks the point vector through _Buy, _Ufill, op_Assign and its iterators, on vectors built from
 * points (x, 0, 0). The Xs helper reads a vector back with a const_iterator from begin to end.
 */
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
        private static vector Vector(uint capacity, params float[] xs)
        {
            // Starting from null pointers means only _Buy sets the storage.
            vector v = default(vector);
            // _Buy reserves room; each _Ufill builds one point in raw space at _Mylast and returns
            // the new end.
            Module._Buy(&v, capacity);
            foreach (float x in xs)
            {
                CPoint p;
                v._Mylast = Module._Ufill(&v, v._Mylast, 1, Module.ctor(&p, x, 0.0f, 0.0f));
            }
            return v;
        }

        private static float[] Xs(vector* v)
        {
            var xs = new List<float>();
            vector.const_iterator it, end;
            for (Module.begin(v, &it), Module.end(v, &end); Module.op_Inequality(&it, &end); Module.op_Increment(&it))
            {
                xs.Add(Module.op_PointerDereference(&it)->x);
            }
            return xs.ToArray();
        }

        [Fact]
        public void AssignmentCoversTheThreeCasesSelfAndAnEmptySource()
        {
            // a shrinks in place, b grows into spare room (capacity 4), and c, with room for 1, is
            // reallocated.
            vector a = Vector(3, 1, 2, 3), b = Vector(4, 5), c = Vector(1, 6), two = Vector(2, 7, 8), three = Vector(3, 7, 8, 9), empty = default(vector);
            CPoint* aStorage = a._Myfirst, bStorage = b._Myfirst;

            Module.op_Assign(&a, &two);
            Assert.Equal(new float[] { 7, 8 }, Xs(&a));
            Assert.True(a._Myfirst == aStorage && a._Myend == aStorage + 3);

            Module.op_Assign(&b, &three);
            Assert.Equal(new float[] { 7, 8, 9 }, Xs(&b));
            Assert.True(b._Myfirst == bStorage);

            Module.op_Assign(&c, &three);
            Assert.Equal(new float[] { 7, 8, 9 }, Xs(&c));
            // The reallocation makes room for exactly the 3 points.
            Assert.Equal(3u, Module.capacity(&c));

            Module.op_Assign(&c, &c);
            Assert.Equal(new float[] { 7, 8, 9 }, Xs(&c));

            // An empty source leaves all three pointers null rather than keeping the old storage.
            Module.op_Assign(&c, &empty);
            Assert.True(c._Myfirst == null && c._Mylast == null && c._Myend == null);
        }

        [Fact]
        public void AnOverlongSourceThrowsAndLeavesTheVectorEmpty()
        {
            // a[1] starts at a non-null address only so that its length, 400000000 points of 12
            // bytes, can be formed; the assignment must reject that length.
            vector* a = stackalloc vector[2];
            a[0] = Vector(1, 1);
            a[1]._Myfirst = (CPoint*)sizeof(CPoint);
            a[1]._Mylast = a[1]._Myfirst + 400000000;

            // The native C++ exception reaches managed code as SEHException.
            Assert.Throws<SEHException>(() => Module.op_Assign(a, a + 1));
            // After the throw a is empty, not left pointing at its old storage.
            Assert.True(a->_Myfirst == null && a->_Mylast == null && a->_Myend == null);
        }

        [Fact]
        public void IteratorsStepAndCopyByWholePoints()
        {
            vector v = Vector(3, 1, 2, 3);
            vector.iterator it;
            Module.begin(&v, &it);
            // Increment, then += 1, steps two whole points from the start, to x = 3.
            Assert.Equal(3.0f, Module.op_PointerDereference(Module.op_AdditionAssignment(Module.op_Increment(&it), 1))->x);

            vector.const_iterator first, last;
            Module.begin(&v, &first);
            Module.end(&v, &last);
            // The difference counts points, not bytes: 3, not 36.
            Assert.Equal(3, Module.op_Subtraction(&last, &first));
            CPoint* copies = stackalloc CPoint[3];
            // _Ucopy copies into raw storage and returns one past the last copy.
            Assert.True(Module._Ucopy(&v, first, last, copies) == copies + 3);
            Assert.Equal(new float[] { 1, 2, 3 }, new[] { copies[0].x, copies[1].x, copies[2].x });
        }
    }
}
