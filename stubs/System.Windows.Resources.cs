// Stand-in for the Silverlight plug-in's System.Windows.Resources: the stream through which a page's
// file, such as an image, is read.
#region

using System.IO;

#endregion

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}
