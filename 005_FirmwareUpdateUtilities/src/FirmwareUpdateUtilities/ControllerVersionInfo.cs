using System;
using System.Collections.Generic;
using System.Diagnostics;
using static ScanPackHelper.ScanPackLib;
using System.ComponentModel;
using FirmwareUpdateUtilities.Interfaces;
using FirmwareUpdateUtilities.ViewModels;

namespace FirmwareUpdateUtilities
{
    [DebuggerDisplay("{VersionCanonical} {IsEngineering ? \"Engineering\" :\"Customer\"} {Version} Infra: {IsLinuxSystemInfrastructure}")]
    public class ControllerVersionInfo : ControllerSoftwareComponentInformation,  IComparable<ControllerVersionInfo>, IEquatable<ControllerVersionInfo>
    {
        static SortedDictionary<string, ControllerSoftwareComponentTypes> ControllerSoftwareComponentTypesDictionary;

        static string CSCTypesSubstringsScannerEmulator = "is really an emulator";
        static string CSCTypesSubstringsLinuxKernel = "kernel";
        public static string CSCTypesSubstringsLinuxSystemInfrastructure = "system infrastructure";
        static string CSCTypesSubstringsFPGAImage = "FPGA for Scan Controller";
        static string CSCTypesSubstringsMarkingApp = "control and respond";
        static string CSCTypesSubstringsPartNumber = "Controller Part Number";   // of no helpful Description, but part number is there.

        static ControllerVersionInfo()
        {
            //
            // TICKET TRAX the controllerVersionNumber contain one of these values. When testing on QA code be sure to change
            // cvmKernel and cvmLinuxSystemInfrastructure
            //
            // Frankly the comparison cases need to be addressed case-insensitively, but it is a late change and it seems to work, 
            // so I am not fussing with it.
            //
            ControllerSoftwareComponentTypesDictionary = new SortedDictionary<string, ControllerSoftwareComponentTypes>()
            {
                { CSCTypesSubstringsLinuxKernel, ControllerSoftwareComponentTypes.LinuxKernel },
                { CSCTypesSubstringsLinuxSystemInfrastructure, ControllerSoftwareComponentTypes.LinuxSystemInfrastructure },    
                { CSCTypesSubstringsFPGAImage, ControllerSoftwareComponentTypes.FPGAImage },                         // Handling two rare cases for SI, one of which conflicted.
                { CSCTypesSubstringsMarkingApp, ControllerSoftwareComponentTypes.MarkingApp },
                { CSCTypesSubstringsPartNumber, ControllerSoftwareComponentTypes.PartNumber },             // We do match on this. OK.
                { CSCTypesSubstringsScannerEmulator, ControllerSoftwareComponentTypes.ScannerEmulator },  // moot, appears that this has been deprecated.
                { ControllerVersionInfoDirectoryNameAdapter.FromDirectoryNameAdapter, ControllerSoftwareComponentTypes.FromDirectoryNameAdapter },
            };
        }

        /// <summary>
        /// True if the VersionInfo type begins with "Controller Part Number:". 
        /// This is the ScanPackHelper embedded type that is patched up by adapter code
        /// to reflect the type of VersionInfo in ControllerSoftwareComponentInformation.
        /// </summary>
        [Browsable(false)]
        public bool IsPartNumberRecord => ComponentType == ControllerSoftwareComponentTypes.PartNumber;

        [Browsable(false)]
        public bool IsLinuxKernel => ComponentType == ControllerSoftwareComponentTypes.LinuxKernel;

        [Browsable(false)]
        public bool IsLinuxSystemInfrastructure => ComponentType == ControllerSoftwareComponentTypes.LinuxSystemInfrastructure;

        [Browsable(false)]
        public bool IsEngineering
        {
            get;
            private set;
        }

        [Browsable(false)]
        public bool IsScannerEmulator => ComponentType == ControllerSoftwareComponentTypes.ScannerEmulator;

        public string Description { get; set; }  // set by parent.

        public string PartNumber { get; set; }
        public string BoardType { get; set; }
        public string Version { get; set; } // this is sent over the web as a string.
        [Browsable(false)]
        public string VersionCanonical { get; private set; }

        [Browsable(false)]
        public bool DefaultConstructed { get; private set; }

        public ControllerVersionInfo(VersionInformation versionInfo) :
            this(versionInfo.board_type, versionInfo.description, versionInfo.part_number, versionInfo.version_number, false)
        { 
        }

        // Needed for UpdateComparison, bind target, I think.
        public ControllerVersionInfo() :
            this(string.Empty, string.Empty, string.Empty, new CanonicalVersionNumber(false,"0.0.0.0"), false)
        { 
            DefaultConstructed = true;
        }

