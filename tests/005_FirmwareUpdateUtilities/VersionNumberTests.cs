using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FirmwareUpdateUtilities;
using FirmwareUpdateUtilities.Exceptions;
using FirmwareUpdateUtilities.Interfaces;
using Xunit;

namespace Tests.FirmwareUpdateUtilitiesTests
{
    public class CanonicalVersionNumberTests
    {
        [Fact]
        public void ParsesAndComparesVersionNumbers()
        {
            var older = new CanonicalVersionNumber(false, "4.2.9");
            var newer = new CanonicalVersionNumber(false, "4.10.0");
            Assert.Equal(new[] { 4, 10, 0 }, newer.VersionNumbers);
            Assert.True(newer > older);
            Assert.True(new CanonicalVersionNumber(false, "4.2.9.0") == older);
            Assert.Equal(1, older.CompareTo(null));
        }

        // A missing version ranks lowest, as CompareTo ranks it, and equal versions hash alike.
        [Fact]
        public void NullRanksLowestAndEqualVersionsAreFoundInASet()
        {
            var version = new CanonicalVersionNumber(false, "4.2.9");
            CanonicalVersionNumber none = null;
            Assert.True(version > none);
            Assert.False(version < none);
            Assert.True(none < version);
            Assert.False(none > version);
            Assert.Contains(new CanonicalVersionNumber(false, "4.2.9"), new HashSet<CanonicalVersionNumber> { version });

            var info = new ControllerVersionInfo("B1", "control and respond", "P", "2.0.1", false);
            ControllerVersionInfo noInfo = null;
            Assert.True(info > noInfo);
            Assert.False(info < noInfo);
            Assert.Contains(new ControllerVersionInfo("B1", "control and respond", "P", "2.0.1", false), new HashSet<ControllerVersionInfo> { info });
        }

        [Fact]
        public void ReadsTheVersionOutOfAnRpmFileName()
        {
            var rpm = new CanonicalVersionNumber(true, "marking-app-3.1.7-r12.x86_64.rpm");
            Assert.Equal("x86_64", rpm.Architecture);
            Assert.Equal("marking-app-", rpm.Filename);
            Assert.Equal(new[] { 3, 1, 7 }, rpm.VersionNumbers.Take(3));
        }

        [Fact]
        public void TooShortAVersionRaisesItsOwnException()
        {
            var ex = Assert.Throws<ExceptionInvalidVersionNumber>(() => new CanonicalVersionNumber(false, "abc"));
            Assert.Contains("abc", ex.Message);
        }
    }

    public class ControllerVersionInfoTests
    {
        [Fact]
        public void TypeComesFromTheDescriptionAndComparersOrderByVersion()
        {
            var kernel = new ControllerVersionInfo("B1", "Linux kernel image", "P-1", "5.4.2", false);
            Assert.Equal(ControllerSoftwareComponentTypes.LinuxKernel, kernel.ComponentType);
            Assert.Equal(ControllerSoftwareComponentTypes.Unknown, new ControllerVersionInfo("B1", "something else", "P-1", "1.0", false).ComponentType);

            var list = new List<ControllerVersionInfo>
            {
                new ControllerVersionInfo("B1", "control and respond", "P", "2.0.1", false),
                new ControllerVersionInfo("B1", "control and respond", "P", "2.0.1", true),
                new ControllerVersionInfo("B1", "control and respond", "P", "1.9.0", false),
            };
            list.Sort(new ControllerVersionInfoComparerDescending());
            Assert.True(list[0].IsEngineering);
            Assert.Equal("1.9.0", list[2].Version);
            list.Sort(new ControllerVersionInfoComparer());
            Assert.Equal("1.9.0", list[0].Version);
        }
    }

    public class SortableBindingListCollectionTests
    {
        public class Row
        {
            public string Name { get; set; }
            public int Rank { get; set; }
        }

        [Fact]
        public void SortsByAPropertyOrByItsTranslation()
        {
            var list = new SortableBindingListCollection<Row>
            {
                new Row { Name = "b", Rank = 1 },
                new Row { Name = "a", Rank = 3 },
                new Row { Name = "c", Rank = 2 },
            };
            list.Sort("Name", ListSortDirection.Descending);
            Assert.Equal("cba", string.Concat(list.Select(r => r.Name)));

            list.AddTranslatableEntry("Name", TypeDescriptor.GetProperties(typeof(Row)).Find("Rank", false));
            list.Sort("Name", ListSortDirection.Ascending);
            Assert.Equal("bca", string.Concat(list.Select(r => r.Name)));
        }
    }
}
