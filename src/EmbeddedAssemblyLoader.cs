namespace App
{
    /// <summary>
    /// Loads an assembly embedded as a manifest resource of the running assembly, once per
    /// AppDomain, from the static constructor.
    /// </summary>
    sealed class EmbeddedAssemblyLoader
    {
        private static readonly System.Reflection.Assembly s_Assembly;

        static EmbeddedAssemblyLoader()
        {
            // The static field can only be null here, since a static constructor runs once.
            if (s_Assembly == null)
            {
                System.Reflection.Assembly assembly = AssemblyLocator.LoadAssemblyEntered();
                string assemblyName = NameResolver.Resolve(AssemblyInfoReader.GetAssemblyName(assembly));

                foreach (string resourceName in ResourceNameLister.GetManifestResourceNames(assembly))
                {
                    // The first resource whose name matches wins; if none matches, s_Assembly
                    // stays null.
                    if (NameMatcher.Contains(assemblyName, resourceName))
                    {
                        System.IO.Stream stream = ResourceStreamOpener.GetManifestResourceStream(assembly, resourceName);
                        byte[] libraryData = StreamBuffer.ReadStream(stream);
                        s_Assembly = AssemblyFactory.ByteArrayReader(libraryData);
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
