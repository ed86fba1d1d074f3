#pragma warning disable 1591

namespace Zenvedex.nTier.VOps.Shared
{
    using System;

    public static class SystemIndicatorEnums 
    {
        public enum AlertPriorityTypeInd
        {
            Low = 0,
            
            Normal = 1,
            
            High = 2,
            
        }

        public enum AlertStatusTypeInd
        {
            
            Active = 1,
            
            Inactive = 0,
            
        }

        public enum AuditEntity
        {
            
            HeadFixture = 0,
            
            Voyage = 1,
            
            Vessel = 2,
            
            Cargo = 3,
            
            Port = 4,
            
            BunkerLifting = 5,
            
            BunkerSupplier = 6,
            
            Communications = 7,
            
            Construction = 8,
            
            Organization = 9,
            
            SpeedConsumption = 10,
            
            Tonnages = 11,
            
            Charterer = 12,
            
        }

        public enum AuditItem
        {
            
            HeadFixture = 0,
            
            Voyage = 1,
            
        }

        public enum BreakTypeInd
        {
            [System.ComponentModel.Description("Not Assigned")]
            NotAssigned = 0,
            
            [System.ComponentModel.Description("Headfixture Start")]
            HeadFixtureStart = 1,
            
            [System.ComponentModel.Description("Headfixture End")]
            HeadFixtureEnd = 2,
            
            [System.ComponentModel.Description("Manual Check Out")]
            ManualCheckOut = 3,
            
            [System.ComponentModel.Description("Manual Check In")]
            ManualCheckIn = 4,
            
            [System.ComponentModel.Description("Offhire Start")]
            OffhireStart = 5,
            
            [System.ComponentModel.Description("Offhire End")]
            OffhireEnd = 6,
            
            [System.ComponentModel.Description("Pool Point Changed")]
            PoolPointChanged = 7,
            
        }

        public enum ChangeType
        {
            [System.ComponentModel.Description("Insert")]
            I = 0,
            
            [System.ComponentModel.Description("Update")]
            U = 1,
            
            [System.ComponentModel.Description("Delete")]
            D = 2,
            
            [System.ComponentModel.Description("Redundant")]
            R = 3,
            
        }

        public enum ComCollectInd
        {

            [System.ComponentModel.Description("Non Collectable")]
            NonCollectable = 0,

            [System.ComponentModel.Description("Collectable")]
            Collectable = 1,

            [System.ComponentModel.Description("Charterers Commission")]
            CharterersCommission = 2,

        }

        public enum ContractHeaderStatusInd
        {

            Cancelled = 0,

            Open = 1,

        }

        public enum ContractLaycanStatusInd
        {

            Unfixed = 0,

            Open = 1,

        }

        public enum ContractSectionStatusInd
        {

            Cancelled = 0,

            Open = 1,

        }

        public enum ExpLaycanOnInd
        {

            Start = 1,

            Mid = 2,

            End = 3,
        }

        public enum FieldType
        {

            [System.ComponentModel.Description("System.Int32")]
            IntegerType = 0,

            [System.ComponentModel.Description("System.Double")]
            DoubleType = 1,

            [System.ComponentModel.Description("System.String")]
            stringType = 2,

            [System.ComponentModel.Description("System.DateTime")]
            DateTimeType = 3,
        }

        public enum FilingAccessTypeInd
        {
            Unspecified = 999,
            System = 0,
            User = 1,
            FilesNotAllowed = 2,
        }

        public enum FixingStatusInd
        {

            Unfixed = 0,

            Fixed = 1,
        }

        public enum LoginUserAuthenticationTypeInd
        {
            Zenvedex = 0,
            SQL = 1,
            WindowsSQL = 2,
            Windows = 3,
        }

        public enum LoginUserLicenseTypeInd
        {

            View = 0,

            Full = 1,
        }

        public enum NotificationSystemTypeInd
        {

            [System.ComponentModel.Description("Alerts")]
            Alerts = 0,

        }

