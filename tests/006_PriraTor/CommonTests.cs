using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using PriraTor;
using PriraTor.AlignmentObjects.Factories;
using PriraTor.EVRARIACommon.Events;
using PriraTor.EVRARIACommon.Factories;
using PriraTor.EVRARIACommon.Helpers;
using PriraTor.EVRARIACommon.Localization;
using PriraTor.EVRARIACommon.Logs;
using Xunit;

namespace Tests.PriraTorTests
{
    public class CommonTests
    {
        [Fact]
        public void LoggerWritesHeaderAndEntriesToTheDayFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), "priratorlog" + Guid.NewGuid().ToString("N"));
            Logger.Initialize("PriraTorTest", SourceLevels.All, dir);
            Logger.TraceInformation(this, "Run", "job started");
            Logger.TraceError(null, "Run", Logger.EventID.ActionFailed, "no head");
            Logger.Close();

            var text = File.ReadAllText(Directory.GetFiles(dir).Single());
            Assert.StartsWith(Logger.GetHeader(), text);
            Assert.Contains("CommonTests::Run()", text);
            Assert.Contains("job started", text);
            Assert.Contains("ERROR", text);
        }

        [Fact]
        public void LogHeaderNamesEveryColumnAndTimesConvertToTheirDate()
        {
            Assert.EndsWith(", Message", Logger.GetHeader());
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc), TimeKeeper.MicrosecondsToDateTime(1704164645L * 1000000));
        }

        [Fact]
        public void FactoriesKnowTheirItemsAndTakeANullArgument()
        {
            Assert.True(ComponentFactory.GetInstance().CanConstruct("SensorFile"));
            Assert.Equal("", Factory.Construct(typeof(System.Text.StringBuilder), (object)null).ToString());
        }

        [Fact]
        public void SwitchingCultureUpdatesResourcesAndTellsListeners()
        {
            CultureInfo told = null;
            GenericDelegate<CultureInfo> h = c => told = c;
            AppCulture.UICultureChanged += h;
            AppCulture.UICulture = new CultureInfo("fr-FR");
            AppCulture.UICultureChanged -= h;

            var resources = typeof(AppCulture).Assembly.GetType("PriraTor.Properties.Resources");
            Assert.Equal("fr-FR", told.Name);
            Assert.Equal("fr-FR", ResourceLib.CurrentCulture.Name);
            Assert.Equal("fr-FR", ((CultureInfo)resources.GetProperty("Culture", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Name);
            Assert.Equal("AcquisitionCaptures", ResourceLib.GetStringResource(resources, "AcquisitionCaptures"));
            AppCulture.UICulture = new CultureInfo("en-US");
        }

        [Fact]
        public void DataMatrixSizesListSquaresThenRectangles()
        {
            var formats = BarcodePropertiesGS1DataMatrixFormats.Instance.BarcodeFormats;
            Assert.True(BarcodePropertiesGS1DataMatrixFormats.Instance.FormatSelectionAvailable);
            Assert.Equal(10, formats[0].Width);
            Assert.Equal(144, formats.Last(f => f.IsSquare).Width);
            Assert.Equal(formats.Count(f => f.IsSquare), formats.FindIndex(f => !f.IsSquare));
        }
    }
}
