using FirmwareUpdate.ViewModels;
using System.ComponentModel;

namespace FirmwareUpdate
{
    public class SortableBindingListCollectionFirmwareRecord : FirmwareUpdateUtilities.SortableBindingListCollection<FirmwareUpdate.ViewModels.ViewModelFirmwareRecord>
    {

        /// <summary>
        /// ctor
        /// </summary>
        public SortableBindingListCollectionFirmwareRecord() : base()
        {
            // These peek ahead and add calls through reflection to the actual firmware record so the grid can bind to it directly.
            // they are obscure that way but make grid sorting work with minimal maintenance.
            PropertyDescriptor propertyDescriptor = TypeDescriptor.CreateProperty(
               typeof(FirmwareUpdate.ViewModels.ViewModelFirmwareRecord),
                "DecodedStatsScanner",
               typeof(FirmwareUpdate.ViewModels.ViewModelFirmwareUpgrade.EvrariaLaserLANConnectionStatus)
                 );
            AddTranslatableEntry("DecodedStatsImage", propertyDescriptor);


            propertyDescriptor = TypeDescriptor.CreateProperty(
               typeof(FirmwareUpdate.ViewModels.ViewModelFirmwareRecord),
                "ProgressColumnSortOrder",
               typeof(FirmwareUpdate.ViewModels.ViewModelFirmwareRecord.SortOrderProgressCell)
             );
            AddTranslatableEntry("ProgressInformation", propertyDescriptor);
        }
    }
}
