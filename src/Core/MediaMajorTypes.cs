/*
 * Shared MediaType instances for the major media types that pins advertise and match against.
 * MediaType equality compares only the GUID, so any instance built with the same GUID matches
 * these.
 */
using System.Runtime.InteropServices;

namespace System.Windows.Media.DirectShow
{
    public static class MediaMajorTypes
    {
        /// <summary>
        /// ConnectFilters treats None as a wildcard and then accepts any pin that exposes at least
        /// one media type.
        /// </summary>
        public static MediaType None = new MediaType("None", Guid.Empty);
        public static MediaType Stream = new MediaType("Stream", new Guid("e436eb83-524f-11ce-9f53-0020af0ba770"));
        public static MediaType Audio = new MediaType("Audio", new Guid("73647561-0000-0010-8000-00AA00389B71"));
        public static MediaType Video = new MediaType("Video", new Guid("73646976-0000-0010-8000-00AA00389B71"));
        public static MediaType Text = new MediaType("Text", new Guid("73747874-0000-0010-8000-00AA00389B71"));
    }
}
