/*
 * Checks three shared helpers: a Period's length in days for month, year and day units, how
 * EnvironmentLoader derives application names and folder paths, and DbConfigurationHelper's rule
 * of exactly one module per description.
 */
using System;
using System.IO;
using Xunit;
using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.VOps.Shared;
using Zenvedex.nTier.VOps.Shared.Configuration;
using Zenvedex.nTier.VOps.Shared.Runtime;

namespace Zenvedex.Tests
{
    /// <summary>005 VOps.Shared.</summary>
    public class VOpsSharedTests
    {
        [Fact]
        public void PeriodDurationsConvertToDays()
        {
            // Six months give 182.5 days, that is 6 × 365 / 12.
            Period period = new Period { PeriodTypeInd = SystemIndicatorEnums.PeriodTypeInd.Month, PeriodNumber = 6 };
            Assert.Equal(182.5, period.Days);
            period.PeriodTypeInd = SystemIndicatorEnums.PeriodTypeInd.Year;
            // A year period is checked against the yearly duration's own day count for one year,
            // times six.
            Assert.Equal(6 * new PeriodDurationYearly().CalculateDays(1), period.Days);
            period.PeriodTypeInd = SystemIndicatorEnums.PeriodTypeInd.Day;
            Assert.Equal(6, period.Days);
        }

        [Fact]
        public void EnvironmentLoaderNamesApplicationsAndFolders()
        {
            // For a four-part name the third part is taken; other names come back whole, without
            // ".dll" and upper-cased.
            Assert.Equal("SALES", EnvironmentLoader.ExtractApplicationName("Zenvedex.nTier.Sales.Client.dll"));
            Assert.Equal("ZENVEDEX.NTIER.CLIENT", EnvironmentLoader.ExtractApplicationName("Zenvedex.nTier.Client.dll"));
            Assert.Equal("LOG4NET", EnvironmentLoader.ExtractApplicationName("log4net.dll"));

            // The client and shared folders are direct children of the root.
            string root = EnvironmentLoader.GetRootDirectoryPath();
            Assert.Equal(Path.Combine(root, "Client"), EnvironmentLoader.GetClientDirectoryPath());
            Assert.Equal(Path.Combine(root, "Shared"), EnvironmentLoader.GetSharedDirectoryPath());
        }

        [Fact]
        public void DbConfigurationHelperNeedsExactlyOneModule()
        {
            // With one module the description is the key unchanged; no module or two modules
            // throw.
            Assert.Equal("MandatoryColor", DbConfigurationHelper.BuildDescription("MandatoryColor", "UIFramework"));
            Assert.Throws<ConfigurationException>(() => DbConfigurationHelper.BuildDescription("MandatoryColor"));
            Assert.Throws<ConfigurationException>(() => DbConfigurationHelper.BuildDescription("MandatoryColor", "A", "B"));
        }
    }
}
