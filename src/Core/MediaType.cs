/*
 * A named media type identified by a GUID. Equality, both operators and hashing use that GUID
 * alone, so two instances with different names but the same GUID compare equal.
 */
using System.Runtime.InteropServices;

namespace System.Windows.Media.DirectShow
{
    public class MediaType : IMediaObject
    {
        string _name;
        Guid _rawId;

        public MediaType(string name, Guid rawId)
        {
            _name = name;
            _rawId = rawId;
        }

        public Guid RawId
        {
            get { return _rawId; }
        }

        public string Name
        {
            get { return _name; }
        }

        public static bool operator == (MediaType m, MediaType m2)
        {
            // The static object.Equals handles nulls: two nulls are equal, one null is unequal,
            // and otherwise it calls the instance Equals below.
            return Equals(m, m2);
        }

        public static bool operator != (MediaType m, MediaType m2)
        {
            return !Equals(m, m2);
        }

        public override bool Equals(object obj)
        {
            if (obj is MediaType)
                return RawId.Equals(((MediaType)obj).RawId);
            // For anything that is not a MediaType the base reference comparison applies, so a
            // MediaType never equals a bare Guid.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Derived only from the GUID, so instances that are equal under Equals also get equal
            // hashes.
            return _rawId.GetHashCode() >> 1;
        }

        public override string ToString()
        {
            return Name;
        }
    }

}
