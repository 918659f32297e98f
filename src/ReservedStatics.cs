/*
 * Declares an empty sealed class with only a public parameterless constructor.
 */
namespace App
{
    using Autodesk.AutoCAD.Geometry;

    public sealed class ReservedStatics
    {
        public ReservedStatics()
        {
        }
    }
}
