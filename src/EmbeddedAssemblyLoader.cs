/*
 * Loads an assembly that the running assembly carries as a manifest resource and keeps it in
 * s_Assembly; the static constructor does this once, when the type is first used.
 */
namespace App
{
    sealed class EmbeddedAssemblyLoader
    {
        private static readonly System.Reflection.Assembly s_Assembly;

        static EmbeddedAssemblyLoader()
        {
            if (s_Assembly == null)
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string assemblyName = assembly.GetName().Name;

                foreach (string resourceName in assembly.GetManifestResourceNames())
                {
                    // The resource name must occur inside this assembly's simple name; the first
                    // match in the returned order wins, and with no match s_Assembly stays null.
                    if (assemblyName.Contains(resourceName))
                    {
                        System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName);
                        byte[] libraryData = StreamBuffer.ReadStream(stream);
                        // Loaded from raw bytes, so the loaded assembly has no file location.
                        s_Assembly = System.Reflection.Assembly.Load(libraryData);
                        break;
                    }
                }
            }
        }

        public EmbeddedAssemblyLoader()
        {
        }
    }
}
