/*
 * Builds real Form1 windows and checks what the program draws and how it handles window and GL
 * state, by reading that state back through OpenGL. Most tests show the form with Shown, call
 * Frame themselves rather than waiting for the timer, make the context current again with
 * BeginDraw, and query GL before Close deletes the context. Tests run one at a time because they
 * share the process's GL and window state.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GLTest.Tests
{
    // The program's jobs, through Form1 and Module as the program joins them; run under Xvfb.
    public unsafe class Form1Tests
    {
        private const uint GL_VIEWPORT = 0x0BA2;
        private const uint GL_MODELVIEW_MATRIX = 0x0BA6;
        private const uint GL_PROJECTION_MATRIX = 0x0BA7;
        private const uint GL_RGBA = 0x1908;
        private const uint GL_UNSIGNED_BYTE = 0x1401;

        /// <summary>
        /// GLX reports the context current on the calling thread, or null when there is none.
        /// </summary>
        [DllImport("libGL.so.1")]
        private static extern void* glXGetCurrentContext();

        /// <summary>
        /// Showing the form and pumping messages once lets show and resize events be handled before
        /// a test calls Frame.
        /// </summary>
        private static Form1 Shown()
        {
            var form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void MainRunsForm1OnAnOpenGLContext()
        {
            bool hadContext = false;
            int result = -1;
            // Main runs its own message loop, so it runs on a separate STA thread, as Windows
            // Forms needs, and a form timer inside that loop closes the window after 200 ms.
            var thread = new Thread(() =>
            {
                var close = new System.Windows.Forms.Timer { Interval = 200 };
                close.Tick += (sender, e) =>
                {
                    close.Stop();
                    // The timer fires inside Main's loop, so the open form is Main's; the context
                    // is checked before Close, whose handler deletes it.
                    var form = (Form1)Application.OpenForms[0];
                    hadContext = form.glManeger->hglrc != null;
                    form.Close();
                };
                close.Start();
                result = Module.Main(new string[0]);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            // The 30 s limit makes a hung loop fail the test instead of stalling the run.
            Assert.True(thread.Join(30000));
            Assert.True(hadContext);
            Assert.Equal(0, result);
        }

        [Fact]
        public void AFrameDrawsTheRedGridOnTheBackground()
        {
            var form = Shown();
            // pUpdate starts at 1, so this first Frame builds the projection before drawing.
            form.Frame();

            int w = form.ClientSize.Width, h = form.ClientSize.Height, red = 0, background = 0;
            var pixels = new byte[w * h * 4];
            // Mesa's software swap leaves the frame in the back buffer, which glReadPixels reads.
            Module.BeginDraw(form.glManeger);
            // Pinning keeps the array still while glReadPixels writes 4 bytes per pixel into it.
            fixed (byte* p = pixels)
            {
                Module.glReadPixels(0, 0, w, h, GL_RGBA, GL_UNSIGNED_BYTE, p);
            }
            // Only exact pure red (255,0,0) and pure black count; alpha is ignored.
            for (int i = 0; i < pixels.Length; i += 4)
            {
                red += pixels[i] == 255 && pixels[i + 1] == 0 && pixels[i + 2] == 0 ? 1 : 0;
                background += pixels[i] == 0 && pixels[i + 1] == 0 && pixels[i + 2] == 0 ? 1 : 0;
            }
            form.Close();

            // The bounds are loose: over 1000 red pixels, and black over a quarter of the area,
            // e.g. 76800 of 307200 at 640 by 480.
            Assert.True(red > 1000, "red pixels: " + red);
            Assert.True(background > w * h / 4, "background pixels: " + background);
        }

        [Fact]
        public void AResizeRebuildsTheProjectionAtTheNextFrame()
        {
            var form = Shown();
            form.Frame();
            // Setting ClientSize raises Resize, whose handler only sets pUpdate; the second Frame
            // then rebuilds the projection.
            form.ClientSize = new Size(320, 200);
            Application.DoEvents();
            form.Frame();

            int* viewport = stackalloc int[4];
            Module.BeginDraw(form.glManeger);
            Module.glGetIntegerv(GL_VIEWPORT, viewport);
            form.Close();

            // The viewport follows the new size, the aspect is 320 / 200 = 1.6, and pUpdate is
            // back to 0 after the rebuild.
            Assert.Equal(new[] { 0, 0, 320, 200 }, new[] { viewport[0], viewport[1], viewport[2], viewport[3] });
            Assert.Equal(1.6f, form.drawObject->aspect);
            Assert.Equal(0, form.drawObject->pUpdate);
        }

        [Fact]
        public void AResizeToNoHeightKeepsAFiniteProjection()
        {
            var form = Shown();
            // Zero height is the case where width / height cannot be formed directly, so the
            // aspect and every projection entry are checked for being finite.
            form.ClientSize = new Size(320, 0);
            // Reading the height back confirms the form really took a height of 0.
            int height = form.ClientSize.Height;
            form.Frame();

            float* m = stackalloc float[16];
            Module.BeginDraw(form.glManeger);
            Module.glGetFloatv(GL_PROJECTION_MATRIX, m);
            form.Close();

            Assert.Equal(0, height);
            Assert.False(float.IsInfinity(form.drawObject->aspect) || float.IsNaN(form.drawObject->aspect));
            for (int i = 0; i < 16; i++)
            {
                Assert.False(float.IsInfinity(m[i]) || float.IsNaN(m[i]));
            }
            // m[0] is the projection's x scale, positive for any usable perspective.
            Assert.True(m[0] > 0, "x scale: " + m[0]);
        }

        [Fact]
        public void ClosingStopsTheTimerAndReleasesTheContext()
        {
            var form = Shown();
            // A context is made current first, so null afterwards shows that Close released it.
            Module.BeginDraw(form.glManeger);
            Assert.True(glXGetCurrentContext() != null);

            form.Close();

            // FormClosed stops the timer before deleting the manager, so no later tick draws
            // through it.
            Assert.False(form.timer.Enabled);
            Assert.True(glXGetCurrentContext() == null);
        }

        [Fact]
        public void TheCameraLooksFromItsPositionAlongVecForward()
        {
            var form = Shown();
            // A stack viewer, separate from the form's; the form only supplies a current context.
            Viewer viewer;
            Module.SetPosition(&viewer, 1.0f, 2.0f, 3.0f);
            Module.ctor(&viewer.VecForward, 1.0f, 0.0f, 0.0f);
            Module.ctor(&viewer.VecUpside, 0.0f, 0.0f, 1.0f);

            float* m = stackalloc float[16];
            Module.BeginDraw(form.glManeger);
            Module.glLoadIdentity();
            Module.LookAt(&viewer);
            Module.glGetFloatv(GL_MODELVIEW_MATRIX, m);
            form.Close();

            // Rows: right (0,-1,0), up (0,0,1), backward (-1,0,0); the eye goes to the origin.
            var expected = new float[] { 0, 0, -1, 0, -1, 0, 0, 0, 0, 1, 0, 0, 2, -3, 1, 1 };
            // GL returns matrices column-major; with the eye at (1,2,3), entries 12 to 14 are
            // -(right·eye) = 2, -(up·eye) = -3 and -(backward·eye) = 1.
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(expected[i], m[i], 5);
            }
        }
    }
}
