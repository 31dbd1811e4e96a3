/*
 * Holds the type and canonical version number of one controller software component, with change
 * notifications. The constructor picks the type by searching a description for the dictionary's
 * keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Policy;

using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.Extensions;
namespace FirmwareUpdateUtilities.ViewModels
{
  using static ControllerSoftwareComponentTypes;

  public class ControllerSoftwareComponentInformation : ViewModelBase, IControllerSoftwareComponentInformation
  {
    ControllerSoftwareComponentTypes componentType;
    public ControllerSoftwareComponentInformation(SortedDictionary<string, ControllerSoftwareComponentTypes> dict, string description)
    {
      CultureInfo culture = new CultureInfo("en-US");
      this.componentType = ControllerSoftwareComponentTypes.Unknown;

      foreach (var item in dict)
      {
        // Keys are tried in sorted order and the first one found in the description, ignoring
        // case, wins: with keys "boot" and "bootloader", the description "Bootloader 2.1" matches
        // "boot". A null or empty description leaves the type as Unknown.
        if (description.Contains(item.Key, culture, CompareOptions.IgnoreCase))
        {
          this.componentType = item.Value;
          break;
        }
      }
    }

    public ControllerSoftwareComponentTypes ComponentType
    {
      get => this.componentType;
      set
      {
        if (this.componentType != value)
        {
          this.componentType = value;
          OnPropertyChanged();
        }
      }
    }


    CanonicalVersionNumber versionNumberCanonical;

    /// <summary>
    /// Browsable(false) hides this property from property grids and from automatically generated
    /// grid columns.
    /// </summary>
    [Browsable(false)]
    public CanonicalVersionNumber VersionNumberCanonical
    {
      get { return versionNumberCanonical; }
      set
      {
        if (this.versionNumberCanonical != value)
        {
          this.versionNumberCanonical = value;
          OnPropertyChanged();
        }
      }
    }
  }
}
