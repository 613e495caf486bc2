/*
 * Input side that upstream pins push samples into through Receive.
 */
namespace System.Windows.Media.DirectShow
{
    public interface IMemInputPin
    {
        AllocatorProperties GetAllocatorRequirements();
        void Receive(IMediaSample sample);
        bool ReceiveCanBlock { get; }
    }
}
