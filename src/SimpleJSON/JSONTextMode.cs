/*
 * Selects compact or indented output as two zero-based enum values.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
