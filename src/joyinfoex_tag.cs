/*
 * Mirrors winmm's joystick reading record, which Joystick embeds as joyinfoEX, so field order and
 * widths must stay as winmm lays them out.
 */
namespace GLTest
{
    /// <summary>
    /// winmm's JOYINFOEX: thirteen DWORDs, held as ints.
    /// </summary>
    public struct joyinfoex_tag
    {
        /// <summary>
        /// winmm expects dwSize to hold the structure's own byte size, here 13 × 4 = 52.
        /// </summary>
        public int dwSize;
        public int dwFlags;
        public int dwXpos;
        public int dwYpos;
        public int dwZpos;
        public int dwRpos;
        public int dwUpos;
        public int dwVpos;
        public int dwButtons;
        public int dwButtonNumber;
        public int dwPOV;
        public int dwReserved1;
        public int dwReserved2;
    }
}
