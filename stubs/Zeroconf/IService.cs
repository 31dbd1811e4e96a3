// Stand-in for the Zeroconf package's IService: one service instance of a host.
using System.Collections.Generic;

namespace Zeroconf
{
    public interface IService
    {
        /// <summary>TXT records of the instance, each as key/value pairs</summary>
        IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; }
    }
}
