/*
 * Gives the rest of the program one shared access point to start-up settings held by a
 * ConfigController bound to the StartConfig section of app.config in the application root. On
 * first creation it records the result of an MCU probe, but only once, and marks the application
 * as needing to start; the other flags pass straight through to the controller.
 */
using System.IO;


namespace PPTService
{
    public class ConfigHelper
    {
        private static readonly string Section = "StartConfig";
        private static readonly string CheckedTrue = "ChceckedTrue";
        private static readonly string CheckedFalse = "ChceckedFalse";

        private static readonly string AppConfigFileName = "app.config";

        /// <summary>
        /// Static, so every ConfigHelper instance reads and writes the same controller and file.
        /// </summary>
        private static readonly ConfigController ConfigController =
            new ConfigController(Path.Combine(AppPath.RootPath(), AppConfigFileName), Section);

        /// <summary>
        /// Creating this default instance runs the constructor, so the device check happens when
        /// the class is first used.
        /// </summary>
        public static ConfigHelper Instance { get; set; } = new ConfigHelper();

        public ConfigHelper()
        {
            CheckVelsatecDevice();
        }

        private void CheckVelsatecDevice()
        {
            // 避免覆盖设备类型
            if (ConfigController.IsVelsatecDevice != "")
            {
                return;
            }

            var isMcuFound = McuService.FindMcu();

            ConfigController.IsNeedStart = true;

            ConfigController.IsVelsatecDevice = isMcuFound ? CheckedTrue : CheckedFalse;
        }

        public bool IsNeedStart()
        {
            return ConfigController.IsNeedStart;
        }

        public bool IsInitApplicationSuccessful
        {
            get => ConfigController.IsInitApplicationSuccessful;
            set => ConfigController.IsInitApplicationSuccessful = value;
        }


        public bool IsComOk
        {
            get => ConfigController.IsComOk;
            set => ConfigController.IsComOk = value;
        }

        public string OfficeVersion
        {
            get => ConfigController.OfficeVersion;
            set => ConfigController.OfficeVersion = value;
        }

        public bool IsShowing
        {
            get => ConfigController.IsShowing;
            set => ConfigController.IsShowing = value;
        }

        public bool IsPptShowTypeSpeaker
        {
            get => ConfigController.IsPptShowTypeSpeaker;
            set => ConfigController.IsPptShowTypeSpeaker = value;
        }
    }
}
