/*
 * Result codes of protocol package operations; only success is defined.
 */
namespace ProtocalLibComomon
{
    public enum PackageResult
    {
        Sucess
    }
}
