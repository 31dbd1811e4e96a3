/*
 * Holds the worker's version number as a compile-time string constant.
 */
namespace CognexDesignWorker
{
	internal class VersionInfo
	{
		public const string Version = "1.0.1.482";
	}
}
