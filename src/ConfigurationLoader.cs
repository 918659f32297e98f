using System.Windows.Forms;

[assembly: System.Reflection.AssemblyVersion("20.0.0.0")]
namespace App
{
   using Autodesk.AutoCAD.ApplicationServices;
   using Autodesk.AutoCAD.DatabaseServices;
   using Autodesk.AutoCAD.Geometry;
   using Autodesk.AutoCAD.EditorInput;
   using Autodesk.AutoCAD.Runtime;

   /// <summary>
   /// Opens the current profile configuration, under either the default scope name or a given one.
   /// </summary>
   public sealed class ConfigurationLoader
    {
      private string scopeName = string.Empty;
      private IConfigurationSection section;

      public ConfigurationLoader()
      {
         this.scopeName = Resources.NamedScope;
         // The profile is opened at construction, so this must run while the application is
         // loaded.
         this.section = Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.OpenCurrentProfile();
      }

      /// <summary>
      /// The name is stored as given, without checking it.
      /// </summary>
      public ConfigurationLoader(string name)
      {
         this.scopeName = name;
         this.section = Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.OpenCurrentProfile();
      }
   }

}
