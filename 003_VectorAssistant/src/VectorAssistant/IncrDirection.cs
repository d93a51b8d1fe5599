/*
 * Declares a two-value direction enum.
 */
namespace VectorAssistant
{
    /// <summary>
    /// Up is 0 and Down is 1 as integers.
    /// </summary>
    public enum IncrDirection { Up, Down };
}
