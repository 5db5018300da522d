/*
 * Stand-in for the phone's resource streams (System.Windows.Application). A pack URI of the form
 * /Assembly;component/Path is answered with that assembly's embedded resource named Path.
 */
using System.IO;
using System.Reflection;
using System.Windows.Resources;

namespace System.Windows
{
    public static class Application
    {
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string[] parts = uriResource.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            Assembly assembly = Assembly.Load(new AssemblyName(parts[0]));
            Stream stream = assembly.GetManifestResourceStream(parts[1]);
            return stream == null ? null : new StreamResourceInfo(stream);
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; private set; }

        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }
    }
}
