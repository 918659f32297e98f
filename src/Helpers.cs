namespace App
{
    using System.IO;
    using System.Reflection;

    internal static class AssemblyLocator
    {
        internal static Assembly LoadAssemblyEntered() { return Assembly.GetExecutingAssembly(); }
    }

    internal static class AssemblyInfoReader
    {
        internal static AssemblyName GetAssemblyName(Assembly assembly) { return assembly.GetName(); }
    }

    internal static class NameResolver
    {
        internal static string Resolve(AssemblyName name) { return name.Name; }
    }

    internal static class ResourceNameLister
    {
        internal static string[] GetManifestResourceNames(Assembly assembly) { return assembly.GetManifestResourceNames(); }
    }

    internal static class NameMatcher
    {
        internal static bool Contains(string text, string part) { return text.Contains(part); }
    }

    internal static class ResourceStreamOpener
    {
        internal static Stream GetManifestResourceStream(Assembly assembly, string name) { return assembly.GetManifestResourceStream(name); }
    }

    internal static class AssemblyFactory
    {
        internal static Assembly ByteArrayReader(byte[] data) { return Assembly.Load(data); }
    }

    internal static class PromptStringJoiner
    {
        internal static string Join(string first, string second) { return string.Concat(first, second); }
    }

    internal static class ObjectFactory
    {
        internal static object Create() { return new object(); }
    }

    internal static class SystemVariableReader
    {
        internal static object GetSystemVariable(string name) { return Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(name); }
    }

    internal static class SnapModeState
    {
        internal static bool IsActive(string name) { return Autodesk.AutoCAD.DatabaseServices.CustomObjectSnapMode.IsActive(name); }
    }

    internal static class ObjectDisposer
    {
        internal static void Dispose(System.IDisposable target) { target.Dispose(); }
    }

    internal static class MathAbs
    {
        internal static double Abs(double value) { return System.Math.Abs(value); }
    }
}