        public enum OffhireCalculationTypeInd
        {

            [System.ComponentModel.Description("Offhire As Break")]
            OffhireAsBreak = 0,

            [System.ComponentModel.Description("Offhire Period Calculation")]
            OffhirePeriodCalculation = 1,

        }

        public enum OpFixMasterInd
        {

            [System.ComponentModel.Description("Fixed Available Tonnage")]
            FAT = 0,

            [System.ComponentModel.Description("HeadFixture Vessel")]
            HF = 1,

            [System.ComponentModel.Description("Market Vessel")]
            MV = 2,

            [System.ComponentModel.Description("TC IN")]
            TCIN = 3,

            [System.ComponentModel.Description("Cargo Bookings")]
            CB = 4,

            [System.ComponentModel.Description("COA(Contract of Affreightment)")]
            COA = 5,

            [System.ComponentModel.Description("Potential Cargo Bookings")]
            PCB = 6,

            [System.ComponentModel.Description("Market Cargo")]
            MC = 7,

            [System.ComponentModel.Description("TC OUT")]
            TCOUT = 8,

        }

        public enum PeriodTypeInd
        {

            Day = 0,

            Month = 1,

            Year = 2,
        }

        public enum PermissionAttributeInd
        {

            View = 1,

            Insert = 2,

            Modify = 3,

            Delete = 4,

            Execute = 5,
        }

        public enum PoolRunFinalizeStatusInd
        {

            Unfinalized = 0,

            Finalized = 1,
        }

        public enum PoolRunTypeInd
        {

            [System.ComponentModel.Description("Unofficial")]
            Unofficial = 0,

            [System.ComponentModel.Description("Official")]
            Official = 1,
        }

        public enum PoolStatusInd
        {

            [System.ComponentModel.Description("Active")]
            Active = 0,

            [System.ComponentModel.Description("Cancelled")]
            Cancelled = 1,
        }

        public enum ProcessMapVesselColumnInd
        {

            [System.ComponentModel.Description("Dead Weight")]
            DeadWeight = 0,

            [System.ComponentModel.Description("Built Year")]
            BuiltYear = 1,

            [System.ComponentModel.Description("Lloyds Number")]
            LloydsNumber = 2,

            [System.ComponentModel.Description("Position Source")]
            PositionSource = 3,

            [System.ComponentModel.Description("Open Position From")]
            OpenPositionFrom = 4,

            [System.ComponentModel.Description("Open Position To")]
            OpenPositionTo = 5,

            [System.ComponentModel.Description("Open Port")]
            OpenPort = 6,

            [System.ComponentModel.Description("Vessel Name")]
            VesselName = 7,

            [System.ComponentModel.Description("Vessel Type")]
            VesselType = 8,
        }

        public enum ProcessStatusInd
        {

            InProgress = 0,

            Complete = 1,

            Deleted = 2,
        }

        public enum RatePeriodInd
        {

            Daily = 0,

            Monthly = 1,

            Yearly = 2,
        }

        public enum RolePermissionStateInd
        {

            Unassigned = 0,

            Deny = 1,

            Allow = 2,
        }

        public enum RoleTypeInd
        {

            Custom = 0,

            FullAccess = 1,

            ViewAll = 2,
        }

        public enum ZenvedexImportTypeInd
        {

            [System.ComponentModel.Description("MarketVesselPositionImport")]
            MarketVesselPositionImport = 0,

            [System.ComponentModel.Description("BunkerPriceImport")]
            BunkerPriceImport = 1,

            [System.ComponentModel.Description("VesselDataImport")]
            VesselDataImport = 2,

            [System.ComponentModel.Description("WeatherRouteImport")]
            WeatherRouteImport = 3,
        }

        public enum ZenvedexModuleInd
        {

            CargoContracts = 0,
            
            CashFlow = 1,
            
            CompanyDirectory = 2,
            
            Diary = 3,
            
            DisbursementAccounts = 4,
            
