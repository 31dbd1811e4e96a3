/*
 * Carries the selected process head, lens and laser together. These are the same three values
 * ViewModelCurrentConfiguration's constructor accepts, and it turns null into empty strings.
 */
using System;
using SCEmuConfig.ViewModels;
using Utilities;

namespace SCEmuConfig.Events
{
    public class EventArgsSelectedProcessHeadChanged : System.EventArgs
    {
        public ViewModelProcessHead SelectedProcessHead { get; private set; }
        public ViewModelLens SelectedLens { get; private set; }
        public ViewModelLaser SelectedLaser { get; private set; }

        public EventArgsSelectedProcessHeadChanged(ViewModelProcessHead selectedProcessHead, ViewModelLens selectedLens, ViewModelLaser selectedLaser)
        {
            SelectedProcessHead = selectedProcessHead;
            SelectedLens = selectedLens;
            SelectedLaser = selectedLaser;
        }
    }
}
