/*
 * Details of one processed part, including a completed-pixel count that can be written.
 */
namespace Dranefen.PluginsInterface.Filtering
{
    public interface IProcessedPartDetails
    {
        int ID { get; }

        long CompletedPixels { get; set; }

        int[] PartTop { get; }
        int[] PartBottom { get; }
    }
}
