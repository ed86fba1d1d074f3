#pragma warning disable 1591

namespace Zenvedex.nTier.VOps.Shared
{
    using System;

    public static class VOpsSharedConstants
    {
        public static class Enums
        {
            public enum Applications
            {
                #pragma warning disable 1591

                [System.ComponentModel.Description("The application name has not been set")]
                NotSet = 0,
                [System.ComponentModel.Description("Debug and Error Logger")]
                Log4Net = 1,
                [System.ComponentModel.Description("Server Configuration Utility")]
                ServerConfigurationUtility = 2,
                [System.ComponentModel.Description("Vessel Operations Server")]
                VOpsServer = 100,
                [System.ComponentModel.Description("Pool Manager")]
                PoolManager = 101,
                [System.ComponentModel.Description("Security Manager")]
                SecurityManager = 102,
                [System.ComponentModel.Description("VE Mobile Application Server")]
                VEMobile = 103,
                [System.ComponentModel.Description("Security Service")]
                Security = 104,
                [System.ComponentModel.Description("VOps Web-Services")]
                VOpsWebServices = 105,
                [System.ComponentModel.Description("VOps Windows Services")]
                VOpsWINServices = 106,
                [System.ComponentModel.Description("VOps Common")]
                VOpsCommon = 107,
                [System.ComponentModel.Description("LQM Bunker Import")]
                LQMBunkerImport = 108,
                [System.ComponentModel.Description("CPHSE Vessel Position Import")]
                CPHSEVesselPositionImport = 109,
                [System.ComponentModel.Description("Weather Route Service")]
                WeatherRoot = 110,
                [System.ComponentModel.Description("Reference Data")]
                ReferenceData = 111,
                [System.ComponentModel.Description("BRL Vessel Import")]
                BRLVesselImport = 112,
                [System.ComponentModel.Description("Vessel Report System")]
                VRSWinServices = 113,
                [System.ComponentModel.Description("Logo Manager")]
                LogoManager = 114,
                [System.ComponentModel.Description("Zenvedex Filing")]
                ZenvedexFiling = 115,
                [System.ComponentModel.Description("TC-Contracts Module")]
                TCContracts = 116,
                [System.ComponentModel.Description("Alert Setup")]
                AlertSetup = 117,
                [System.ComponentModel.Description("Zenvedex Inbox")]
                ZenvedexInbox = 118,
                [System.ComponentModel.Description("Release Manager")]
                ReleaseManager = 119,
                [System.ComponentModel.Description("AlertTaskService")]
                AlertTaskService = 120,
                [System.ComponentModel.Description("AuditAPI")]
                AuditAPI = 121,
                [System.ComponentModel.Description("AlertAuditTransfromation")]
                AlertAuditTransfromation = 122,
                [System.ComponentModel.Description("Scheduling Manager")]
                SchedulingManager = 123,
                [System.ComponentModel.Description("Voyage Manager")]
                VoyageManager = 124,

                #pragma warning restore 1591
            }

            public enum ReferenceDataTypes
            {
                #pragma warning disable 1591

                Organisation = 0,
                Designation = 1,
                Operator = 2,
                Permission = 3,
                Person = 4,
                ProfitCenter = 5,
                SystemIndicator = 6,
                LaytimeShincShex = 7,
                VmivVessel = 8,
                VmivExName = 9,
                VesselPosition = 10,
                SourceType = 11,
                Category = 12,
                QuantityUnit = 13,
                Currency = 14,

                #pragma warning restore 1591
            }

            public enum SearchFieldTypes
            {
                #pragma warning disable 1591

                Text = 0,
                DateTime = 1,
                VesselLookup = 2,
                OrganisationLookup = 3,

                #pragma warning restore 1591
            }
        }
    }
}

#pragma warning restore 1591
