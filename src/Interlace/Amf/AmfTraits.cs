/*
 * Describes an AMF traits entry as a class name, a kind and ordered member names, with value
 * equality and a matching hash so equal contents compare equal. The member array is stored as
 * passed, not copied.
 */
namespace Interlace.Amf
{
    public class AmfTraits
    {
        private readonly string _className;
        private readonly AmfTraitsKind _kind;
        private readonly string[] _memberNames;

        public AmfTraits(string className, AmfTraitsKind kind, string[] memberNames)
        {
            _className = className;
            _kind = kind;
            _memberNames = memberNames;
        }

        public string ClassName
        {
            get
            {
                return _className;
            }
        }

        public AmfTraitsKind Kind
        {
            get
            {
                return _kind;
            }
        }

        public string[] MemberNames
        {
            get
            {
                return _memberNames;
            }
        }

        public override bool Equals(object obj)
        {
            AmfTraits other = obj as AmfTraits;

            if (other == null)
                return false;
            if (_className != other._className)
                return false;
            if (_kind != other._kind)
                return false;
            // A null member array equals only another null array; null and an empty array are
            // unequal.
            if ((_memberNames == null) != (other._memberNames == null))
                return false;
            if (_memberNames == null)
                return true;
            if (_memberNames.Length != other._memberNames.Length)
                return false;

            // Order counts: {"a","b"} and {"b","a"} are unequal.
            for (int i = 0; i < _memberNames.Length; i++)
            {
                if (!object.Equals(_memberNames[i], other._memberNames[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // XOR makes the hash ignore member order, so {"a","b"} and {"b","a"} hash alike; equal
            // instances still always hash alike, which is all Equals requires.
            int result = _className.GetHashCode() ^ _kind.GetHashCode();
            if (_memberNames != null)
            {
                foreach (string name in _memberNames)
                    result ^= name.GetHashCode();
            }
            return result;
        }
    }
}