            FinanceIntegration = 5,
            
            FixedAvailableTonnage = 6,
            
            FreightBookings = 7,
            
            HeadFixtures = 8,
            
            ProfitShare = 9,
            
            Projects = 10,
            
            Reports = 11,
            
            Swaps = 12,
            
            System = 13,
            
            Vessels = 14,
            
            VoyageEstimator = 15,
            
            VoyageManagement = 16,
            
            WebLinks = 17,
            
            Workbench = 18,
            
            Pooling = 19,
            
            SecurityManager = 20,
            
            Ports = 21,
            
            BunkerProcurement = 22,
            
            Globe = 23,
            
            Utilities = 24,
            
            Filing = 25,
            
            Cargoes = 26,
            
            CommodityRegister = 27,
            
            Quotes = 28,
            
            SchedulingManager = 29,
        }

        public enum ZenvedexProcessStatusInd
        {

            Fail = 0,

            Success = 1,

            Warning = 2,
        }

        public enum ZenvedexProcessTypeInd
        {

            VesselPositionImportProcess = 0,

            BunkerPriceImportProcess = 1,

            VesselImportProcess = 2,
        }

        public enum ZenvedexStatusInd
        {

            Deleted = 0,

            Active = 1,

            System = 2,
        }

        public enum ZenvedexVendorInd
        {

            [System.ComponentModel.Description("CPHSE")]
            CPHSE = 0,

            [System.ComponentModel.Description("LQM")]
            LQM = 1,

            [System.ComponentModel.Description("Lloyds")]
            Lloyds = 2,

            [System.ComponentModel.Description("Platts")]
            Platts = 3,

            [System.ComponentModel.Description("WeatherRoute")]
            WeatherRoute = 4,

            [System.ComponentModel.Description("BRL")]
            BRL = 5,
        }

        public enum SystemIndicatorCode
        {

            [System.ComponentModel.Description("CommCollectInd")]
            CommCollectInd = 0,

            [System.ComponentModel.Description("ContractHeaderStatusInd")]
            ContractHeaderStatusInd = 1,

            [System.ComponentModel.Description("ContractLaycanStatusInd")]
            ContractLaycanStatusInd = 3,

            [System.ComponentModel.Description("ContractSectionStatusInd")]
            ContractSectionStatusInd = 4,

            [System.ComponentModel.Description("DelRedelInd")]
            DelRedelInd = 5,

            [System.ComponentModel.Description("ExpLaycanOnInd")]
            ExpLaycanOnInd = 6,

            [System.ComponentModel.Description("FixingStatusInd")]
            FixingStatusInd = 7,

            [System.ComponentModel.Description("InOutInd")]
            InOutInd = 8,

            [System.ComponentModel.Description("PoolRunTypeInd")]
            PoolRunTypeInd = 9,

            [System.ComponentModel.Description("BreakTypeInd")]
            BreakTypeInd = 10,

            [System.ComponentModel.Description("PeriodTypeInd")]
            PeriodTypeInd = 11,

            [System.ComponentModel.Description("PoolRunFinalizeStatusInd")]
            PoolRunFinalizeStatusInd = 12,

            [System.ComponentModel.Description("ProcessStatusInd")]
            ProcessStatusInd = 13,

            [System.ComponentModel.Description("PoolStatusInd")]
            PoolStatusInd = 14,

            [System.ComponentModel.Description("OffhireCalculationTypeInd")]
            OffhireCalculationTypeInd = 15,

            [System.ComponentModel.Description("LoginUserAuthenticationTypeInd")]
            LoginUserAuthenticationTypeInd = 16,

            [System.ComponentModel.Description("LoginUserStatusInd")]
            LoginUserStatusInd = 17,

            [System.ComponentModel.Description("LoginUserLicenseTypeInd")]
            LoginUserLicenseTypeInd = 18,

            [System.ComponentModel.Description("RolePermissionStateInd")]
            RolePermissionStateInd = 19,

