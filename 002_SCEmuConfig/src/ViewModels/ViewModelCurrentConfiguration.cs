/*
 * Holds the chosen process head, lens and laser as plain display strings.
 */
using System.Linq;
using Utilities;

namespace SCEmuConfig.ViewModels
{
    // Users select the above lists (head, laser, lens) and at the bottom of the panel, the user sees the emulation selection
    // from those lists when a valid combination has been selected

    public class ViewModelCurrentConfiguration
    {
        public string CurrentProcessHead { get; set; }
        public string CurrentLens { get; set; }
        public string CurrentLaser { get; set; }

        /// <summary>
        /// Starts with all three strings empty, so nothing shows as selected.
        /// </summary>
        public ViewModelCurrentConfiguration() : this(string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Each missing selection becomes an empty string instead of throwing. The lens is shown by
        /// NameAndFieldOfView, so its text carries more than the name used for the head and laser.
        /// </summary>
        public ViewModelCurrentConfiguration(ViewModelProcessHead selectedProcessHead, ViewModelLens selectedLens, ViewModelLaser selectedLaser)
            : this(selectedProcessHead == null ? string.Empty : selectedProcessHead.Name, selectedLens == null ? string.Empty : selectedLens.NameAndFieldOfView, selectedLaser == null ? string.Empty : selectedLaser.Name)
        { }

        public ViewModelCurrentConfiguration(string currentProcessHead, string currentLens, string currentLaser)
        {
            CurrentProcessHead = currentProcessHead;
            CurrentLens = currentLens;
            CurrentLaser = currentLaser;
        }


    }   // end of class ViewModelCurrentConfiguration

}   // end of namespace SCEmuConfig.ViewModels
