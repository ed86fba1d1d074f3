/*
 * Fixed user-facing text for the scheduling screens: the title, menu labels, error messages and
 * dialog headings.
 */
namespace Zenvedex.nTier.VOps.Shared
{
    public static class SchedulingConstants
    {
        public static class Application
        { 
            public const string ApplicationTitle = "Zenvedex Scheduling";
            public const string ContextMenuAddtoSchedule = "Add to schedule";
            public const string CreateScenarios = "Create Scenarios";
        }

        public static class ErrorMessages
        {
            public const string InvalidVoyage = "Voyage is not valid";
            /// <summary>
            /// The text contains "Scenrio" as spelled; callers showing it show that spelling.
            /// </summary>
            public const string InvalidScenario = "Scenrio is not valid";
            public const string NeedToHaveAtleastOneCargoAndOneVesselSelected = "You need to have atleast one cargo and one vessel selected to build scenario";
        }
        public static class Headings
        {
            public const string Error = "Error";
            public const string ErrorWhileReadingXMLFile = "Error while reading XML file";
            /// <summary>
            /// A String.Format template: passing 3 yields "Scenario 3".
            /// </summary>
            public const string Scenario = "Scenario {0}";
            public const string CreateScenario = "Create scenario";            
        }
    }

}
