#region Using Directives

using System;
using System.ComponentModel;

using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.Framework.Shared.Utilities;

#endregion //Using Directives

namespace Zenvedex.nTier.Framework.Shared
{
    /// <summary>
    /// Holds shared constants, enums and message factories for the framework.
    /// </summary>
    public class FrameworkSharedConstants
    {
        //Common DateTime for working with the SQL DateTime type
        public static DateTime SQLMinDateTime = new DateTime(1900, 1, 1);

        /// <summary>
        /// Local enum class scoping
        /// </summary>
        public class Enums
        {
            /// <summary>
            /// Applications that reference the shared dll
            /// </summary>
            public enum Applications
            {
                /// <summary>
                /// The Description text is what GetDescription returns for each value.
                /// </summary>
                [Description("Zenvedex Framework Server")]
                FrameworkServer,

                [Description("Zenvedex Framework Client")]
                FrameworkClient,

                [Description("Zenvedex Framework Shared")]
                FrameworkShared
            }

            /// <summary>
            /// Unidirectional is 0, so it is also the default for an unset field.
            /// </summary>
            public enum DTOMappingDirection
            {
                /// <summary>
                /// MappingAttribute starts with this value and only InferDirection or an explicit
                /// set changes it.
                /// </summary>
                Unidirectional = 0,
                DomainToDTO,
                DTOToDomain
            }

            /// <summary>
            /// The loading state of any ObjectBase instance
            /// </summary>
            public enum ObjectBaseLoadState
            {
                /// <summary>
                /// Values are implicit after the first, so adding members in the middle changes the
                /// numbers of any persisted or transmitted states.
                /// </summary>
                New = 0,
                Loading,
                Loaded
            }

            /// <summary>
            /// The update state of any ObjectBase instance
            /// </summary>
            public enum ObjectBaseUpdateState
            {
                /// <summary>
                /// Clean is 0, so a default-initialized field reads as Clean rather than New.
                /// </summary>
                Clean = 0,
                New,
                Dirty,
                Deleted
            }

            /// <summary>
            /// The validation state of any ObjectBase instance
            /// </summary>
            public enum ObjectBaseValidationState
            {
                /// <summary>
                /// Unknown is 0, the state of a field never assigned.
                /// </summary>
                Unknown = 0,
                Good,
                Error
            }
        }

        /// <summary>
        /// Local format strings
        /// </summary>
        public class FormatStrings
        {
            /// <summary>
            /// A full date and time format string that can be parsed in any culture
            /// </summary>
            public const string LongDateTime = "yyyy-MM-dd HH:mm:ss";

            /// <summary>
            /// ddMMMyyyy
            /// </summary>
            public const string ZenvedexDate = "ddMMMyyyy";

            /// <summary>
            /// ddMMMyyyy HH:mm:ss
            /// </summary>
            public const string ZenvedexDateTime = ZenvedexDate + " HH:mm:ss";
        }
        
        /// <summary>
        /// Local error messages
        /// </summary>
        public static class ErrorMessages
        {
            public static class UtilityMethods
            {
                /// <summary>
                /// Takes the source and target type names, in that order.
                /// </summary>
                private const string TypeConversionNotSupported = "Converting between {0} and {1} is not currently supported"; 

                public static string CreateTypeConversionNotSupportedMessage(Type fromType, Type toType)
                {
                    // Uses the short Name, so types with the same name from different namespaces
                    // read the same.
                    return string.Format(TypeConversionNotSupported, fromType.Name, toType.Name);
                }
            }
            
            /// <summary>
            /// Messages for Exceptions of the Reference Data Type
            /// </summary>
            public class ReferenceData
            {
                /// <summary>
                /// Used as the message for reference data exceptions.
                /// </summary>
                public const string AccessDenied = "Access denied";
            }

            /// <summary>
            /// Messages for exceptions of the Configuration type
            /// </summary>
            public class Configuration
            {
                /// <summary>
                /// Fixed texts used directly as exception messages.
                /// </summary>
                public const string UserNameNull = "The username cannot be null.";
                public const string ConfigFileCorrupt = "The configuration file is corrupt.";
                public const string ConfigFileNotFound = "The configuration file was not found";
                public const string FeatureNotSupported = "This feature is not supported by the database configuration";
                /// <summary>
                /// Fixed text used as an exception message.
                /// </summary>
                public const string ModuleNoneOrMore = "Module name should not be empty or more than one";
                
