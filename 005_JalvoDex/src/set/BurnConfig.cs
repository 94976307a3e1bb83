namespace JalvoDex.set
{
    /// <summary>
    /// ISP烧录配置: Erase picks the whole-chip erase (0x06) over the range erase (0x05), and
    /// Alignment keeps the frames' multi-byte fields big-endian (false reverses them).
    /// </summary>
    public static class BurnConfig
    {
        public static bool Erase = true;
        public static bool Alignment = true;
    }
}
