/*
 * Declares an empty sealed class with only a public parameterless constructor.
 */
namespace App
{
   public sealed class ViewHelpers
   {
#region Constructor
      public ViewHelpers()
      {
      }
#endregion Constructor
   }
}
