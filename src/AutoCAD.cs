namespace App
{
    /// <summary>
    /// Shared state of the snap marks.
    /// </summary>
    internal static class AutoCAD
    {
        /// <summary>
        /// Glyph size in pixels, from the host's glyph-size variable.
        /// </summary>
        internal static int Size;
    }
}
