/*
 * Holds a named item together with an action for refreshing the UI. Both can be replaced through
 * properties that raise no change notifications. Nothing here invokes UpdateUIAction, so callers
 * run it themselves.
 */
using System;

namespace SCEmuConfig.ViewModels
{
    public class ViewModelNamedItemPair
    {
        #region Fields
        private ViewModelNamedItem item;
        private Action updateUIAction;
        #endregion
        #region Methods

        public ViewModelNamedItemPair(ViewModelNamedItem item, Action updateUIAction)
        {
            this.item = item;
            this.updateUIAction = updateUIAction;
        }

        #endregion

        #region Public Methods
        public ViewModelNamedItem Item
        {
            get { return item; }
            set
            {
                if (value != item)
                {
                    item = value;
                }
            }
        }

        public Action UpdateUIAction
        {
            get { return updateUIAction; }
            set
            {
                // Delegate equality compares target and method, so assigning an equal delegate
                // leaves the field as it was.
                if (value != updateUIAction)
                {
                    updateUIAction = value;
                }
            }
        }

        #endregion
    }
}
