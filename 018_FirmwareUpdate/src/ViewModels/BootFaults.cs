/*
 * Collects boot faults in the order they arrive. AddFault appends each BootFault, which fixes its
 * text and message type at construction. Faults hands back the stored list itself, so holders of
 * it see later additions.
 */
using System.Collections.Generic;

namespace FirmwareUpdate.ViewModels
{
    public class BootFaults
    {
        private IList<BootFault> faults;

        public BootFaults()
        {
            faults = new List<BootFault>();
        }

        /// <summary>
        /// Null and duplicate faults are appended as given.
        /// </summary>
        public void AddFault(BootFault fault)
        {
            faults.Add(fault);
        }

        public IList<BootFault> Faults
        {
            get
            {
                return faults;
            }
        }
    }

    public class BootFault
    {
        public string FaultText
        {
            get;
            private set;
        }

        public ThreeDScanning.EventsMsgType MsgType
        {
            get;
            private set;
        }

        public BootFault(string faultText, ThreeDScanning.EventsMsgType msgType)
        {
            FaultText = faultText;
            MsgType = msgType;
        }
    }
}
