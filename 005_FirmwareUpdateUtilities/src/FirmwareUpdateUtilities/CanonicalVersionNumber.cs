/*
 * Parses a version string into lists of version numbers, revision numbers and plus-annotated
 * strings. In RPM mode it also extracts a filename, an architecture and a special field taken from
 * the revision segment. The constructor does all of the parsing and throws when fewer numbers than
 * the minimum depth were found. GenerateDisplayString rebuilds text from the parsed lists and
 * serves ToString, the grid display, the Truncated round trip and the cached reconstruction used
 * by Dump. Ordering compares version numbers, then plus strings, then revision numbers through
 * CompareList, which ignores trailing zero or empty entries; equality and the operators are built
 * on that ordering.
 */
using FirmwareUpdateUtilities.Exceptions;
using FirmwareUpdateUtilities.Extensions;
using FirmwareUpdateUtilities.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace FirmwareUpdateUtilities
{
    /// <summary>
    /// Derives from ViewModelBase so the private property setters can raise change notifications;
    /// the constructor writes the fields directly, so parsing raises none.
    /// </summary>
    public class CanonicalVersionNumber : ViewModelBase, IComparable<CanonicalVersionNumber>, IEquatable<CanonicalVersionNumber>
    {
        /// <summary>
        /// Number of dotted levels that ToString, the grid display and Truncated pad to, so [4, 0]
        /// displays as 4.0.0.0.
        /// </summary>
        private const int MinimumDisplayVersionLength = 4;

        /// <summary>
        /// RemovePlusStrings moves the text after this character, up to the next separator, into
        /// plusStrings, and GenerateDisplayString writes each entry back prefixed with it.
        /// </summary>
        public const char AnnotationCharacter = '+';
        /// <summary>
        /// A token made of this letter followed by text IsNumeric accepts is read as a revision
        /// number; in RPM mode a dash followed by it marks the segment after the version.
        /// </summary>
        private const char RNumberSpecifier = 'r';

        /// <summary>
        /// Numeric levels before any revision part; their count decides IsValid, and they drive
        /// comparison and the hash.
        /// </summary>
        private List<int> versionNumbers;
        /// <summary>
        /// Numbers from r-prefixed tokens, plus any plain numbers the second pass reads after a
        /// dotted version number or a revision token.
        /// </summary>
        private List<int> revisionNumbers;
        /// <summary>
        /// Annotation texts found after + signs, kept in input order and compared after the version
        /// numbers.
        /// </summary>
        private List<string> plusStrings;
        /// <summary>
        /// Least count of versionNumbers that IsValid accepts; the constructor throws below it.
        /// </summary>
        private int minimumDepth;

        /// <summary>
        /// The string exactly as passed in; it is kept even when the RPM branch strips a trailing
        /// .rpm from its local copy.
        /// </summary>
        private string versionOriginal;
        /// <summary>
        /// Text after the last dot of the r-prefixed dash segment, kept only when IsNumeric rejects
        /// it; set only in RPM mode, otherwise null.
        /// </summary>
        private string evrariaSpecialField;
        /// <summary>
        /// Text after the last dot in RPM mode; null when not in RPM mode or when no dot exists.
        /// </summary>
        private string architecture;
        /// <summary>
        /// Text up to and including the dash before the version in RPM mode; null when no such dash
        /// is found.
        /// </summary>
        private string filename;

        /// <summary>
        /// Cache for ConstructedOriginal, filled on the first read.
        /// </summary>
        private string constructedOriginal;

        // used by the hash calculator, designed to have a close to uniform distribution curve in
        // relation to the windows size.  
        private const int MajorModulo = 100;
        private const int MinorModulo = 100;
        private const int RevisionModulo = 100;
        /// <summary>
        /// Used both as the multiplier of the third level and as the modulus of the fourth slot,
        /// which on the first window holds the dash number.
        /// </summary>
        private const int BuildModulo = 250;
        /// <summary>
        /// Number of slots hashed per window; GenerateHash walks versionNumbers in steps of this
        /// size.
        /// </summary>
        private const int HashWindowSize = 4;

        // The Truncated function below does a round trip through the VersionNumberNext constructor.
        // it will throw an exception if the version number is not valid.
        // That is, if there are fewer values in the version number than
        // the minimum depthe. Generally this is less than two, e.g., for 4.0.s123456
        // 4.0 has a version number depth 2.  
        public CanonicalVersionNumber(bool treatAsRPMString, string versionOriginal, int minimumDepth = 2)
        {
            const int NoLastIndex = -1;
            // Length minus this value is where the dot sits before a three-character suffix such
            // as rpm.
            const int DottedVersionNumberIndex = 4;  // .Net Framework ndd.dd.dd
            // Compared with LastIndexOf, which returns -1 when no dot exists.
            const int NoRevisionNumber = -1;

            this.versionOriginal = versionOriginal;
            this.minimumDepth = minimumDepth;

            // Becomes true after the first numeric or revision token in the second pass; a
            // non-numeric token after that ends the scan, while one before it is skipped.
            bool seen = false;
            int nSeenNumber = 0;
            int nRevisionNumber = 0;  // RDsn.nn  

            // Text still to parse; it starts as the whole input and is replaced only when RPM mode
            // finds a filename dash.
            string remainder = versionOriginal;

           if (treatAsRPMString)
            {
                int lastPeriod = versionOriginal.LastIndexOf('.');
                int indexOfArchitectureLastDot = versionOriginal.Length - DottedVersionNumberIndex;
                

                // When the last dot is four characters from the end, the last three characters are
                // checked for rpm and removed from the local copy, e.g. name.x86_64.rpm becomes
                // name.x86_64, before the architecture is split off.
                if (lastPeriod == indexOfArchitectureLastDot )
                {
                    // Looks like arch on the end. check for rpm.
                    string s = versionOriginal.Substring(indexOfArchitectureLastDot + 1);
                    if (string.Compare(s, "RPM", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        // We feel pretty good. Remove this field.
                        versionOriginal = VersionOriginal.Substring(0, indexOfArchitectureLastDot);
                    }
                }

                // Find the string after the last dot, if any, as arch.
                lastPeriod = versionOriginal.LastIndexOf('.');

                // Stays empty when there is no dot, so no dash is found and remainder keeps the
                // whole input.
                string noArch = string.Empty;
                if (lastPeriod > NoLastIndex)
                {
                    architecture = (lastPeriod > NoLastIndex) && (lastPeriod + 1 < versionOriginal.Length) ?  versionOriginal.Substring(lastPeriod + 1) : string.Empty;
                    noArch = lastPeriod > 0 ? versionOriginal.Substring(0, lastPeriod) : string.Empty;
                }

                // split into filename, rnumber and evraria special field
                int lastDash = noArch.LastIndexOf('-');
                if (lastDash > NoLastIndex)
                {
                    // Example: for pkg-5.90.262-r252.x86_64.rpm, noArch is pkg-5.90.262-r252; the
                    // last dash precedes r, the dash before it gives filename pkg- and remainder
                    // 5.90.262-r252, so the revision token remains for the second pass.
                    if (lastDash + 1 < noArch.Length && noArch[lastDash + 1] == RNumberSpecifier)
                    {
                        string filenameMaybe = noArch.Substring(0, lastDash);
                        int indexPostFilename = filenameMaybe.LastIndexOf('-');
                        if (indexPostFilename > NoLastIndex)
                        {
                            // Moves past the dash so filename keeps it and remainder starts at the
                            // version.
                            indexPostFilename++;

                            filename = filenameMaybe.Substring(0, indexPostFilename);
                            remainder = indexPostFilename < noArch.Length ? noArch.Substring(indexPostFilename) : string.Empty;
                        }
                        // EVRARIA Special field detection.
 
                        string evraria = noArch.Substring(lastDash+1);
                        int dashNumber = evraria.LastIndexOf('.');
                        if (dashNumber > NoRevisionNumber)
                        {
                            if (dashNumber + 1 < evraria.Length)
                            {
                                evrariaSpecialField = evraria.Substring(dashNumber+1);
                                int x = 0;
                                if (evrariaSpecialField.IsNumeric(out x))
                                {
                                    evrariaSpecialField = string.Empty;  // maybe I am getting the dotted number. reset.
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without an r segment, filename runs through the last dash and everything
                        // after it is version text, e.g. pkg-5.90.262 gives pkg- and 5.90.262.
                        lastDash += 1;
                        filename = noArch.Substring(0, lastDash);
                        remainder = lastDash < noArch.Length ? noArch.Substring(lastDash) : string.Empty; ;
                    }
                }
            }

            // The lists are created even for empty input, so the getters never return null; an
            // empty remainder leaves versionNumbers empty and fails IsValid for any positive
            // depth.
            versionNumbers = new List<int>();
            revisionNumbers = new List<int>();
            this.plusStrings = new List<string>();

            if (!string.IsNullOrEmpty(remainder))
            {
                // Strips every + annotation first, e.g. 5.90+abc.1 becomes 5.90.1 with abc in
                // plusStrings, before the token passes split the text.
                remainder = RemovePlusStrings(remainder, new char[] { '.', '-', '_', ' ', AnnotationCharacter }, plusStrings);

                bool dviFound = false;
                // Check for Dotted Version Number with quad segments first.
                char[] quadSeparators = new char[] { '_', '-', ' ' };
                // First pass: only the first token that IsDottedVersionNumber accepts is used; its
                // dot-separated parts fill versionNumbers and the token is cut out of remainder.
                foreach (string firstPass in remainder.Split(quadSeparators, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (firstPass.IsDottedVersionNumber())
                    {
                        dviFound = true;
                        
                        //
                        // Remove this from the leftover string. until I use it.
                        //
                        int startingIndexOfOriginalRemainder = -1;
                        int indexOfDiscoveredDotSeparatedNumber = remainder.IndexOf(firstPass, StringComparison.Ordinal);
                        if (indexOfDiscoveredDotSeparatedNumber >= 0)
                        {
                            // There is a number after Remainder.
                            startingIndexOfOriginalRemainder = indexOfDiscoveredDotSeparatedNumber + firstPass.Length;
                            if (startingIndexOfOriginalRemainder > remainder.Length - 1)
                            {
                                startingIndexOfOriginalRemainder = remainder.Length - 1;
                            }
                        }

                        // Cuts the token and the one separator after it so the second pass does
                        // not read its numbers again, e.g. 5.90.262-r252 leaves r252; when the
                        // token ends the string, the clamp above makes p2 empty.
                        if (startingIndexOfOriginalRemainder > 0)
                        {
                            string p1 = remainder.Substring(0, indexOfDiscoveredDotSeparatedNumber);
                            string p2 = remainder.Substring(startingIndexOfOriginalRemainder + 1);
                            remainder = p1 + p2;
                        }
                        //
                        // done.
                        //

                        // string firstPass has the quad number
                        char[] dottedSeparators = new char[]{'.'};
                        foreach (string charMatch in firstPass.Split(dottedSeparators, StringSplitOptions.RemoveEmptyEntries))
                        {
                            // Parts that IsNumeric rejects fall back to IsPartialNumeric, and
                            // parts both reject are dropped, so the token can yield fewer levels
                            // than it has parts.
                            if (charMatch.IsNumeric(out int r1))
                            {
                                versionNumbers.Add(r1);
                            }
                            else if (charMatch.IsPartialNumeric(out int partialResult))
                            {
                                versionNumbers.Add(partialResult);
                            }
                        }

                        break;    // Break out of firstPass.IsDottedVersionNumber(). e.g., 4.0.0.4, yield [4, 0, 0, 4] and exit.
                    }
                }


                // Continue Processing. e.g., 5.88, yield [5, 88,]
                char[] separators = new char[] { '_', '-', '.', ' '};

                // Second pass over what is left: plain numbers go to versionNumbers until a dotted
                // version number or a revision token has been seen, and to revisionNumbers after
                // that.
                foreach (string s in remainder.Split(separators, StringSplitOptions.RemoveEmptyEntries))
                {
                    bool isRevisionNumber;

                    // When no dotted number was found, a token containing + is split on it: a
                    // leading numeric piece becomes a version level, and every later piece goes to
                    // plusStrings.
                    if (!dviFound && s.Contains(AnnotationCharacter.ToString()))
                    {
                        string[] plusS = s.Split(new char[] { AnnotationCharacter }, StringSplitOptions.None);
                        bool first = true;
                        foreach (string ss  in plusS)
                        {
                            if (first && !string.IsNullOrEmpty(ss))
                            {
                                int val = 0;
                                if (ss.IsNumeric(out val))
                                {
                                    versionNumbers.Add(val);
                                }
                            }
                            else
                            {
                                // An empty leading piece also lands here, as do empty pieces
                                // produced by consecutive or trailing + signs.
                                plusStrings.Add(ss);
                            }
                            first = false;
                        }
                    }
                    else
                    {
                        // nSeenNumber is overwritten on every token and is only used when
                        // isNumeric is true.
                        bool isNumeric = s.IsNumeric(out nSeenNumber);
                        if (s.Length > 0)
                        {
                            // An r token counts as a revision only when the rest passes IsNumeric;
                            // otherwise it is ordinary text.
                            isRevisionNumber = s[0] == RNumberSpecifier ? (s.Substring(1).IsNumeric(out nRevisionNumber)) : false;
                            if ( isNumeric || isRevisionNumber)
                            {
                                seen = true;

                                if (isRevisionNumber)
                                {
                                    // From here on, plain numbers go to revisionNumbers, so r252.1
                                    // yields revisions [252, 1] when IsNumeric accepts both parts.
                                    dviFound = true;
                                    revisionNumbers.Add(nRevisionNumber);
                                }
                                else
                                {
                                    (dviFound ? revisionNumbers : versionNumbers).Add(nSeenNumber);
                                }
                            }
                            else if (seen)
                            {
                                // Something after dd.dd.dd
                                break;
                            }
                        }
                    }
                }
            }

            // We want the minimumDepth. If we don't have as many values as are specified in the depth, 
            // throw an exception.  
            if (!IsValid)
            {
                // Reports the local copy of the input, which no longer ends in .rpm if the RPM
                // branch removed it.
                throw new ExceptionInvalidVersionNumber(versionOriginal);
            }
        }

        //
        // This version for adaptability to all kinds of inputs and roundtritp functions.
        //
        // Needed because we want the version numbers (three or four), and we don't care about the rest of the version number.
        // So cut the string at the first + character and remove everything between it and the first plus-free segment.
        //
        private string RemovePlusStrings(string source, char[] separators, List<string> plusStrings)
        {
            // Default retrn value, no + in source.
            string result = source;

            // Each round appends the text before the next +, moves the text after that + up to the
            // next separator into plusStrings, and continues from that separator; e.g. 1.2+a+b-3
            // yields 1.2-3 with a and b stored.
            int indexOfPlus = source.IndexOf(FirmwareUpdateUtilities.CanonicalVersionNumber.AnnotationCharacter);
            if (indexOfPlus < 0)
            {
                // For performance.
                return source;
            }

            result = string.Empty;
            while (indexOfPlus >= 0)
            {
                if (indexOfPlus > 0)
                {
                    result += source.Substring(0, indexOfPlus);
                }

                source = source.Substring(indexOfPlus+1);
                int end = source.IndexOfAny(separators);
                int count = end < 0 ? source.Length : end;
                string toAdd = source.Substring(0, count);

                // A + followed directly by a separator, or ending the string, adds nothing to the
                // list.
                if (!string.IsNullOrEmpty(toAdd))
                {
                    plusStrings.Add(toAdd);
                }

                source = end >= 0 ? source.Substring(end) : string.Empty;
                indexOfPlus = source.IndexOf(FirmwareUpdateUtilities.CanonicalVersionNumber.AnnotationCharacter);
                // The rest is appended only once no + remains; while one does, the next round
                // appends the part before it.
                if (indexOfPlus < 0)
                {
                    result += source;
                }

            }            
            return result;
        }

        // for debugging.
        public void Dump()
        {
            // Zero disables both padding and the level cap, so the full parsed value is shown.
            const int All = 0;
            const bool IncludeStrings = true;
            const bool IncludeDash = true;

            string test = GenerateDisplayString(All, All, IncludeStrings, IncludeDash);
            // Writes whether ConstructedOriginal reproduces the input, then the input, the
            // reconstruction and the full display form.
            Trace.WriteLine($"{TestEquality}, {versionOriginal}, {ConstructedOriginal}, {test}");
        }


        string GenerateDisplayString(int padToLevel, int maxLevels, bool includePlusStrings, bool includeDashString)
        {
            StringBuilder sb = new StringBuilder();

            bool first = true;
            int count = 0;

            foreach (int i in versionNumbers)
            {
                if (!first)
                {
                    sb.Append('.');
                }
                sb.Append(i);
                first = false;
                count++;

                if (maxLevels > 0)
                {
                    if (count >= maxLevels)
                    {
                        break;
                    }
                }
            }

            if (padToLevel > 0)
            {
                // Padding counts from the levels actually written, so [1, 2, 3] with maxLevels 2
                // and padToLevel 4 gives 1.2.0.0.
                for (int i = count; i < padToLevel; i++)
                {
                    sb.Append('.');
                    sb.Append(0);
                }
            }

            if (includePlusStrings)
            {
                foreach (string s in plusStrings)
                {
                    sb.Append(AnnotationCharacter);
                    sb.Append(s);
                }
            }

            if (includeDashString && revisionNumbers.Count > 0)
            {
                sb.Append('-');
                sb.Append('r');
                // True only before the first number, so dots go between the revision numbers and
                // never before the first one.
                bool found = true;
                foreach (int i in revisionNumbers)
                {
                    if (!found)
                    {
                        sb.Append('.');
                    }
                    sb.Append(i);
                    found = false;
                }
            }
            return sb.ToString();
        }

        public string UserDisplayInGridAsCurrentVersion
        {
            get
            {
                // Shows only the numbers, padded to four levels; any exception during formatting
                // leaves this placeholder.
                string result = "(unknown)";

                try
                {
                    result = GenerateDisplayString(MinimumDisplayVersionLength, 0, false, false);
                }
                catch (Exception)
                {

                }
                return result;
            }
        }

        public override string ToString()
        {
            // Full form: four padded levels, plus strings and the -r revision part.
            return GenerateDisplayString(MinimumDisplayVersionLength, 0, true, true);
        }

        public CanonicalVersionNumber Truncated
        {
            get
            {
                // Builds a new instance from the padded numbers alone, dropping plus strings,
                // revisions, filename, architecture and special field; it is parsed as non-RPM
                // with the default depth of two.
                return new CanonicalVersionNumber(false, GenerateDisplayString(MinimumDisplayVersionLength, 0, false, false));
            }
        }

        private string ConstructedOriginal
        {
            get
            {
                // Reassembles filename, the full unpadded display, an optional .special field and
                // .architecture, and caches the result; the final dot is appended even when
                // architecture is null.
                if (string.IsNullOrEmpty(constructedOriginal))
                {
                    StringBuilder sb = new StringBuilder(filename);
                    sb.Append(GenerateDisplayString(0, 0, true, true));

                    if (!string.IsNullOrEmpty(evrariaSpecialField))
                    {
                        sb.Append('.').Append(evrariaSpecialField);
                    }
                    sb.Append('.').Append(architecture);
                    constructedOriginal = sb.ToString();
                }
                return constructedOriginal;
            }
        }

        private bool TestEquality
        {
            get
            {
                // True when the reconstruction matches the stored input under string.Compare with
                // its default culture-sensitive rules.
                return string.Compare(ConstructedOriginal, versionOriginal) == 0;
            }
        }

        // Tells us if we have enough values for a valid version number, need master_slot for FW Version.
        public bool IsValid
        {
            get
            {
                return versionNumbers.Count >= minimumDepth;
            }
        }

        public List<int> VersionNumbers
        {
            get
            {
                // Returns the list itself, so a caller that modifies it changes the comparison,
                // hashing and IsValid results of this instance.
                return versionNumbers;
            }
            // Raises a change notification only when a different list reference is assigned; the
            // constructor bypasses this by writing the field directly.
            private set
            {
                if (versionNumbers != value)
                {
                    versionNumbers = value;

                    OnPropertyChanged("VersionNumbers");
                }
            }
        }

        public List<int> RevisionNumbers
        {
            get
            {
                return revisionNumbers;
            }
            private set
            {
                if (revisionNumbers != value)
                {
                    revisionNumbers = value;

                    OnPropertyChanged("RevisionNumbers");
                }
            }
        }

        public List<string> PlusStrings
        {
            get 
            { 
                return plusStrings; 
            }
            private set
            {
                if (plusStrings != value)
                {
                    plusStrings = value;

                    OnPropertyChanged("PlusStrings");
                }
            }
        }


        public string Architecture
        {
            get
            {
                return architecture;
            }
            private set
            {
                if (architecture != value)
                {
                    architecture = value;

                    OnPropertyChanged("Architecture");
                }
            }
        }

        public string Filename
        {
            get
            {
                return filename;
            }
            private set
            {
                if (filename != value)
                {
                    filename = value;

                    OnPropertyChanged("Filename");
                }
            }
        }

        public string VersionOriginal
        {
            get
            {
                return versionOriginal;
            }
        }

        /// <summary>
        /// Walks argUs and argThem in step and returns the first nonzero comparer result, where
        /// positive means argUs is greater. Once one side runs out, the other side is greater only
        /// if a later entry has comparerToZero above zero, so trailing zeros or empty strings do
        /// not count. Example: [4, 0] against [4, 0, 0, 0] gives 0, [4, 0, 1] against [4, 0] gives
        /// 1, and [5, 90] against [5, 90, 0, 1] gives -1.
        /// </summary>
        int CompareList<T>(IList<T> argUs, IList<T> argThem, Func<T,T,int > comparer, Func<T,int> comparerToZero)
        {
            int result = 0;
            // The loop variable them holds argUs entries, while the enumerator us walks argThem.
            using (IEnumerator<T> us = argThem.GetEnumerator())
            {
                bool usIsFinished = false;
                foreach (T them in argUs)
                {
                    if (usIsFinished)
                    {
                        // We are ahead if there are any valid numbers left in us. Make sure it is really a 
                        // non-valid or -1. comparerToZero does the check and deals with the possibility
                        // that comparer was () => 0.
                        if (comparerToZero(them) > 0)
                        {
                            result = 1;
                            break;
                        }
                        else
                        {
                            continue;           // while ignoring all the non-material remainder numbers.
                        }
                    }

                    // State: not finished, ... keep on keepin' on.
                    if (us.MoveNext())    // if true, not finished with them either.
                    {
                        result = comparer(them, us.Current);
                        if (result == 0)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // State: Check us for non-material values left over before breaking. If one is found, us is greater.
                    if (comparerToZero(them) > 0)
                    {
                        // There are still remainders left. We are ahead.
                        result = 1;
                        break;
                    }
                    // Reached only when argThem ran out and the current argUs entry counts as
                    // zero; later argUs entries are then checked by the branch at the top of the
                    // loop.
                    usIsFinished = true;
                }


                // PLT-177 showed us that comparing and ignoring the tail end of the overage on IPGs is not appropriate.
                // Only do the tail part.
                if (result == 0)
                {
                    // We are equal here, but there might be more numbers in our version. 
                    while (us.MoveNext())
                    {
                        // Runs only when every shared position was equal, so any material leftover
                        // entry in argThem makes argUs the smaller.
                        if (comparerToZero(us.Current) > 0)
                        {
                            result = -1;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        public int CompareTo(CanonicalVersionNumber other)
        {
            Func<int, int, int> compareInts = (a, n) =>
            {
                if (a == n)
                {
                    return 0;
                }
                else 
                {
                    // Reached only when a and n differ, so >= acts as >.
                    if (a >= n)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            };

            Func<string, string, int> comparePlusStrings = (a, n) =>
            {
                // string.Compare without options compares with culture-sensitive rules.
                return string.Compare(a, n);
            };

            // Positive only above zero, so negative levels count as zero when they trail.
            Func<int, int> compareIntToZero = (a) =>
            {
                return compareInts(a, 0);
            };

            Func<string, int> compareStringToZero = (a) =>
            {
                // A nonempty plus string counts as material, so an extra annotation makes a
                // version greater.
                return string.IsNullOrEmpty(a) ? 0 : 1;
            };

            int result = -1;
            if (other == null)
            {
                result = 1;
            }
            else
            {
                result = CompareList(versionNumbers, other.VersionNumbers, compareInts, compareIntToZero);
                if (result == 0)
                {
                    // Only examine plus strings if major and minor were equal.
                    result = CompareList(PlusStrings, other.PlusStrings, comparePlusStrings, compareStringToZero);
                }

                if (result == 0)
                {
                    result = CompareList(RevisionNumbers, other.RevisionNumbers, compareInts, compareIntToZero);
                }

            }
            return result;
        }

        public bool Equals(CanonicalVersionNumber other)
        {
            return Equals((object)other);
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            CanonicalVersionNumber other = obj as CanonicalVersionNumber;
            if (other != null)
            {
                result = CompareTo(other) == 0;
            }
            return result;

        }

        /// <summary>
        /// Hashes one window of versionNumbers: window 0 takes levels 0 to 2 with dashNumber in the
        /// fourth slot, and window n takes four levels starting at index 4n-1. Levels past the end
        /// stay 0, and finished is set as soon as a level index reaches the end of the list.
        /// </summary>
        int GenerateHash(List<int> versionNumbers, int dashNumber, int iteration, out bool finished)
        {
            finished = false;

            // This counts iteration from zero, (0,1,2 ...)
            int index = (iteration * HashWindowSize - 1);  

            if (index < 0)
            {
                index = 0;
            }

            int[] workArea = new int[4];
            workArea.Initialize();

            // The first iteration is slightly special and must contain the Dash

            int lim = iteration == 0 ? 3 : 4;
            for (int i = 0; i < lim; i++)
            {
                int j = index + i;
                // Checked before each read, so a short list stops the window early and the
                // remaining slots keep the zeros from allocation.
                finished = versionNumbers.Count <= j;
                if (finished)
                {
                    break;
                }
                workArea[i] = versionNumbers[j];
            }

            if (iteration == 0)
            {
                // It is not in versionNumbers because of all the other special processing, and we found a need to identify .EVRARIA (i.e., "BC") type builds.
                workArea[3] = dashNumber;
            }

            // Values must be
            //  - small.
            //  - unhashed.
            //  - have a natural.
            //  - be evenly distributed within the characteristics of the lifetime of the program. <--> I have zero control over this once release, but I can make it probable.
            // Hash value gets Equality.

            // Now go through and make a modification to the crappy hash generator TIP uses to maintain equality. 
            int machineHash = 2500000 * (1 + workArea[0] % MajorModulo)  
                + 25000 * (1 + workArea[1] % MinorModulo) 
                + BuildModulo * (1 + workArea[2] % MajorModulo) 
                + 1 + (workArea[3] % BuildModulo);

            // Example: [5, 90, 262] with revision 252 gives 2500000*6 + 25000*91 + 250*63 + 1 + 2
            // = 17290753 for window 0; even the largest inputs sum to about 255 million, below
            // int.MaxValue.
            return machineHash;
        }
        /// <summary>
        /// XORs windows together until GenerateHash reports the end, using only the version numbers
        /// and the first revision number, so plus strings and later revisions do not affect it.
        /// Example: [5, 90, 262] with revision 252 XORs window 0, 17290753, with window 1, which
        /// finds no level at index 3 and hashes all zeros to 2525251.
        /// </summary>
        public override int GetHashCode()
        {
            bool finished = false;
            int result = 0;
            int iteration = 0;
            int revisionDash = RevisionNumbers.Count > 0 ? RevisionNumbers[0] : 0;
            
            while (!finished)
            {
                result ^= GenerateHash(versionNumbers, revisionDash, iteration++, out finished);
            }

            return result;
        }

        /// <summary>
        /// Null sorts first and two nulls compare equal; a non-null first operand defers to
        /// CompareTo, which places a null second operand below it.
        /// </summary>
        private static int CompareWithNullLowest(CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            if ((object)oper1 == null)
            {
                return (object)oper2 == null ? 0 : -1;
            }
            return oper1.CompareTo(oper2);
        }

        private static bool NullEqualsCheck(CanonicalVersionNumber oper1, CanonicalVersionNumber oper2, Func<CanonicalVersionNumber, CanonicalVersionNumber, bool> funct)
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

        public static bool operator == (CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            // Two nulls are equal and exactly one null is unequal; otherwise Equals, and therefore
            // CompareTo, decides.
            return NullEqualsCheck(oper1, oper2, (op1, op2) =>
            {
                return op1.Equals(op2);
            });
        }

        public static bool operator != (CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            return !(oper1 == oper2);
        }

        public static bool operator <= (CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            return CompareWithNullLowest(oper1, oper2) <= 0;
        }

        public static bool operator >= (CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            return CompareWithNullLowest(oper1, oper2) >= 0;
        }

        public static bool operator > (CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            // > and < are negations of <= and >=, so null > x is false and null < x is true for
            // any non-null x.
            return !(oper1 <= oper2);
        }

        public static bool operator < (CanonicalVersionNumber oper1, CanonicalVersionNumber oper2)
        {
            return !(oper1 >= oper2);
        }

        //
        // e.g., 5.90.262.8.EVRARIA-r252-x86_64
        public bool IsConstructionEqual(CanonicalVersionNumber vncInstalled)
        {
            // Compares only the RPM-derived fields, with ordinal rules, and never the numbers; the
            // non-short-circuit & evaluates all three. vncInstalled must not be null because its
            // fields are read directly, and two non-RPM instances match because all three fields
            // are null in both.
            bool eq = string.Compare(evrariaSpecialField, vncInstalled.evrariaSpecialField, StringComparison.Ordinal) == 0
                & string.Compare(architecture, vncInstalled.architecture, StringComparison.Ordinal) == 0
                & string.Compare(filename, vncInstalled.filename, StringComparison.Ordinal) == 0;
            return eq;
        }
    }
}
