/*
 * Maps configuration modules and per-client and per-user settings to fixed numeric keys, and adds
 * a readable label to most of them through DescriptionAttribute. Code that fetches or shows a
 * setting can pass the enum value as the numeric key, or read the label by reflection on the
 * member. Several members are aliases that share a number with a labelled member. So two names can
 * point to one stored setting, and only the labelled name carries a description.
 */
using System.ComponentModel;

namespace Zenvedex.nTier.VOps.Shared
{
    public static class ConfigSettingEnums
    {
        /// <summary>
        /// The single-character text "Y", used as a setting's yes value so that callers compare
        /// against one shared literal.
        /// </summary>
        public const string SettingYesValue = "Y";

        /// <summary>
        /// Module keys. The numbers are set explicitly, so moving a member, as System = 7 sits
        /// before BS = 5, never changes a value.
        /// </summary>
        public enum ConfigModule
        {
            [Description("VA")]
            VA = 0,

            [Description("Ops")]
            Ops = 1,

            /// <summary>
            /// Alias of Ops (both 1) with no Description. For a shared number, Enum.ToString or
            /// GetName may return either name, so a Description lookup made through the returned
            /// name can find none.
            /// </summary>
            VesselOperation = 1,

            [Description("DELTA")]
            Delta = 2,

            [Description("CODIR")]
            CODIR = 3,

            [Description("UIFramework")]
            UIFramework = 4,

            /// <summary>
            /// Alias of UIFramework (both 4). The same caution about which name comes back applies.
            /// </summary>
            AcrossUI = 4,

            [Description("System")]
            System = 7,

            [Description("BS")]
            BS = 5,

            [Description("VMVOY")]
            VMVOY = 6,

            VoyageManagement = 6

        }


        /// <summary>
        /// Client-level setting keys. The numbers are arbitrary and not in sequence, so each must
        /// stay exactly as written to keep matching the key it addresses.
        /// </summary>
        public enum SSLClientConfigSetting
        {
            [Description("100% Comm on First Payment")]
            HundredPercentCommmissionOnFirstPayment = 1,

            [Description("Enable Mobile Voyage Estimator")]
            VEMobileSetting = 1222,

            [Description("Enable File Manager")]
            ZenvedexFilingSetting = 1256,

            [Description("Enable Pool Manager")]
            EnablePoolManager = 1233,

            [Description("Enforce Password Policy")]
            EnforcePasswordPolicy = 1156,

            [Description("Grant Database Access")]
            GrantDatabaseAccess = 367,

            [Description("100% Comm on Prepaid Freight")]
            HundredPercCommsOnPrepaidFreight = 2,

            [Description("Auto Generate Reference")]
            AutoGenerateReference = 3,

            [Description("Charterers Commmission")]
            CharterersCommission = 4,

            [Description("Declared Period Algorithm")]
            DeclaredPeriodAlgorithm = 168,

            [Description("Enable BAF Calculation")]
            EnableBAFCalculation = 1200,

            [Description("Freight due on discharge")]
            FreightDueOnDischarge = 343,

            [Description("Multiple Commission Rates")]
            MultipleCommissionRates = 430,

            [Description("Tank Deadfreight")]
            TankDeadfreight = 569,

            /// <summary>
            /// The "%" in this label is plain text, not a format placeholder.
            /// </summary>
            [Description("Tank Overage %")]
            TankOveragePerc = 570,

            [Description("TC Invoice Semi Monthly")]
            InvoiveSemiMonthlyDefault = 584,

            [Description("TC InvoicePeriod Default")]
            InvoivePeriodDefault = 585,

            [Description("TC InvoicePeriodUnit Default")]
            InvoivePeriodUnitDefault = 586,

            [Description("Default TC Relet Discount %")]
            TCReletDiscountDefault = 198,

            [Description("LocalCurrency")]
            LocalCurrency = 410
        }

        /// <summary>
        /// User-level setting keys. Most numbers have two names: a labelled one and a bare alias
        /// such as PostToBPAEnabled = 652. Casting 652 back to the enum yields one of them, and
        /// which one is not defined.
        /// </summary>
        public enum SSLUserConfigSetting
        {
            [Description("100% Comm on First Payment")]
            HundredPercentCommmissionOnFirstPayment = 1,

            [Description("Enable Mobile Voyage Estimator")]
            VEMobileSetting = 1222,

            [Description("Enable Pool Manager")]
            EnablePoolManager = 1233,

            [Description("Enforce Password Policy")]
            EnforcePasswordPolicy = 1156,

            [Description("Grant Database Access")]
            GrantDatabaseAccess = 367,

            [Description("Enable CPHSE Position Import")]
            EnableCPHSEPositionImport = 1238,

            /// <summary>
            /// The highest number in this enum (7112), well outside the 1500–1512 block of display
            /// settings that follows.
            /// </summary>
            [Description("CODIR Allow Node Add Specific")]
            AllowNodeSpecific = 7112,

            [Description("BPA AutoPost in Schedule")]
            EnablePostToBPA = 652,

            /// <summary>
            /// Same key as EnablePostToBPA. Either name reads or writes the same setting.
            /// </summary>
            PostToBPAEnabled = 652,

            [Description("Confirm Stemmed with Master")]
            EnableConfirmedMaster = 147,

            BunkerSoundingConfirmedMasterEnabled = 147,

            [Description("BPA Default Bunker Broker")]
            DefaultBunkerBroker = 1105,

            BunkerBroker = 1105,

            [Description("Cascade SPaidFlag to LPaidFlag")]
            CascadePaidFlag = 114,

            CascadePaidFlagEnabled = 114,

            [Description("Cascade LApproved to SApproved")]
            CascadePaymentApproved = 1217,

            CascadePaymentApprovedEnabled = 1217,

            /// <summary>
            /// Start of a consecutive block, 1500 through 1512, covering colours, message length,
            /// theme, date format, menu style, free-text entry, wildcard and filter-row colour.
            /// </summary>
            [Description("MandatoryColor")]
            MandatoryColor = 1500,

            SSLMandatoryColor = 1500,

            [Description("ErrorMessageColor")]
            ErrorMessageColor = 1501,

            SSLErrorMsgColor = 1501,

            [Description("InformationMessageColor")]
            InformationMessageColor = 1502,

            SSLInformationMsgColor = 1502,

            [Description("SuccessMessageColor")]
            SuccessMessageColor = 1503,

            SSLSuccessMsgColor = 1503,

            [Description("WarningMessageColor")]
            WarningMessageColor = 1504,

            SSLWarningMsgColor = 1504,

            [Description("MessageLength")]
            MessageLength = 1505,

            SSLMessageLength = 1505,

            [Description("AppTheme")]
            AppTheme = 1506,

            SSLAppThemeColor = 1506,

            [Description("DateTimeFormat")]
            DateTimeFormat = 1507,

            SSLDateTimeFormat = 1507,

            [Description("ToolBar")]
            ToolBar = 1508,

            SSLMenuDisplayType = 1508,

            /// <summary>
            /// MenuBar (1509) has no alias, unlike its neighbours in this block.
            /// </summary>
            [Description("MenuBar")]
            MenuBar = 1509,

            [Description("EnterFreeText")]
            EnterFreeText = 1510,

            SSLEllipseEnterFreeText = 1510,

            [Description("AutoWildCard")]
            AutoWildCard = 1511,

            SSLEllipseAutoWildCard = 1511,

            [Description("FilterRowColor")]
            FilterRowColor = 1512,

            /// <summary>
            /// The trailing comma after the last member is allowed in C# and adds no member.
            /// </summary>
            SSLFilterRowColor = 1512,
        }
    }
}
