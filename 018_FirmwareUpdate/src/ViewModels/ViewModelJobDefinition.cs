/*
 * Bundles the inputs for one job: the controller version list, whether the engineering version is
 * selected, and the selected pair of controller version and files to process.
 */
using System.Collections.Generic;
using FirmwareUpdate.Resources;
using FirmwareUpdateUtilities;
using ScanPackHelper;




namespace FirmwareUpdate.ViewModels
{
    public class ViewModelJobDefinition
    {
        #region Fields


        IList<ControllerVersionInfo> controllerVersionInfo;
        bool isEngineeringVersionSelected;
        KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> selectedMapRecord;
        #endregion
        /// <summary>
        /// The references are stored as passed and the list is not copied, so later changes the
        /// caller makes to it show through here.
        /// </summary>
        public ViewModelJobDefinition(IList<ControllerVersionInfo> controllerVersionInfo,
             bool isEngineeringVersionSelected,
             KeyValuePair<ControllerVersionInfo, ViewModelFilesToProcess> selectedMapRecord)

        {

            this.controllerVersionInfo = controllerVersionInfo;
            this.isEngineeringVersionSelected = isEngineeringVersionSelected;
            this.selectedMapRecord = selectedMapRecord;
           

        }
    }
}
