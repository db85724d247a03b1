/*
 * A static class with no members; it offers nothing to call.
 */
namespace Common
{
    public static class StrHelper
    {
    }
}