            [System.ComponentModel.Description("PermissionAttributeInd")]
            PermissionAttributeInd = 20,

            [System.ComponentModel.Description("ZenvedexModuleInd")]
            ZenvedexModuleInd = 21,

            [System.ComponentModel.Description("RoleTypeInd")]
            RoleTypeInd = 22,

            [System.ComponentModel.Description("ZenvedexStatusInd")]
            ZenvedexStatusInd = 23,

            [System.ComponentModel.Description("ZenvedexProcessTypeInd")]
            ZenvedexProcessTypeInd = 24,

            [System.ComponentModel.Description("ProcessMapVesselColumnInd")]
            ProcessMapVesselColumnInd = 25,

            [System.ComponentModel.Description("ZenvedexVendorInd")]
            ZenvedexVendorInd = 26,

            [System.ComponentModel.Description("ProcessMapIndexPriceColumnInd")]
            ProcessMapIndexPriceColumnInd = 27,

            [System.ComponentModel.Description("WeatherRouteInd")]
            WeatherRouteInd = 28,

            [System.ComponentModel.Description("WeatherRouteColumnInd")]
            WeatherRouteColumnInd = 29,

            [System.ComponentModel.Description("ProcessMapVesselImpColumnInd")]
            ProcessMapVesselImpColumnInd = 30,

            [System.ComponentModel.Description("NotificationSystemTypeInd")]
            NotificationSystemTypeInd = 31,

            [System.ComponentModel.Description("AlertPriorityTypeInd")]
            AlertPriorityTypeInd = 32,

            [System.ComponentModel.Description("AlertStatusTypeInd")]
            AlertStatusTypeInd = 33,

            [System.ComponentModel.Description("TaskStatusTypeInd")]
            TaskStatusTypeInd = 34,

            [System.ComponentModel.Description("VoyageActivityInd")]
            VoyageActivityInd = 35,

            [System.ComponentModel.Description("OpFixMasterInd")]
            OpFixMasterInd = 36,

        }

        public enum TaskStatusTypeInd
        {

            Flag = 0,

            Completed = 1,

            None = 2,
        }

        public enum UserPreferenceRefreshIntervalValueInd
        {

            [System.ComponentModel.Description("5 Minutes")]
            FiveMinutes = 5,

            [System.ComponentModel.Description("10 Minutes")]
            TenMinutes = 10,

            [System.ComponentModel.Description("20 Minutes")]
            TwentyMinutes = 20,

            [System.ComponentModel.Description("30 Minutes")]
            ThirtyMinutes = 30,

            [System.ComponentModel.Description("40 Minutes")]
            FortyMinutes = 40,

            [System.ComponentModel.Description("50 Minutes")]
            FiftyMinutes = 50,

            [System.ComponentModel.Description("60 Minutes")]
            SixtyMinutes = 60,

            [System.ComponentModel.Description("90 Minutes")]
            NintyMinutes = 90,

            [System.ComponentModel.Description("120 Minutes")]
            OneTwentyMinutes = 120,
        }

        public enum UserPreferenceValueInd
        {

            [System.ComponentModel.Description("False")]
            FalseValue = 0,

            [System.ComponentModel.Description("True")]
            TrueValue = 1,

            [System.ComponentModel.Description("30Days")]
            ThirtyDays = 2,

            [System.ComponentModel.Description("60Days")]
            SixtyDays = 3,

            [System.ComponentModel.Description("90Days")]
            NintyDays = 4,

            [System.ComponentModel.Description("120Days")]
            OneTwentyDays = 5,
        }

        public enum VoyageActivityInd
        {

            Open = 0,

            Ballast = 1,

            Waiting = 2,

            Load = 3,

            Laden = 4,

            Discharge = 5,

            Delivery = 6,

            RedDilivery = 7,

            TC = 8,

            Canal = 9,

            Bunker = 10,

            Other = 11,
        }
    }
}

#pragma warning restore 1591
