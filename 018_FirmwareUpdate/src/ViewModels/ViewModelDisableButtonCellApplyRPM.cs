/*
 * Button cell for applying an RPM; its constructor loads both captions from shared resources, and
 * LocalizeText can be called again to reload them.
 */
using FirmwareUpdate.Interfaces;
using FirmwareUpdate.Resources;

namespace FirmwareUpdate.ViewModels
{
    public class ViewModelDisableButtonCellApplyRPM : ViewModelDisableButtonCell, ILocalizeText
    {
        public ViewModelDisableButtonCellApplyRPM()
        {
            LocalizeText();
        }
        public override void LocalizeText()
        {
            ButtonText = ResourceSharedControls.FirmwareUpgradeButtonCellApplyRPMApply;
            ButtonTextDisabled = ResourceSharedControls.FirmwareUpgradeButtonCellApplyRPMApplying;
        }
    }
}
