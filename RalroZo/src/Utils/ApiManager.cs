/*
 * Holds full endpoint addresses for two remote APIs, each made by appending a fixed path to
 * ConfigurationManager.Config.ApiAddress. The values are computed once, when each nested class's
 * static fields are initialized, so a later change to ApiAddress is not seen by them. Callers read
 * these fields as request addresses.
 */
namespace RalroZo.Utils
{
    public class ApiManager
    {
        /// <summary>
        /// Most paths here sit under /TalrozaApi/, so with an ApiAddress of A, GetWebUserList is A
        /// followed by /TalrozaApi/GetWebUserList.
        /// </summary>
        public class Talroza
        {
            /// <summary>
            /// These fields are public and not readonly, so any code can reassign an address at run
            /// time.
            /// </summary>
            public static string GetDynamicFormLevelData = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetDynamicFormLevelData";
            public static string GetDynamicFormEventData = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetDynamicFormEventData";

            public static string GetWebUserList = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetWebUserList";
            public static string GetFunctionResult = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetFunctionResult";
            public static string AddWebUserInfo = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/AddWebUserInfo";
            public static string CheckTmpLck = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/CheckTmpLck";
            public static string GetLockAccount = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetLockAccount";
            public static string DoRegLcTh = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/DoRegLcTh";
            public static string SetPlState = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/SetPlState";
            public static string SetLogUser = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/SetLogUser";
            public static string GetLoginInfo2 = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetLoginInfo2";
            public static string GetNoticeList = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetNoticeList";

            public static string GetHelpSystemList = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetHelpSystemList";
            public static string GetHelpDocumentList = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetHelpDocumentList";
            public static string GetValtelixHelpList = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetValtelixHelpList";
            public static string InsertValtelixHelp = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/InsertValtelixHelp";
            public static string DeleteValtelixHelp = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/DeleteValtelixHelp";

            public static string GetAndroidFormList = ConfigurationManager.Config.ApiAddress + "/TalrozaApi/GetAndroidFormList";

            /// <summary>
            /// AddWebUser is appended straight to ApiAddress without the /TalrozaApi segment, and
            /// it is a separate address from AddWebUserInfo above.
            /// </summary>
            public static string AddWebUser = ConfigurationManager.Config.ApiAddress + "/AddWebUser";
        }
        
        /// <summary>
        /// Paths here sit under /ValtelixApi/, except GetShortLink.
        /// </summary>
        public class Valtelix
        {
            /// <summary>
            /// GetShortLink is appended straight to ApiAddress, with no controller segment.
            /// </summary>
            public static string GetShortLink = ConfigurationManager.Config.ApiAddress + "/GetShortLink";
            public static string DeactiveLockSerial = ConfigurationManager.Config.ApiAddress + "/ValtelixApi/DeactiveLockSerial";
            public static string GetLockSerialInfo = ConfigurationManager.Config.ApiAddress + "/ValtelixApi/GetLockSerialInfo";
            
            public static string GetPollData = ConfigurationManager.Config.ApiAddress + "/ValtelixApi/GetPollData";
            public static string InsertPollAnswer = ConfigurationManager.Config.ApiAddress + "/ValtelixApi/InsertPollAnswer";
        }
    }
}
