/*
 * Points sample web projects at the configuration and binaries that match the installed Visual
 * Studio flags, rewrites sample-browser URLs in JavaScript files, then creates or removes IIS
 * applications. Main reads the mode, platform and name suffix from its three arguments. It walks
 * ConfigLocation.xml, where each element's Path attribute names a sample folder, and for the
 * selected platform copies versioned Web_*.config and bin_* folders over Web.config and bin.
 * CopyBinFolder and AppsFramework do the folder copy and the appSettings edit for it. The
 * IISConfig calls then run, and any exception is written to a log and turns into exit code 1
 * through the shared IsException flag.
 */
using Microsoft.Web.Administration;
using Syncfusion.Install.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml;

namespace WebConfigSwitcher
{
    /// <summary>
    /// Console entry point; all work happens in static members, and the only shared state is the
    /// IsException flag read at the end of Main.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Set only by Main's catch block and read once afterwards to choose the process exit code,
        /// so every exception caught in Main yields exit code 1.
        /// </summary>
        public static bool IsException = false;
        /// <summary>
        /// Expects args[0] as the mode ("configure" or "remove"), args[1] as the platform selector
        /// and args[2] as the suffix added to the IIS pool and site names. All comparisons
        /// lower-case the argument first, so "Configure" and "CONFIGURE" behave alike. Returns 0 on
        /// success and also when the argument count is wrong, and 1 when any exception reached the
        /// catch block.
        /// </summary>
        static int Main(string[] args)
        {
            try
            {
                // Any other argument count only prints a message, and nothing is logged or
                // changed.
                if (args.Length == 3)
                {
                    // To update the Sample path in "otherProducts.js" file in JavaScript
                    if (args[0].ToLower().Equals("configure"))
                    {
                        // Both paths are joined to later segments by plain string concatenation,
                        // so the code relies on them ending with a path separator. For example,
                        // samples_Path "D:\S\" plus "ASP.NET MVC" gives "D:\S\ASP.NET MVC".
                        string samples_Path = EssentialStudio.CurrentVersion.SamplesPath;
                        string studioPath = EssentialStudio.CurrentVersion.StudioPath;
                        // Relative file name, so it resolves against the process working directory
                        // and not the executable's folder.
                        string FilePath = "ConfigLocation.xml";
                        XmlTextReader reader = new XmlTextReader(FilePath);
                        // Forward-only pass over the whole document, and only element nodes are
                        // acted on. Each element's name picks the platform and its Path attribute
                        // gives the sample folder, so one file can list several folders per
                        // platform.
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // Keep the element name now, because MoveToAttribute below
                                    // changes reader.Name to the attribute's name.
                                    string Framework = reader.Name;
                                    if (reader.HasAttributes)
                                    {
                                        for (int i = 0; i < reader.AttributeCount; i++)
                                        {
                                            // After this move, reader.Name is the attribute name
                                            // and reader.Value its text, which the blocks below
                                            // use as the relative folder.
                                            reader.MoveToAttribute(i);
                                            if (reader.Name.Equals("Path"))
                                            {
                                                // "fileformats" enters all three platform blocks,
                                                // and each then prefixes its own platform folder.
                                                // The single platform names use the Path value
                                                // directly under samples_Path.
                                                if (args[1].ToLower().Equals("asp.net mvc") || args[1].ToLower().Equals("fileformats"))
                                                {
                                                    if (Framework.ToLower().Equals("ejmvc"))
                                                    {
                                                        DirectoryInfo dir;
                                                        if (args[1].ToLower().Equals("fileformats"))
                                                        {
                                                            // Example: Path "mvc" gives "D:\S\ASP.NET MVC\mvc"
                                                            // in fileformats mode and "D:\S\mvc" otherwise.
                                                            dir = new DirectoryInfo(samples_Path + "ASP.NET MVC" + "\\" + reader.Value);
                                                        }
                                                        else
                                                        {
                                                            dir = new DirectoryInfo(samples_Path + reader.Value);
                                                        }
                                                        if (dir.Exists)
                                                        {
                                                            // Web_2015.config wins when it exists and any
                                                            // newer-IDE or VS2013 Update 4/5 flag is set.
                                                            // Otherwise, Web_mvc5.config is used if one of the
                                                            // listed IDE flags is set and that file exists. With
                                                            // neither, Web.config stays as it is.
                                                            if ((IDE.IsVS2015Installed || IDE.IsVS2017Installed || IDE.IsVS2019Installed || IDE.IsVS2013Update4Installed || IDE.IsVS2013Update5Installed) && File.Exists(dir + "\\Web_2015.config"))
                                                            {
                                                                File.Copy(dir + "\\Web_2015.config", dir + "\\Web.config", true);
                                                            }
                                                            else if (IDE.IsVS2015Installed || IDE.IsVS2017Installed || IDE.IsVS2019Installed || IDE.IsVS2013Installed || IDE.IsVS2012Installed)
                                                            {
                                                                if (File.Exists(dir + "\\Web_mvc5.config"))
                                                                {
                                                                    File.Copy(dir + "\\Web_mvc5.config", dir + "\\Web.config", true);
                                                                }
                                                            }
                                                            // The Views folder has its own Web.config, handled
                                                            // separately with only the mvc5 variant and a
                                                            // slightly different flag set from the root choice
                                                            // above.
                                                            if (IDE.IsVS2013Installed || IDE.IsVS2015Installed || IDE.IsVS2017Installed || IDE.IsVS2019Installed)
                                                            {
                                                                // The trailing backslash lets the plain
                                                                // concatenations below form
                                                                // "...\Views\Web_mvc5.config", since DirectoryInfo's
                                                                // string form is the path as given.
                                                                DirectoryInfo ViewDir = new DirectoryInfo(dir + "\\Views\\");
                                                                if (File.Exists(ViewDir + "Web_mvc5.config"))
                                                                {
                                                                    File.Copy(ViewDir + "Web_mvc5.config", ViewDir + "Web.config", true);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (args[1].ToLower().Equals("javascript") || args[1].ToLower().Equals("fileformats"))
                                                {
                                                    if (Framework.ToLower().Equals("javascript"))
                                                    {
                                                        DirectoryInfo dir;
                                                        if (args[1].ToLower().Equals("fileformats"))
                                                        {
                                                            dir = new DirectoryInfo(samples_Path + "JavaScript" + "\\" + reader.Value);
                                                        }
                                                        else
                                                        {
                                                            dir = new DirectoryInfo(samples_Path + reader.Value);
                                                        }
                                                        // The otherProducts.js rewrite happens only when
                                                        // both the folder and the file exist. The folder
                                                        // loop further down runs regardless.
                                                        if (dir.Exists && File.Exists(dir + "\\otherProducts.js"))
                                                        {
                                                            string fileContents = File.ReadAllText(dir + "\\otherProducts.js");
                                                            if (IIS.IsIIS75Installed || IIS.IsIIS70Installed)
                                                            {
                                                                fileContents = Regex.Replace(fileContents, "\\s*window.essentialJsUrl\\s*=\\s*\".*?\";",
                                                                        "window.essentialJsUrl = \"http://localhost:" + IIS.IISPortNo.Replace("\r\n", string.Empty) + "/sfjavascriptsamplebrowser/\";", RegexOptions.Singleline);
                                                            }
                                                            else
                                                            {
                                                                string filepath = samples_Path.Replace("\\", "/");
                                                                fileContents = Regex.Replace(fileContents, "\\s*window.essentialJsUrl\\s*=\\s*\".*?\";",
                                                                        "window.essentialJsUrl = \"file:///" + filepath + "JavaScript/samples/web/default.htm\";", RegexOptions.Singleline);
                                                            }
                                                            File.WriteAllText(dir + "\\otherProducts.js", fileContents);
                                                        }
                                                        // "ejservices" uses its own folder rule and also
                                                        // updates a theme file. The other two entries are
                                                        // looked up under samples_Path\samples\, with no
                                                        // JavaScript prefix even in fileformats mode.
                                                        var directory = new[] { "web", "ejservices", @"web\olapclient" };
                                                        foreach (var str in directory)
                                                        {
                                                            // dir is reassigned on each pass, and the Exists
                                                            // check after this if/else applies to whichever
                                                            // folder the branch produced.
                                                            if (str.Equals("ejservices"))
                                                            {
                                                                if (args[1].ToLower().Equals("fileformats"))
                                                                {
                                                                    dir = new DirectoryInfo(samples_Path + "JavaScript" + "\\" + str);
                                                                }
                                                                else
                                                                {
                                                                    dir = new DirectoryInfo(samples_Path + str);
                                                                }
                                                                if (dir.Exists)
                                                                {
                                                                    // jsondata.js is found under the studio path, not
                                                                    // the samples path, and is edited only when the
                                                                    // ejservices folder exists.
                                                                    var jsonDataFile = Path.Combine(studioPath, "Utilities\\Theme Studio\\scripts\\jsondata.js");
                                                                    if (File.Exists(jsonDataFile))
                                                                    {
                                                                        var fileContents = File.ReadAllText(jsonDataFile);
                                                                        if (IIS.IsIIS75Installed || IIS.IsIIS70Installed)
                                                                        {
                                                                            // Same rewrite as above but for window.baseurl. The
                                                                            // replacement starts with "\n" because the pattern's
                                                                            // leading \s* consumes the line break before the
                                                                            // assignment.
                                                                            fileContents = Regex.Replace(fileContents, "\\s*window.baseurl\\s*=\\s*\".*?\";",
                                                                                "\nwindow.baseurl = \"http://localhost:" + IIS.IISPortNo.Replace("\r\n", string.Empty) + "/sfjsthemestudio/\";", RegexOptions.Singleline);
                                                                        }
                                                                        else
                                                                        {
                                                                            var filepath = studioPath.Replace(@"\", "/");
                                                                            fileContents = Regex.Replace(fileContents, "\\s*window.baseurl\\s*=\\s*\".*?\";", "\nwindow.baseurl = \"file:///" + filepath + "Utilities/Theme Studio/index.html\";", RegexOptions.Singleline);
                                                                        }
                                                                        File.WriteAllText(jsonDataFile, fileContents);
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                dir = new DirectoryInfo(samples_Path + "samples" + "\\" + str);
                                                            }
                                                            // The config variants are tried newest first and the
                                                            // first matching pair is used: 2015, then 2013, then
                                                            // 2012, else the 2010 fallback. Each choice also
                                                            // replaces bin from the matching bin_* folder if one
                                                            // exists.
                                                            if (dir.Exists)
                                                            {
                                                                if ((IDE.IsVS2015Installed || IDE.IsVS2017Installed || IDE.IsVS2019Installed) && File.Exists(dir + "\\Web_2015.config"))
                                                                {
                                                                    File.Copy(dir + "\\Web_2015.config", dir + "\\Web.config", true);
                                                                    if (Directory.Exists(dir + "\\bin_2015"))
                                                                        CopyBinFolder(dir + "\\bin_2015", dir + "\\bin", true);
                                                                }
                                                                else if (IDE.IsVS2013Installed && File.Exists(dir + "\\Web_2013.config"))
                                                                {
                                                                    File.Copy(dir + "\\Web_2013.config", dir + "\\Web.config", true);
                                                                    if (Directory.Exists(dir + "\\bin_2013"))
                                                                        CopyBinFolder(dir + "\\bin_2013", dir + "\\bin", true);
                                                                }
                                                                else if (IDE.IsVS2012Installed && File.Exists(dir + "\\Web_2012.config"))
                                                                {
                                                                    File.Copy(dir + "\\Web_2012.config", dir + "\\Web.config", true);
                                                                    if (Directory.Exists(dir + "\\bin_2012"))
                                                                        CopyBinFolder(dir + "\\bin_2012", dir + "\\bin", true);
                                                                }
                                                                else
                                                                {
                                                                    // In the fallback, the Web_2010.config copy and the
                                                                    // bin_2010 copy are checked separately, so bin can
                                                                    // be replaced even when no Web_2010.config exists.
                                                                    if (File.Exists(dir + "\\Web_2010.config"))
                                                                    {
                                                                        File.Copy(dir + "\\Web_2010.config", dir + "\\Web.config", true);
                                                                    }
                                                                    if (Directory.Exists(dir + "\\bin_2010"))
                                                                        CopyBinFolder(dir + "\\bin_2010", dir + "\\bin", true);
                                                                }
                                                                // Runs after every branch, so the appSettings edit
                                                                // applies to whichever Web.config is now present,
                                                                // including one left unchanged.
                                                                if (File.Exists(dir + "\\Web.config"))
                                                                {
                                                                    // The edit is made only when the detected .NET 4
                                                                    // version string starts with "4.5", for example
                                                                    // "4.5.2".
                                                                    if (Syncfusion.Install.Utils.Framework.Framework40Version.StartsWith("4.5"))
                                                                    {
                                                                        AppsFramework(dir + "\\Web.config");
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Web Forms samples use a shorter chain than the
                                                // JavaScript block: 2015, then 2012 (also chosen
                                                // under the VS2013 flag), else 2010.
                                                if (args[1].ToLower().Equals("asp.net") || args[1].ToLower().Equals("fileformats"))
                                                {
                                                    if (Framework.ToLower().Equals("ejweb"))
                                                    {
                                                        DirectoryInfo dir;
                                                        if (args[1].ToLower().Equals("fileformats"))
                                                        {
                                                            dir = new DirectoryInfo(samples_Path + "ASP.NET Web Forms" + "\\" + reader.Value);
                                                        }
                                                        else
                                                        {
                                                            dir = new DirectoryInfo(samples_Path + reader.Value);
                                                        }
                                                        if (dir.Exists)
                                                        {
                                                            if ((IDE.IsVS2015Installed || IDE.IsVS2017Installed || IDE.IsVS2019Installed) && File.Exists(dir + "\\Web_2015.config"))
                                                            {
                                                                File.Copy(dir + "\\Web_2015.config", dir + "\\Web.config", true);
                                                                if (Directory.Exists(dir + "\\bin_2015"))
                                                                    CopyBinFolder(dir + "\\bin_2015", dir + "\\bin", true);
                                                            }
                                                            else if ((IDE.IsVS2013Installed || IDE.IsVS2012Installed) && File.Exists(dir + "\\Web_2012.config"))
                                                            {
                                                                File.Copy(dir + "\\Web_2012.config", dir + "\\Web.config", true);
                                                                if (Directory.Exists(dir + "\\bin_2012"))
                                                                    CopyBinFolder(dir + "\\bin_2012", dir + "\\bin", true);
                                                            }
                                                            else
                                                            {
                                                                // As in the JavaScript fallback, the config copy and
                                                                // the bin_2010 copy are independent checks.
                                                                if (File.Exists(dir + "\\Web_2010.config"))
                                                                {
                                                                    File.Copy(dir + "\\Web_2010.config", dir + "\\Web.config", true);
                                                                }
                                                                if (Directory.Exists(dir + "\\bin_2010"))
                                                                    CopyBinFolder(dir + "\\bin_2010", dir + "\\bin", true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    // This IIS work runs for any three-argument call, including modes other than
                    // "configure" and "remove". In that case ASPIIS and ReRegisterASPVersion still
                    // run.
                    IISConfig obj_IISConfig = new IISConfig();
                    obj_IISConfig.ASPIIS();
                    // The starting working directory is captured so it can be restored before
                    // ConfigIIS. The relative log and config names also depend on this directory.
                    string p = Directory.GetCurrentDirectory();
                    // Site and application changes are made only when an IIS 7.0 or 7.5 flag is
                    // set. Otherwise only the two unconditional IISConfig calls run.
                    if (IIS.IsIIS75Installed || IIS.IsIIS70Installed)
                    {
                        string port;
                        if (args[0].ToLower().Equals("configure"))
                        {
                            if (IDE.IsVS2010Installed || IDE.IsVS2012Installed || IDE.IsVS2013Installed || IDE.IsVS2015Installed || IDE.IsVS2017Installed || IDE.IsVS2019Installed)
                            {
                                port = IIS.IISPortNo.ToString();
                                // The order is remove, then create pool, then create site, then
                                // configure. Removing any existing sub-application named with the
                                // same prefix and suffix first lets a repeat run start from a
                                // clean state. The pool and application names are both the fixed
                                // prefix plus args[2].
                                obj_IISConfig.RemoveSubApplication(args[1], "SyncfusionSamples_" + args[2]);
                                obj_IISConfig.CreateApplicationPoolInIIS("SyncfusionSamples_" + args[2]);
                                obj_IISConfig.CreateWebsiteInIIS(port, string.Empty, args[2]);
                                // Puts the working directory back to the one captured above, so
                                // ConfigIIS runs from the starting folder whatever the preceding
                                // calls did.
                                Directory.SetCurrentDirectory(p);
                                obj_IISConfig.ConfigIIS(args[1], "SyncfusionSamples_" + args[2], "SyncfusionSamples_" + args[2]);
                            }
                        }
                        else if (args[0].ToLower().Equals("remove"))
                        {
                            // Teardown removes the sub-application first and then the pool and
                            // site, using the same prefix-plus-suffix names that configure
                            // created.
                            obj_IISConfig.RemoveSubApplication(args[1], "SyncfusionSamples_" + args[2]);
                            obj_IISConfig.RemoveApplicationPoolAndSite(args[1], "SyncfusionSamples_" + args[2], "SyncfusionSamples_" + args[2]);
                        }
                    }
                    // Called last for every three-argument run, after any site changes.
                    obj_IISConfig.ReRegisterASPVersion();
                }
                else
                {
                    // Only reached for a wrong argument count, and the exit code stays 0.
                    Console.WriteLine("Please Pass the Correct number of arguments");
                }

            }
            catch (Exception e)
            {
                // The log sits in the working directory. Later errors are appended with leading
                // blank lines, while the first one starts the file directly. Only the exception
                // message is recorded, and a line of 65 asterisks closes each entry.
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + e.Message.ToString() + "\r\n\r\n" + new string('*', 65));
                }
                else
                {

                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + e.Message.ToString() + "\r\n\r\n" + new string('*', 65));
                }
                IsException = true;
            }
            // IsException is static and never reset, so it reflects only whether this run's catch
            // block executed.
            if (IsException)
            {
                return 1;
            }
            else
                return 0;
        }

        /// <summary>
        /// Loads the XML file, finds appSettings children under the root whose first attribute
        /// value is exactly "FrameWork", and sets their second attribute to "4.5". It relies on the
        /// attribute order, not on attribute names such as key or value. The document is saved back
        /// to the same path in every case.
        /// </summary>
        public static void AppsFramework(string configFilePath)
        {
            XmlDocument webConfigDocument = new XmlDocument();
            webConfigDocument.Load(configFilePath);
            bool IsFrameworkUpdated = false;

            // Iterates the root's direct children, so only a top-level appSettings element is
            // examined.
            foreach (XmlElement element in webConfigDocument.DocumentElement)
            {
                if (element.Name.Equals("appSettings"))
                {
                    foreach (XmlNode childNode in element.ChildNodes)
                    {
                        // The check is case-sensitive, and each child in the section is read by
                        // attribute index, so every child needs at least one attribute and a match
                        // needs a second.
                        if (childNode.Attributes[0].Value.Equals("FrameWork"))
                        {
                            childNode.Attributes[1].Value = "4.5";
                            IsFrameworkUpdated = true;
                        }
                    }
                }
                // Scanning stops after the first element in which a match was updated, so later
                // appSettings sections are left alone once one has changed.
                if (IsFrameworkUpdated)
                    break;
            }
            // The save happens even when nothing matched, so the file is rewritten through
            // XmlDocument either way.
            webConfigDocument.Save(configFilePath);
        }

        /// <summary>
        /// Replaces destDirName with a copy of sourceDirName. The destination is deleted first, so
        /// files that exist only in the old destination do not survive. When copySubDirs is true,
        /// it recurses, so each subfolder is rebuilt the same way under the new destination.
        /// </summary>
        public static void CopyBinFolder(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            // Subfolders are listed before the destination is deleted, so the recursion below
            // works from this list.
            DirectoryInfo[] dirs = dir.GetDirectories();
             // The recursive delete clears any existing destination content before copying.
             if (Directory.Exists(destDirName))
            {
                Directory.Delete(destDirName, true);
            }
            // After the delete above, this check always passes, so the destination is always
            // created fresh.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }
            FileInfo[] files = dir.GetFiles();
            // Only files directly in this folder are copied here, with overwrite set.
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, true);
            }
            // Each subfolder is copied to a same-named folder under the destination, passing the
            // flag on so the whole tree is copied.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    CopyBinFolder(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
    }
}
