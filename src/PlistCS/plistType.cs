/*
 * Plist format choice: Auto, Binary or Xml; Auto is the default, zero.
 */
namespace PlistCS
{
    public enum plistType
    {
        Auto,
        Binary,
        Xml
    }
}
