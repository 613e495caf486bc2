/*
 * Marks whether a pin takes samples in (Input) or sends them out (Output).
 */
namespace System.Windows.Media.DirectShow
{
    public enum PinDirection
    {
        Input,
        Output,
    }
}
