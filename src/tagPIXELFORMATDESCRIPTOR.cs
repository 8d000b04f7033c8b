/*
 * Mirrors GDI's pixel format description byte for byte, so no field may be reordered, widened or
 * dropped without breaking its 40-byte layout.
 */
namespace GLTest
{
    /// <summary>
    /// GDI's PIXELFORMATDESCRIPTOR (40 bytes), filled by SetupPixelFormat.
    /// </summary>
    public struct tagPIXELFORMATDESCRIPTOR
    {
        /// <summary>
        /// Windows expects nSize to hold the structure's size, 40, and nVersion to be 1.
        /// </summary>
        public ushort nSize;
        public ushort nVersion;
        public uint dwFlags;
        /// <summary>
        /// Chooses RGBA or colour-index pixels; the colour, depth and stencil counts below are bit
        /// counts.
        /// </summary>
        public byte iPixelType;
        public byte cColorBits;
        public byte cRedBits;
        public byte cRedShift;
        public byte cGreenBits;
        public byte cGreenShift;
        public byte cBlueBits;
        public byte cBlueShift;
        public byte cAlphaBits;
        public byte cAlphaShift;
        public byte cAccumBits;
        public byte cAccumRedBits;
        public byte cAccumGreenBits;
        public byte cAccumBlueBits;
        public byte cAccumAlphaBits;
        public byte cDepthBits;
        public byte cStencilBits;
        public byte cAuxBuffers;
        public byte iLayerType;
        public byte bReserved;
        public uint dwLayerMask;
        public uint dwVisibleMask;
        public uint dwDamageMask;
    }
}
