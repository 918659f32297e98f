/*
 * Reads and writes integer and double settings in one named subsection of the current AutoCAD user
 * profile. The constructors fix the subsection name and open the profile once. Each getter and
 * setter then reopens the subsection by that name on every call, so no subsection handle is kept
 * between calls.
 */
using System.Windows.Forms;

[assembly: System.Reflection.AssemblyVersion("20.0.0.0")]
namespace App
{
   using Autodesk.AutoCAD.ApplicationServices;
   using Autodesk.AutoCAD.DatabaseServices;
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.EditorInput;
   using Autodesk.AutoCAD.Runtime;

   public sealed class ConfigurationLoader
    {
      private string scopeName = string.Empty;
      private IConfigurationSection section;

      /// <summary>
      /// Takes the subsection name from Resources.NamedScope.
      /// </summary>
      public ConfigurationLoader()
      {
         this.scopeName = Resources.NamedScope;
         this.section = Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.OpenCurrentProfile();
      }

      public ConfigurationLoader(string name)
      {
         this.scopeName = name;
         this.section = Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.OpenCurrentProfile();
      }

      /// <summary>
      /// Throws when the key is missing, so that callers without a default stop reading.
      /// </summary>
      public int GetInt(string key)
      {
         // Passing null as the default makes ReadProperty return null for a missing key, which is
         // how absence is detected here.
         object value = this.section.OpenSubsection(this.scopeName).ReadProperty(key, null);
         if (value == null)
            throw new System.Collections.Generic.KeyNotFoundException(key);
         // The invariant culture makes parsing independent of the user's locale; a stored value
         // that is not a number makes Convert throw instead of falling back.
         return System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
      }

      public int GetInt(string key, int defaultValue)
      {
         // ReadProperty hands back the default only for a missing key; a stored double is rounded
         // by Convert to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
         return System.Convert.ToInt32(this.section.OpenSubsection(this.scopeName).ReadProperty(key, defaultValue), System.Globalization.CultureInfo.InvariantCulture);
      }

      public double GetDouble(string key, double defaultValue)
      {
         return System.Convert.ToDouble(this.section.OpenSubsection(this.scopeName).ReadProperty(key, defaultValue), System.Globalization.CultureInfo.InvariantCulture);
      }

      public void SetInt(string key, int value)
      {
         this.section.OpenSubsection(this.scopeName).WriteProperty(key, value);
      }
   }

}
