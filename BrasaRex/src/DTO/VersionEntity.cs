/*
 * Holds a three-part version number. It can be built from ints, from strings or with no arguments,
 * and unparsable parts become 0.
 */
namespace BrasaRex.DTO
{
    public class VersionEntity
    {
        /// <summary>
        /// The literal arguments are ints, so this chains to the int overload and gives 0.0.0.
        /// </summary>
        public VersionEntity() : this(0,0,0)
        {

        }

        public VersionEntity(string _majorVersion, string _minorVersion, string _subMinorVersion)
        {
            int _major, _minor, _subMinor;
            _major = _minor = _subMinor = 0;
            // int.TryParse sets the output to 0 on failure. So "2", "x" and null give version
            // 2.0.0.
            int.TryParse(_majorVersion, out _major);
            int.TryParse(_minorVersion, out _minor);
            int.TryParse(_subMinorVersion, out _subMinor);
            MajorVersion = _major;
            MinorVersion = _minor;
            SubMinorVersion = _subMinor;

        }

        public VersionEntity(int __majorVersion, int __minorVersion, int __subMinorVersion)
        {
            MajorVersion = __majorVersion;
            MinorVersion = __minorVersion;
            SubMinorVersion = __subMinorVersion;
        }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int SubMinorVersion { get; set; }
    }
}
