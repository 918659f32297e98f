/*
 * Declares an empty sealed class with only a public parameterless constructor.
 */
namespace App
{
   public sealed class GlyphHelpers
   {
#region Constructor
      public GlyphHelpers()
      {
      }
#endregion Constructor
   }
}
