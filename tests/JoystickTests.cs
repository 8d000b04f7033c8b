/*
 * Drives the joystick code through a device file: each test writes six axis values and a button
 * mask, points GLTEST_JOYSTICK at the file, then calls Init, Capture or Frame. Dispose clears the
 * variable and deletes the file, so later tests find no joystick.
 */
using System;
using System.IO;
using Xunit;

namespace GLTest.Tests
{
    // The joystick through the stand-in's device: the file that GLTEST_JOYSTICK names.
    public unsafe class JoystickTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so each test gets its own empty temp file.
        /// </summary>
        private readonly string state = Path.GetTempFileName();

        /// <summary>
        /// The format is six decimal axis values, X Y Z R U V, then the button mask; all 32767 with
        /// mask 0 is a centred stick with no buttons.
        /// </summary>
        private void Stick(string axesAndButtons)
        {
            File.WriteAllText(state, axesAndButtons);
            Environment.SetEnvironmentVariable("GLTEST_JOYSTICK", state);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GLTEST_JOYSTICK", null);
            File.Delete(state);
        }

        [Fact]
        public void FindsTheDeviceOnlyWhereThereIsOne()
        {
            Joystick joystick;
            Module.Init(&joystick);
            Assert.False(Module.IsAttached(&joystick));

            Stick("32767 32767 32767 32767 32767 32767 0");
            Module.Init(&joystick);
            Assert.True(Module.IsAttached(&joystick));
            Assert.Equal(0, joystick.nCardNo);
        }

        [Fact]
        public void PollingMapsTheButtonsAndCopiesTheRawAxes()
        {
            // The mask sets bits 0, 1, 5 and 7, yet buttons 2, 3, 6 and 7 read true, so buttons do
            // not follow bit order one for one.
            Stick("1 2 3 4 5 65535 " + (0x01 | 0x02 | 0x20 | 0x80));
            Joystick joystick;
            Module.Init(&joystick);
            Module.Capture(&joystick);

            bool* buttons = Module.GetButtons(&joystick);
            Assert.Equal(new[] { false, false, true, true, false, false, true, true },
                new[] { buttons[0], buttons[1], buttons[2], buttons[3], buttons[4], buttons[5], buttons[6], buttons[7] });
            int* axes = Module.GetAxes(&joystick);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 65535 }, new[] { axes[0], axes[1], axes[2], axes[3], axes[4], axes[5] });
        }

        [Fact]
        public void AFrameMovesAndTurnsTheViewerByTheStickAndACentredStickLeavesIt()
        {
            Stick("32767 32767 32767 32767 32767 32767 0");
            var form = new Form1();
            form.Show();
            // The viewer is copied by value, so later frames cannot change the snapshot.
            Viewer before = *form.viewer;
            form.Frame();
            Viewer centred = *form.viewer;

            // X at 65535 gives (65535 − 32767) × 0.0002 = 6.5536, Z at 0 gives −6.5534, and R at
            // 65535 turns by 32768 × 0.05 / 32768 = 0.05, which moves forward x to about −0.05.
            Stick("65535 32767 0 65535 32767 32767 0");
            form.Frame();
            Viewer moved = *form.viewer;
            form.Close();

            // A centred stick gives zero offsets and zero angles, so the whole struct, vectors
            // included, is unchanged.
            Assert.Equal(before, centred);
            Assert.Equal(before.x + 6.5536f, moved.x, 3);
            Assert.Equal(before.y, moved.y);
            Assert.Equal(before.z - 6.5534f, moved.z, 3);
            Assert.True(moved.VecForward.x < -0.04f && moved.VecForward.x > -0.06f, "forward x: " + moved.VecForward.x);
        }
    }
}
