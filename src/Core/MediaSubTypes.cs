/*
 * Named subtype GUIDs. A pin that lists None as its subtype accepts every subtype of the same
 * major type in BasePin.QueryAccept.
 */
namespace System.Windows.Media.DirectShow
{
    public static class MediaSubTypes
    {
        public static MediaType None = new MediaType("None", Guid.Empty);
        public static MediaType PCM = new MediaType("PCM", new Guid("00000001-0000-0010-8000-00AA00389B71"));
        public static MediaType ARGB = new MediaType("ARGB", new Guid("773c9ac0-3274-11d0-b724-00aa006c1a01"));
        public static MediaType RGB24 = new MediaType("RGB24", new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770"));
    }
}