                /// <summary>
                /// Slot 0 is filled with the enum's ToString name.
                /// </summary>
                private const string InvalidConigurationType = "The configuration Type {0} is not supported";
                /// <summary>
                /// Slot 0 is filled with the enum's Description text, falling back to its name.
                /// </summary>
                private const string ConfigFilePathNotSetMessage = "The config file path has not been set for '{0}' configuration";

                public static string CreateInvalideConfgurationTypeMessage(ConfigurationConstants.ConfigType type)
                {
                    // Uses the enum member name, not its Description.
                    return string.Format(InvalidConigurationType, type.ToString());
                }

                public static string CreateConfigFilePathNotSetMessage(ConfigurationConstants.ConfigType configType)
                {
                    // GetDescription returns the Description attribute text if present, else the
                    // member name.
                    return string.Format(ConfigFilePathNotSetMessage, configType.GetDescription());
                }
            }

            /// <summary>
            /// Messages for Exceptions of the Logging Type
            /// </summary>
            public class Logging
            {
                /// <summary>
                /// Fixed text used as an exception message.
                /// </summary>
                public const string LoggerNotCreated = "The logger has not been created yet.";

                /// <summary>
                /// Slot 0 takes the type's member name.
                /// </summary>
                private const string InvalidLoggerType = "The logger type {0} is not supported";

                /// <summary>
                /// Takes a configuration type value, formatted by its member name.
                /// </summary>
                public static string CreateInvalideLoggerTypeMessage(ConfigurationConstants.ConfigType type)
                {
                    return string.Format(InvalidLoggerType, type.ToString());
                }
            }

            /// <summary>
            /// Messages for exceptions of the ObjectBase type
            /// </summary>
            public class ObjectBase
            {                
                /// <summary>
                /// Slot 0 is the item type, slot 1 the owner type.
                /// </summary>
                private const string ItemOwnerChange = "{0} already belongs to a different {1}";

                /// <summary>
                /// Arguments fill the slots in order: item type first, then owner type.
                /// </summary>
                public static string CreateItemOwnerChangeMessage(string itemType, string ownerType)
                {
                    return string.Format(ItemOwnerChange, itemType, ownerType);
                }
            }

            /// <summary>
            /// Messages for exceptions of the ParentAttribute type
            /// </summary>
            public class ParentAttribute
            {
                /// <summary>
                /// Message for improper use of ParentAttribute
                /// </summary>
                public const string InvalidMember = "This attribute can only be used on the setters of properties.";
            }

            /// <summary>
            /// Messages for exceptions of the DomainTypeProxy class
            /// </summary>
            public class DomainTypeProxy
            {
                /// <summary>
                /// Message for exception of types not being initialized
                /// </summary>
                public const string DomainTypesNotInitialized = "The domain layer types have not been set";

                /// <summary>
                /// Message for exceptions of types not found
                /// </summary>
                private const string DomainTypeNotFound = "The domain layer type was not found: {0}";

                /// <summary>
                /// Message for exceptions where multiple types are found by entity name
                /// </summary>
                private const string MultipleDomainEntitiesFound = "Multiple entities found with the same name: {0}";

                /// <summary>
                /// Creates a formatted type not found message
                /// </summary>
                /// <param name="typeName">The name of the not found type</param>
                /// <returns>The formatted message</returns>
                public static string CreateDomaintypeNotFoundMessage(string typeName)
                {
                    // The name is inserted as given; a null name leaves the slot empty.
                    return string.Format(DomainTypeNotFound, typeName);
                }

                /// <summary>
                /// Creates a formatted multiple entities found message
                /// </summary>
                /// <param name="typeName">The entity name multiple matches are found for</param>
                /// <returns>The formatted message</returns>
                public static string CreateMultipleEntitiesFoundMessage(string typeName)
                {
                    // The entity name is inserted as given.
                    return string.Format(MultipleDomainEntitiesFound, typeName);
                }
            }
        }
    }
}
