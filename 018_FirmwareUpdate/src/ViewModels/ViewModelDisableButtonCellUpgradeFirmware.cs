/*
 * Button cell for the firmware upgrade; its constructor loads both captions from shared resources,
 * and LocalizeText can be called again to refresh them.
 */
using FirmwareUpdate.Interfaces;
using FirmwareUpdate.Resources;

namespace FirmwareUpdate.ViewModels
{
    public class ViewModelDisableButtonCellUpgradeFirmware : ViewModelDisableButtonCell, ILocalizeText
    {
        public ViewModelDisableButtonCellUpgradeFirmware()
        {
            LocalizeText();
        }
        public override void LocalizeText()
        {
            ButtonText = ResourceSharedControls.FirmwareUpgradeButtonCellUpgradeFirmwareUpgrade;
            ButtonTextDisabled = ResourceSharedControls.FirmwareUpgradeButtonCellUpgradeFirmwareUpgrading;
        }
    }
}
