namespace App
{
    /// <summary>
    /// The plug-in's plain resource strings.
    /// </summary>
    internal static class Resources
    {
        internal const string NamedScope = "Conics";
        internal const string SelectPoint = "\nSelect point: ";
        /// <summary>
        /// The host's view-direction variable, read as a point.
        /// </summary>
        internal const string ViewVariableName = "VIEWDIR";
        internal const string ConstantTermIsZero = "The constant term is zero.";
        internal const string FirstOrderTermIsZero = "The first-order term is zero.";
    }
}
