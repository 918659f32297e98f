namespace App
{
    /// <summary>
    /// Holds the raw bytes of one manifest resource, read once when the type is first touched.
    /// </summary>
    internal sealed class ResourceLoader
    {
        internal static readonly byte[] resourceBytes;

        static ResourceLoader()
        {
            if (resourceBytes == null)
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string assemblyName = assembly.GetName().Name;
                // The resource name is the resolved assembly name joined with itself.
                System.IO.Stream stream = assembly.GetManifestResourceStream(string.Concat(assemblyName, assemblyName));
                resourceBytes = StreamBuffer.ReadStream(stream);
            }
        }

        public ResourceLoader()
        {
        }

        /// <summary>
        /// Hands back the id itself as text: the hidden string table is neither shipped nor decoded,
        /// so each id still names one distinct key, snap, variable or label.
        /// </summary>
        internal static string GetString(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
