/*
 * Holds the shared error texts reported when the XML files describing the toolbar menu, the main
 * menu or the job configuration steps cannot be loaded.
 */
namespace Common
{
    public static class ErrorMessages
    {
        public static string UnableToLoadXmlFileWithToolbarMenuInformation = "Unable to load xml file with toolbar menu information.";
        public static string UnableToLoadXmlFileWithMainMenuInformation = "Unable to load xml file with main menu information.";
        public static string UnableToLoadXmlFileWithJobConfigurationStepsInformation = "Unable to load xml file with job configuration steps information.";
    }
}
