/*
 * Carries the names of changed settings properties to event handlers; the set passed in is stored
 * by reference, not copied.
 */
using System;
using System.Collections.Generic;

namespace ScanControllerEmulator.Events
{
    public class EventArgsSettingsApplied : EventArgs
    {
        public HashSet<string> PropertiesChanged { get; private set; }

        public EventArgsSettingsApplied(HashSet<string> propertiesChanged)
        {
            PropertiesChanged = propertiesChanged;
        }
    }
}
