// Stand-in for Syncfusion.Install.Utils, the Essential Studio installer's library. On Windows these
// values are read from the registry; here each member reads the environment variable of its own name.
using System;
using System.Linq;

namespace Syncfusion.Install.Utils
{
    /// <summary>
    /// Essential Studio platforms
    /// </summary>
    public enum PlatformsName
    {
        ASPNetMVC,
        ASPNetWebForms,
        FileFormats,
        JavaScript,
        JavaScriptEJ2
    }

    /// <summary>
    /// Reads the installer's values from the environment
    /// </summary>
    static class Setting
    {
        public static string Read(string name)
        {
            return Environment.GetEnvironmentVariable(name) ?? string.Empty;
        }
        public static bool IsTrue(string name)
        {
            return Read(name) == "true";
        }
    }

    /// <summary>
    /// Folders of the installed Essential Studio version
    /// </summary>
    public class StudioVersion
    {
        public string SamplesPath { get { return Setting.Read(nameof(SamplesPath)); } }
        public string StudioPath { get { return Setting.Read(nameof(StudioPath)); } }
    }

    public static class EssentialStudio
    {
        public static StudioVersion CurrentVersion { get { return new StudioVersion(); } }

        /// <summary>
        /// True when the comma-separated InstalledPlatforms names the platform
        /// </summary>
        /// <param name="platform">Platform name</param>
        public static bool IsPlatformInstalled(PlatformsName platform)
        {
            return Setting.Read("InstalledPlatforms").Split(',').Any(name => name.Trim() == platform.ToString());
        }
    }

    public static class IDE
    {
        public static bool IsVS2010Installed { get { return Setting.IsTrue(nameof(IsVS2010Installed)); } }
        public static bool IsVS2012Installed { get { return Setting.IsTrue(nameof(IsVS2012Installed)); } }
        public static bool IsVS2013Installed { get { return Setting.IsTrue(nameof(IsVS2013Installed)); } }
        public static bool IsVS2013Update4Installed { get { return Setting.IsTrue(nameof(IsVS2013Update4Installed)); } }
        public static bool IsVS2013Update5Installed { get { return Setting.IsTrue(nameof(IsVS2013Update5Installed)); } }
        public static bool IsVS2015Installed { get { return Setting.IsTrue(nameof(IsVS2015Installed)); } }
        public static bool IsVS2017Installed { get { return Setting.IsTrue(nameof(IsVS2017Installed)); } }
        public static bool IsVS2019Installed { get { return Setting.IsTrue(nameof(IsVS2019Installed)); } }
    }

    public static class IIS
    {
        public static bool IsIIS70Installed { get { return Setting.IsTrue(nameof(IsIIS70Installed)); } }
        public static bool IsIIS75Installed { get { return Setting.IsTrue(nameof(IsIIS75Installed)); } }
        public static string IISPortNo { get { return Setting.Read(nameof(IISPortNo)); } }
    }

    public static class Framework
    {
        public static string Framework40Version { get { return Setting.Read(nameof(Framework40Version)); } }
        public static bool IsFramework40Installed { get { return Setting.IsTrue(nameof(IsFramework40Installed)); } }
        public static bool IsFramework35Installed { get { return Setting.IsTrue(nameof(IsFramework35Installed)); } }
        public static bool IsFramework20Installed { get { return Setting.IsTrue(nameof(IsFramework20Installed)); } }
        public static string MSBuild40 { get { return Setting.Read(nameof(MSBuild40)); } }
        public static string MSBuild35 { get { return Setting.Read(nameof(MSBuild35)); } }
        public static string MSBuild20 { get { return Setting.Read(nameof(MSBuild20)); } }
    }
}
