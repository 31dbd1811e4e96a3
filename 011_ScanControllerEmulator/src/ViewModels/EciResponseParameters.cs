/*
 * Bundles what a response builder needs: the main and processor view models, the command that
 * triggered the response, and a status that defaults to 0.
 */
namespace ScanControllerEmulator.ViewModels
{
	public class EciResponseParameters
	{
		public ViewModelMain ViewModelMain { get; private set; }
		public ViewModelProcessorTCP ViewModelProcessor { get; private set; }
		public ViewModelCommand Command { get; private set; }
		public uint ResponseHeader { get; private set; }
		public uint Status { get; private set; }
		public EciResponseParameters(ViewModelMain viewModelMain, ViewModelProcessorTCP viewModelProcessor, ViewModelCommand command, uint status = 0)
		{
			ViewModelMain = viewModelMain;
			ViewModelProcessor = viewModelProcessor;
			Command = command;
			// The header is copied from the command once, here, and is not read from the command
			// again.
			ResponseHeader = command.ResponseHeader;
			Status = status;
		}
	}
}
