using System;
using System.Drawing;
using System.Windows.Forms;

namespace GLTest
{
    /// <summary>
    /// The program's window. It makes its native objects as the C++ did, with operator new and
    /// then the constructor function, and draws the scene through the viewer on each tick of its
    /// timer.
    /// </summary>
    public unsafe class Form1 : Form
    {
        private const uint GL_DEPTH_BUFFER_BIT = 0x0100;
        private const uint GL_COLOR_BUFFER_BIT = 0x4000;
        // The joystick's axes run from 0 to 65535. A full deflection moves the viewer 6.5 units,
        // and turns it about 3 degrees, in one frame.
        private const int Centre = 32767;
        private const float Magnification = 0.0002f;
        private const float TurnPerUnit = 0.05f / 32768.0f;

        internal interfaceGL.GLmaneger* glManeger;
        internal DrawObject* drawObject;
        internal Viewer* viewer;
        internal Joystick* joystick;
        internal Timer timer = new Timer();

        public Form1()
        {
            Text = "GLTest";
            ClientSize = new Size(640, 480);

            glManeger = Module.ctor((interfaceGL.GLmaneger*)Module.@new((uint)sizeof(interfaceGL.GLmaneger)), (HWND__*)Handle);
            drawObject = (DrawObject*)Module.@new((uint)sizeof(DrawObject));
            drawObject->pUpdate = 1;
            // The viewer stands off the grid's near edge, looking along y and down, so that the
            // axes from the origin and the grid are in view.
            viewer = (Viewer*)Module.@new((uint)sizeof(Viewer));
            Module.SetPosition(viewer, 1000.0f, -1500.0f, 2000.0f);
            Module.ctor(&viewer->VecForward, 0.0f, 0.8f, -0.6f);
            Module.ctor(&viewer->VecUpside, 0.0f, 0.6f, 0.8f);
            joystick = (Joystick*)Module.@new((uint)sizeof(Joystick));
            Module.Init(joystick);
            *Module.GetMagnification(joystick) = Magnification;

            Resize += (sender, e) => drawObject->pUpdate = 1;
            FormClosed += (sender, e) =>
            {
                timer.Stop();
                Module.DeleteGLmaneger(glManeger);
            };
            timer.Interval = 20;
            timer.Tick += (sender, e) => Frame();
            timer.Start();
        }

        // One frame: where a joystick is attached, the X, Y and Z axes move the viewer and the R,
        // U and V axes turn it; the projection is rebuilt first where the window was resized.
        internal void Frame()
        {
            if (Module.IsAttached(joystick))
            {
                Module.Capture(joystick);
                int* axes = Module.GetAxes(joystick);
                float magnification = *Module.GetMagnification(joystick);
                float* offsets = stackalloc float[6];
                for (int n = 0; n < 6; n++)
                {
                    offsets[n] = (axes[n] - Centre) * (n < 3 ? magnification : TurnPerUnit);
                }
                Module.Move(viewer, offsets[0], offsets[1], offsets[2]);
                Module.Rotate(viewer, offsets + 3);
            }
            Module.BeginDraw(glManeger);
            if (drawObject->pUpdate != 0)
            {
                Module.Resize(drawObject, ClientSize.Width, ClientSize.Height);
            }
            Module.glClear(GL_COLOR_BUFFER_BIT | GL_DEPTH_BUFFER_BIT);
            Module.glLoadIdentity();
            Module.LookAt(viewer);
            Module.Draw(drawObject);
            Module.EndDraw(glManeger);
        }
    }
}