        /// <summary>
        /// Normal constructor. Uses a static private map to translate the supplied VersionInfo Description
        /// into an enum describing what kind of object this is, i.e., FPGA, Marking App, Kernel, (etc.).
        /// </summary>
        public ControllerVersionInfo(string boardType, string description, string partNumber, CanonicalVersionNumber versionNumber, bool isEngineering) :
            base(ControllerSoftwareComponentTypesDictionary, description)
        {
            this.IsEngineering = isEngineering;

            Description = description;
            BoardType = boardType;
            PartNumber = partNumber;
            Version = versionNumber.VersionOriginal;
            VersionNumberCanonical = versionNumber;
            VersionCanonical = versionNumber.ToString();
        }

        public ControllerVersionInfo(string boardType, string description, string partNumber, string versionNumber, bool isEngineering) :
            this(boardType, description, partNumber, new CanonicalVersionNumber(false, versionNumber), isEngineering)
        {
        }
        //
        // Comparison and equality. Primary application: GetNewestFirmware.
        //
        public int CompareTo(ControllerVersionInfo other)
        {
            int result = 1;
            if (other == null)
            {
                result = 1;     // We are ahead.
            }
            else if (Equals(other))
            {
                result = 0;     // Explicitly stated
            }
            else
            {
                // Compare Version Number first, Works for CSC type.
                result = VersionNumberCanonical.CompareTo(other.VersionNumberCanonical);

                if (result == 0)
                {
                    // Then IsEngineering before cariig about IsLinuxSystemInfrastrucure
                    if (IsEngineering == other.IsEngineering)
                    {
                        result = 0;
                    }
                    else if (IsEngineering && !other.IsEngineering)
                    {
                        result = 1; // we're ahead
                    }
                    else
                    {
                        result  = -1;
                    }

                    if (result == 0)
                    {
                        if (IsScannerEmulator == other.IsScannerEmulator)
                        {
                            result = 0;
                        }
                        else if (IsScannerEmulator && !other.IsScannerEmulator)
                        {
                            result = 1; // we're ahead
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                }
            }
            return result;
        }

        public bool Equals(ControllerVersionInfo other)
        {
            return Equals((object)other);
        }

        public override int GetHashCode()
        {
            int iHash = 0;
            iHash += IsEngineering ? 0b_0100 : 0;
            iHash += IsLinuxKernel ? 0b_0010 : 0;
            iHash += IsLinuxSystemInfrastructure ? 0b_0001 : 0;
            iHash += IsScannerEmulator ? 0b_1000 : 0;

            return (VersionNumberCanonical?.GetHashCode() ?? 0) ^ iHash;
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            ControllerVersionInfo me = obj as ControllerVersionInfo;
            if (me != null)
            {
                result = VersionNumberCanonical == me.VersionNumberCanonical
                    && IsLinuxKernel == me.IsLinuxKernel
                    && IsLinuxSystemInfrastructure == me.IsLinuxSystemInfrastructure
                    && IsEngineering == me.IsEngineering
                    && IsScannerEmulator == me.IsScannerEmulator;
            }
            return result;
        }

        private static bool NullEqualsCheck(ControllerVersionInfo oper1, ControllerVersionInfo oper2, Func<ControllerVersionInfo, ControllerVersionInfo, bool> funct)
        {
            bool firstIsNull = (object)oper1 == null;
            bool secondIsNull = (object)oper2 == null;
            if (firstIsNull || secondIsNull)
            {
                // if one is null and the other is not the two objects are not equal.
                // If both are null then they are equal.
                
                return firstIsNull && secondIsNull;
            }

            return funct(oper1, oper2);
        }

        public static bool operator ==(ControllerVersionInfo oper1, ControllerVersionInfo oper2)
        {
            return NullEqualsCheck(oper1, oper2, (op1, op2) =>
            {
                return op1.Equals(op2);
            });
        }

        public static bool operator !=(ControllerVersionInfo oper1, ControllerVersionInfo oper2)
        {
            return !(oper1 == oper2);
        }

        public static bool operator <=(ControllerVersionInfo oper1, ControllerVersionInfo oper2)
        {
            return (object)oper1 == null || oper1.CompareTo(oper2) <= 0;
        }

        public static bool operator >=(ControllerVersionInfo oper1, ControllerVersionInfo oper2)
        {
            return (object)oper1 == null ? (object)oper2 == null : oper1.CompareTo(oper2) >= 0;
        }

        public static bool operator >(ControllerVersionInfo oper1, ControllerVersionInfo oper2)
        {
            return !(oper1 <= oper2);
        }

        public static bool operator <(ControllerVersionInfo oper1, ControllerVersionInfo oper2)
        {
            return !(oper1 >= oper2);
        }
    }
}
