namespace GLTest
{
    /// <summary>
    /// A joystick polled through winmm: Init finds it, Capture copies its buttons and raw axes
    /// here. The buttons and the axes each lie side by side, as GetButtons and GetAxes hand them
    /// out.
    /// </summary>
    public struct Joystick
    {
        public joyinfoex_tag joyinfoEX;
        public int nCardNo;
        public bool isAttached;
        public bool button1;
        public bool button2;
        public bool button3;
        public bool button4;
        public bool button5;
        public bool button6;
        public bool button7;
        public bool button8;
        public int axisX;
        public int axisY;
        public int axisZ;
        public int axisR;
        public int axisU;
        public int axisV;
        public float magunification;
    }
}
