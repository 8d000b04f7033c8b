/*
 * Checks the point helpers, the viewer's rotation, and the runtime pieces that hold pointers, by
 * building values on the stack and comparing fields.
 */
using System;
using GLTest.std;
using Xunit;

namespace GLTest.Tests
{
    // Point maths, the viewer's turns and the runtime's pointer-holding pieces.
    public unsafe class PointTests
    {
        /// <summary>
        /// Compares to five decimal places, so float rounding in the maths does not fail a test.
        /// </summary>
        private static void AssertPoint(float x, float y, float z, CPoint p)
        {
            Assert.Equal(x, p.x, 5);
            Assert.Equal(y, p.y, 5);
            Assert.Equal(z, p.z, 5);
        }

        [Fact]
        public void PowerTakesPositiveZeroAndNegativeExponents()
        {
            // A negative exponent gives the reciprocal: 2^-3 = 1/8.
            Assert.Equal(243.0f, Module._Pow_int(3.0f, 5));
            Assert.Equal(1.0f, Module._Pow_int(3.0f, 0));
            Assert.Equal(0.125f, Module._Pow_int(2.0f, -3));
        }

        [Fact]
        public void DistanceCrossProductAndScaling()
        {
            CPoint a, b, c;
            // The ctor without coordinates gives the origin, so the 3-4-5 triangle gives a
            // distance of 5.
            Assert.Equal(5.0f, Module.Distance(Module.ctor(&a), Module.ctor(&b, 3.0f, 4.0f, 0.0f)));

            // Cross writes its first argument × its third into the middle one: x × y = z, and y ×
            // x = −z.
            Module.Cross(Module.ctor(&a, 1.0f, 0.0f, 0.0f), &c, Module.ctor(&b, 0.0f, 1.0f, 0.0f));
            AssertPoint(0, 0, 1, c);
            Module.Cross(&b, &c, &a);
            AssertPoint(0, 0, -1, c);

            float f = 2.5f;
            // Scale writes a × f into c and leaves a unchanged.
            Module.Scale(&c, Module.ctor(&a, 1.0f, -2.0f, 4.0f), &f);
            AssertPoint(2.5f, -5, 10, c);
            AssertPoint(1, -2, 4, a);
        }

        [Fact]
        public void TheViewerTurnsAboutItsOwnAxes()
        {
            // Each case turns π/2 about one axis from forward x, up z: angle 0 about up (forward
            // to y), angle 1 about the side axis (forward to z, up to −x), angle 2 about forward
            // (up to −y).
            var turns = new[] { new[] { (float)Math.PI / 2, 0, 0 }, new[] { 0, (float)Math.PI / 2, 0 }, new[] { 0, 0, (float)Math.PI / 2 } };
            var forward = new[] { new float[] { 0, 1, 0 }, new float[] { 0, 0, 1 }, new float[] { 1, 0, 0 } };
            var up = new[] { new float[] { 0, 0, 1 }, new float[] { -1, 0, 0 }, new float[] { 0, -1, 0 } };
            for (int n = 0; n < 3; n++)
            {
                Viewer v;
                Module.ctor(&v.VecForward, 1.0f, 0.0f, 0.0f);
                Module.ctor(&v.VecUpside, 0.0f, 0.0f, 1.0f);
                fixed (float* angles = turns[n])
                {
                    Module.Rotate(&v, angles);
                }
                AssertPoint(forward[n][0], forward[n][1], forward[n][2], v.VecForward);
                AssertPoint(up[n][0], up[n][1], up[n][2], v.VecUpside);
            }
        }

        [Fact]
        public void TimevecMovesAndLocaleCopiesWithOneMoreReference()
        {
            // block[1] plays the reference count that follows the implementation's vtable pointer.
            var block = stackalloc long[2];
            _Timevec from, to;
            from._Timeptr = block;
            // The _Timevec ctor moves the pointer, leaving the source null so only one holds it.
            Module.ctor(&to, &from);
            Assert.True(to._Timeptr == block && from._Timeptr == null);

            block[1] = 1;
            locale a, b;
            b._Ptr = block;
            // Copying a locale shares the implementation and raises its count from 1 to 2.
            Module.ctor(&a, &b);
            Assert.True(a._Ptr == block);
            Assert.Equal(2, block[1]);
        }
    }
}
