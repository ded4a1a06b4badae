// Stand-in for the Silverlight plug-in's System.Windows.Browser: the browser's page address.
namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlDocument document = new HtmlDocument();
        private static readonly HtmlWindow window = new HtmlWindow();

        public static HtmlDocument Document
        {
            get { return document; }
        }

        public static HtmlWindow Window
        {
            get { return window; }
        }
    }

    public class HtmlDocument
    {
        /// <summary>
        ///   The current page address
        /// </summary>
        public Uri DocumentUri { get; internal set; }
    }

    public class HtmlWindow
    {
        /// <summary>
        ///   Makes the URI the current page address; a relative one is resolved against the address
        ///   before
        /// </summary>
        public void Navigate(Uri navigateToUri)
        {
            HtmlPage.Document.DocumentUri = navigateToUri.IsAbsoluteUri
                                                ? navigateToUri
                                                : new Uri(HtmlPage.Document.DocumentUri, navigateToUri);
        }
    }
}
