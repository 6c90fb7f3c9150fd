/*
 * Names the two Trizeps module versions that getTrizepsVersion returns.
 */
namespace CShared
{
    public enum enum_Trizeps_Version
    {
        TrizepsIV,
        TrizepsVI
    }
}
