/*
 * Builds and holds the catalogue that the emulator configuration chooses from. It has three
 * layers: process heads, named groups and lenses. Names link the layers: a head lists lens and
 * laser group names, a group lists item names, and the second argument of each lens is an item
 * name that lens groups list. CreateInitialConfiguration fills a fresh instance with a fixed
 * catalogue and writes it as XML through XmlSerializer. That serializer relies on the public
 * parameterless constructors and the read/write properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Utilities;
using SCEmuConfig.Resources;
using System.Xml.Serialization;
using System.IO;

namespace SCEmuConfig.ViewModels.Configuration
{
    /// <summary>
    /// A named list of item names, used for both lens groups and laser groups. IsExclusionary is a
    /// flag stored with the group and serialized with it.
    /// </summary>
    public class Group
    {
        public string Name { get; set; }
        public bool IsExclusionary { get; set; }
        public List<string> ItemNames { get; set; }

        /// <summary>
        /// The parameterless constructor lets XmlSerializer create instances. It also guarantees
        /// ItemNames is never null, even for a group built with no items.
        /// </summary>
        public Group() 
        {
            ItemNames = new List<string>();
        }

        /// <summary>
        /// Items are appended in the order given and duplicates are kept. An empty params list
        /// leaves ItemNames empty, and an explicit null array makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        public Group(string name, bool isExclusionary, params string[] itemNames)
            : this() 
        { 
            Name = name;
            IsExclusionary = isExclusionary;
            
            foreach (var itemName in itemNames) 
            {
                ItemNames.Add(itemName);
            }
        }

        /// <summary>
        /// Shorthand for a non-exclusionary group. A call such as Group("UV", false, "a") binds to
        /// the three-argument overload instead, because false matches the bool parameter.
        /// </summary>
        public Group(string name, params string[] laserNames)
            : this(name, false, laserNames)
        { }
    }

    public class ViewModelConfiguration : ViewModelBaseControlBased
    {
        /// <summary>
        /// The values start at 1, so default(ItemType), which is 0, is not a member and GroupList
        /// rejects it.
        /// </summary>
        public enum ItemType
        {
            Lasers = 1,
            Lenses = 2
        }

        /// <summary>
        /// Each pulse-mode name is a constant because it appears in three laser groups, and every
        /// copy must match exactly.
        /// </summary>
        const string GLPN_PulseMode1 = "GLPN-500-1-50-M (PulseMode 1)";
        const string GLPN_PulseMode2 = "GLPN-500-1-50-M (PulseMode 2)";
        const string GLPN_PulseMode3 = "GLPN-500-1-50-M (PulseMode 3)";
        const string WobbleHeadLow = "WobbleHead Low";
        const string WobbleHeadMedium = "WobbleHead Medium";
        const string WobbleHeadHigh = "WobbleHead High";

        /// <summary>
        /// These names appear both in the process head lists and as Group.Name in
        /// CreateInitialConfiguration. Renaming one place without the other breaks the link between
        /// a head and its group.
        /// </summary>
        const string MidPowerExclusionaryLaserListName = "MidPowerExclusionaryGroup";
        const string D20_33ExclusionaryLaserListName = "D20_33ExclusionaryGroup";
        const string GreenIntegratedLensesList = "GreenIntegratedLensesGroup";

        List<ViewModelLens> lenses;
        List<ViewModelLaser> lasers;
        BindingList<ViewModelProcessHead> processHeads;
        List<Group> laserGroups;
        List<Group> lensGroups;
        /// <summary>
        /// Name of the placeholder lens that CreateInitialConfiguration adds with no other details.
        /// </summary>
        public const string UnavailableLens = "Not Available";

        /// <summary>
        /// Creates empty lists so the getters never return null after construction. processHeads is
        /// left out because each constructor sets it itself.
        /// </summary>
        private void Allocate()
        {
            lensGroups = new List<Group>();
            laserGroups = new List<Group>();
            lenses = new List<ViewModelLens>();
            lasers = new List<ViewModelLaser>();
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list are seen
        /// here.
        /// </summary>
        public ViewModelConfiguration(BindingList<ViewModelProcessHead> processHeads)
        {
            this.processHeads = processHeads;

            Allocate();
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read the file back.
        /// </summary>
        public ViewModelConfiguration()
        {
            processHeads = new BindingList<ViewModelProcessHead>();

            Allocate();
        }

        /// <summary>
        /// Returns the live list, so adding a group to the result changes this configuration.
        /// </summary>
        public List<Group> GroupList(ItemType itemType)
        {
            List<Group> groupList = null;

            switch (itemType)
            {
                case ItemType.Lasers:
                    groupList = laserGroups;
                    break;
                case ItemType.Lenses:
                    groupList = lensGroups;
                    break;
                // Reached for any value other than 1 or 2, for example (ItemType)0.
                default:
                    throw new Exception(
                        string.Format(
                            "Unknown GroupList ItemType request: {0}",
                            itemType));
            }

            return groupList;
        }

        public BindingList<ViewModelProcessHead> ProcessHeads
        {
            get
            {
                return processHeads;
            }

            set
            {
                // Compares references only. Assigning the same list raises nothing, and editing
                // items inside the list never raises this notification; the other list properties
                // follow the same rule.
                if (processHeads != value)
                {
                    processHeads = value;

                    OnPropertyChanged("ProcessHeads");
                }
            }
        }

        public List<Group> LaserGroups
        {
            get
            {
                return laserGroups;
            }

            set
            {
                if (laserGroups != value)
                {
                    laserGroups = value;

                    OnPropertyChanged("LaserGroups");
                }
            }
        }

        public List<Group> LensGroups
        {
            get
            {
                return lensGroups;
            }

            set
            {
                if (lensGroups != value)
                {
                    lensGroups = value;

                    OnPropertyChanged("LensGroups");
                }
            }
        }

        public List<ViewModelLaser> Lasers
        {
            get
            {
                return lasers;
            }

            set
            {
               if (lasers != value)
               {
                    lasers = value;

                    OnPropertyChanged("Lasers");
                }
            }
        }

        public List<ViewModelLens> Lenses
        {
            get
            {
                return lenses;
            }

            set
            {
                if (lenses != value)
                {
                    lenses = value;

                    OnPropertyChanged("Lenses");
                }
            }
        }

        /// <summary>
        /// Builds the fixed default catalogue in memory, then writes it as XML to filePath. Errors
        /// opening the file or serializing propagate to the caller.
        /// </summary>
        public static void CreateInitialConfiguration(string filePath)
        {
            // Each list holds group names, not item names. A head gets one lens list and one laser
            // list, and midPowerLenses shows that a head can reference two lens groups.
            var glpnLasers = new List<string> { "GLPN" };
            var ylpLasers = new List<string> { "YLP" };
            var ulpnLasers = new List<string> { "ULPN" };
            var ylppLasers = new List<string> { "YLPP" };
            var midPowerExclusionaryLaserList = new List<string> { MidPowerExclusionaryLaserListName };
            var d20_33ExclusionaryLaserList = new List<string> { D20_33ExclusionaryLaserListName };
            var uvLenses = new List<string> { "UV" };
            var opticalGlassLenses = new List<string> { "Optical Glass" };
            var greenIntegrated = new List<string> { GreenIntegratedLensesList };
            var midPowerLenses = new List<string> { "Optical Glass", "Fused Silica" };
            var f260Lenses = new List<string> { "F260" };
            var d33ScannerLenses = new List<string> { "D33 High-Power Scanner Lenses" };

            // Argument order is display name, a second identifier string passed through unchanged,
            // lens group names, then laser group names. The two high-power heads share one laser
            // group list.
            ViewModelConfiguration configuration = new ViewModelConfiguration(new BindingList<ViewModelProcessHead>
            {
                new ViewModelProcessHead ("9mm UV Integrated Marker",   "9mm6220",   uvLenses,         ulpnLasers),
                new ViewModelProcessHead ("12mm UV Integrated Marker",  "12mm6220",  uvLenses,         ulpnLasers),
                new ViewModelProcessHead ("IR Integrated Marker",       "12mm6220",  opticalGlassLenses,       ylpLasers),
                new ViewModelProcessHead ("Green Integrated Marker",    "12mm6220",  greenIntegrated,  glpnLasers),
                new ViewModelProcessHead ("Pico Integrated Marker",     "12mm6220",  opticalGlassLenses, ylppLasers),
                new ViewModelProcessHead ("Mid-Power Scanner",          "12mm6220",  midPowerLenses,   midPowerExclusionaryLaserList),
                new ViewModelProcessHead ("D20 2D High-Power Scanner",  "20mmMPM20", f260Lenses,       d20_33ExclusionaryLaserList),
                new ViewModelProcessHead ("D33 2D High-Power Scanner",  "33mmMPM20", d33ScannerLenses, d20_33ExclusionaryLaserList)
            });

            // Named constants keep the bool argument readable in the Group calls below.
            const bool exclusionary = true;
            const bool nonExclusionary = false;

            // Each Name here must equal an entry in some head's lens list. For example, "Optical
            // Glass" is referenced by two integrated heads directly and by the mid-power scanner
            // through midPowerLenses.
            List<Group> lensGroups = new List<Group>();

            lensGroups.Add(
                new Group(
                    "UV",
                    nonExclusionary,
                    "110mm_355",
                    "170mm_355",
                    "250mm_355"
                )
            );

            lensGroups.Add(
                new Group(
                    "Optical Glass",
                    nonExclusionary,
                    "100mm_1064",
                    "163mm_1064",
                    "254mm_1064",
                    "330mm_1064",
                    "420mm_1064"
                )
            );

            lensGroups.Add(
                new Group(
                    "Fused Silica",
                    nonExclusionary,
                    "MP_163mm_1064",
                    "MP_254mm_1064",
                    "MP_330mm_1064"
                )
            );

            // Uses the shared constant so this name equals the entry in the greenIntegrated list.
            lensGroups.Add(
                new Group(
                    GreenIntegratedLensesList,
                    nonExclusionary,
                    "165mm_515"
                )
            );

            lensGroups.Add(
                new Group(
                    "F260",
                    nonExclusionary,
                    "HP_260mm_1064_20mm"
                )
            );

            // The last two item names equal the identifiers of the two wide-field lenses added
            // further down.
            lensGroups.Add(
                new Group(
                    "D33 High-Power Scanner Lenses",
                    nonExclusionary,
                    "HP_254mm_1064",
                    "HP_415mm_1064",
                    "HP_510mm_1064",
                    "TBD_1",
                    "TBD_2"
                )
            );

            // This is a new list reference, so the setter raises its change notification.
            configuration.LensGroups = lensGroups;

            // ======================================================

            List<Group> laserGroups = new List<Group>();

            laserGroups.Add(
                new Group(
                    "ULPN",
                    nonExclusionary,
                    "ULPN-355-10-1-3-M",
                    "ULPN-355-20-1-6-M"
                )
            );

            laserGroups.Add(
                new Group(
                    "YLP",
                    nonExclusionary,
                    "YLP-V2-100-20-20-LM",
                    "YLP-V2-100-30-30-LM",
                    "YLP-V2-100-50-50-LM",
                    "YLP-V2-100-100-100"
                )
            );

            laserGroups.Add(
                new Group(
                    "GLPN",
                    nonExclusionary,
                    GLPN_PulseMode1,
                    GLPN_PulseMode2,
                    GLPN_PulseMode3
                )
            );

            laserGroups.Add(
                new Group(
                    "YLPP",
                    nonExclusionary,
                    "YLPP-25-3-50-R"
                )
            );

            // Collects lasers already listed in three other groups; an item name may appear in any
            // number of groups.
            laserGroups.Add(
                new Group(
                    MidPowerExclusionaryLaserListName,
                    exclusionary,
                    "ULPN-355-10-1-3-M",
                    "ULPN-355-20-1-6-M",
                    "YLPP-25-3-50-R",
                    GLPN_PulseMode1,
                    GLPN_PulseMode2,
                    GLPN_PulseMode3
                )
            );

            // Holds the same lasers as the mid-power group plus the four lasers of the second
            // group above. Both high-power heads reference this group.
            laserGroups.Add(
                new Group(
                    D20_33ExclusionaryLaserListName,
                    exclusionary,
                    "ULPN-355-10-1-3-M",
                    "ULPN-355-20-1-6-M",
                    "YLPP-25-3-50-R",
                    GLPN_PulseMode1,
                    GLPN_PulseMode2,
                    GLPN_PulseMode3,
                    "YLP-V2-100-20-20-LM",
                    "YLP-V2-100-30-30-LM",
                    "YLP-V2-100-50-50-LM",
                    "YLP-V2-100-100-100"
                )
            );

            configuration.LaserGroups = laserGroups;

            // ======================================================


            var lenses = new List<ViewModelLens>();

            lenses.Add(new ViewModelLens("Green F165", "165mm_515", "110mm x 110mm"));

            lenses.Add(new ViewModelLens("UV F110", "110mm_355", "60mm x 60mm"));
            lenses.Add(new ViewModelLens("UV F170", "170mm_355", "110mm x 110mm"));
            lenses.Add(new ViewModelLens("UV F250", "250mm_355", "155mm x 155mm"));

            lenses.Add(new ViewModelLens("Optical Glass F100", "100mm_1064", "60mm x 60mm"));
            lenses.Add(new ViewModelLens("Optical Glass F163", "163mm_1064", "110mm x 110mm"));
            lenses.Add(new ViewModelLens("Optical Glass F254", "254mm_1064", "170mm x 170mm"));
            lenses.Add(new ViewModelLens("Optical Glass F330", "330mm_1064", "204mm x 204mm"));
            lenses.Add(new ViewModelLens("Optical Glass F420", "420mm_1064", "300mm x 300m"));


            lenses.Add(new ViewModelLens("Fused Silica F163", "MP_163mm_1064", "80mm x 80mm"));
            lenses.Add(new ViewModelLens("Fused Silica F254", "MP_254mm_1064", "160mm x 160mm"));
            lenses.Add(new ViewModelLens("Fused Silica F330", "MP_330mm_1064", "204mm x 204mm"));

            // Only a name is given, and this entry is not listed in any lens group.
            lenses.Add(new ViewModelLens(UnavailableLens));

            lenses.Add(new ViewModelLens("F260", "HP_260mm_1064_20mm", "112mm x 112mm"));

            lenses.Add(new ViewModelLens("F254", "HP_254mm_1064", "110mm x 110mm"));
            lenses.Add(new ViewModelLens("F413", "HP_415mm_1064", "200mm x 200mm"));
            lenses.Add(new ViewModelLens("F510", "HP_510mm_1064", "250mm x 250mm"));
            lenses.Add(new ViewModelLens("F500 Wide Field - Square", "TBD_1", "250mm x 250mm"));
            lenses.Add(new ViewModelLens("F500 Wide Field - Rectangular", "TBD_2", "150mm x 320mm"));

            configuration.Lenses = lenses;

            // Writes the public read/write properties, including ProcessHeads, both group lists
            // and Lenses. Lasers is never assigned here, so it is written as the empty list from
            // Allocate.
            XmlSerializer serializer = new XmlSerializer(typeof(ViewModelConfiguration));
            // FileMode.Create makes a new file or truncates an existing one, so any previous
            // content at filePath is replaced.
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
            {
                serializer.Serialize(stream, configuration);

                stream.Close();
            }
        }
    }
}
