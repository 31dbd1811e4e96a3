/*
 * A serializable base class that adds no members of its own and inherits the disposal pattern of
 * DisposeBase.
 */
using System;

namespace PriraTor.EVRARIACommon
{
    #region EVRARIACommonBase

    [Serializable]
    public class EVRARIACommonBase : DisposeBase
    {
        #region Constructor
        public EVRARIACommonBase()
        {
        }

        #endregion
    }

    #endregion
}
