// Stand-in for the Silverlight plug-in's System.Windows.Media, .Media.Animation and .Media.Imaging:
// only what src/ calls. Nothing is drawn.
#region

using System.Buffers.Binary;
using System.IO;
using System.Windows.Resources;
using System.Windows.Threading;

#endregion

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }

    public abstract class Geometry
    {
    }

    public class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    ///   A storyboard without animations: it completes at the plug-in's next frame, unless Stop or
    ///   another Begin comes in between
    /// </summary>
    public class Storyboard
    {
        private int begun;

        public event EventHandler Completed;

        public void Begin()
        {
            int run = ++begun;
            Dispatcher.Current.AtNextFrame(() =>
                                               {
                                                   if (run == begun && Completed != null)
                                                       Completed(this, EventArgs.Empty);
                                               });
        }

        public void Stop()
        {
            begun++;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>
    ///   An image whose pixel size comes from its PNG file's header; 0 while the file can't be read
    /// </summary>
    public abstract class BitmapSource : ImageSource
    {
        private static readonly byte[] Signature = {137, 80, 78, 71, 13, 10, 26, 10};

        public int PixelWidth
        {
            get { return ReadHeader(16); }
        }

        public int PixelHeight
        {
            get { return ReadHeader(20); }
        }

        internal abstract Uri Location { get; }

        /// <summary>
        ///   Reads the big-endian number at the offset of the PNG header; a relative URI is taken from
        ///   the current directory
        /// </summary>
        private int ReadHeader(int offset)
        {
            if (Location == null) return 0;
            string path = Location.IsAbsoluteUri ? Location.LocalPath : Location.OriginalString;
            var header = new byte[24];
            try
            {
                var info = new StreamResourceInfo(File.OpenRead(path));
                using (info.Stream)
                {
                    if (info.Stream.ReadAtLeast(header, header.Length, false) < header.Length) return 0;
                }
            }
            catch (IOException)
            {
                return 0;
            }
            if (!header.AsSpan(0, 8).SequenceEqual(Signature)) return 0;
            return BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(offset));
        }
    }

    public class BitmapImage : BitmapSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; private set; }

        internal override Uri Location
        {
            get { return UriSource; }
        }
    }
}
