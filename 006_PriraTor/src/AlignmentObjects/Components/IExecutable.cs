/*
 * Declares asynchronous execute and preload steps, each returning an awaitable Task.
 */
using System.Threading.Tasks;

namespace PriraTor.AlignmentObjects.Components
{
    public interface IExecutable
    {
        Task ExecuteAsync();
        Task PreloadAsync();
    }
}
