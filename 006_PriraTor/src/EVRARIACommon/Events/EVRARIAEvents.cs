/*
 * Holds one static, process-wide event whose handlers receive a List<object>. The backing delegate
 * is public, so code can also invoke or reassign it directly without going through the event
 * accessors.
 */
using System.Collections.Generic;

namespace PriraTor.EVRARIACommon.Events
{
    #region EVRARIAEvents

    public static class EVRARIAEvents
    {
        #region LoadRegisterFromVisionEvent

        public static GenericDelegate<List<object>> loadRegisterFromVisionEvent;
        public static event GenericDelegate<List<object>> LoadRegisterFromVisionEvent
        {
            add
            {
                loadRegisterFromVisionEvent += value;
            }
            remove
            {
                loadRegisterFromVisionEvent -= value;
            }
        }

        #endregion
    }

    #endregion
}
