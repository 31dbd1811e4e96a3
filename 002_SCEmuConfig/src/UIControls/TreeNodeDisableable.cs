/*
 * A tree node that greys out its text when disabled and restores its original fore colour when
 * re-enabled.
 */
using System.Windows.Forms;
using System.Drawing;

namespace SCEmuConfig.UIControls
{
    public class TreeNodeDisableable : TreeNode
    {
        bool enabled;
        Color originalForeColor;
        Color disabledColor;

        public TreeNodeDisableable(Color disabledColor, string entry, bool isEnabled)
            :base(entry)
        {
            // Captured before any change, so re-enabling restores the node's initial colour.
            originalForeColor = ForeColor;

            // The enabled field starts false, so Enabled = false below is a no-op. Setting the
            // disabled colour here is what makes a node built as disabled look disabled.
            ForeColor = disabledColor;  // Disabled by default
            this.disabledColor = disabledColor;

            Enabled = isEnabled;
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }

            set
            {
                if (enabled != value)
                {
                    enabled = value;

                    ForeColor = enabled ? originalForeColor : disabledColor;
                }
            }
        }

    }   // end of class TreeNodeDisableable

}   // end of namespace SCEmuConfig.UIControls
