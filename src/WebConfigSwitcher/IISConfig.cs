/*
 * Sets up and tears down IIS hosting for locally installed sample browsers. A pool is created
 * through appcmd.exe and a site through the ServerManager API. ConfigIIS then adds one
 * sub-application per sample folder found on disk, and the remove methods delete those
 * sub-applications, then the pool and the site. Per-platform folder paths are kept in instance
 * fields that ConfigIIS fills and later steps reuse. Most failures go to WebConfigSwitcher.log in
 * the current directory and set Program.IsException rather than being thrown.
 */
using Microsoft.Web.Administration;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
namespace WebConfigSwitcher
{
    /// <summary>
    /// Holds per-instance sample folder paths, so one instance should carry ConfigIIS results into
    /// later calls that read those fields; separate instances do not share them.
    /// </summary>
    class IISConfig
    {
        /// <summary>
        /// Root folder of the JavaScript samples, set by ConfigIIS for the "javascript" and
        /// "fileformats" platforms; it is the base that UpdateIISApplicationName paths are combined
        /// with.
        /// </summary>
        public string sample_js_path;
        /// <summary>
        /// Root folder of the MVC samples, set by ConfigIIS; for "fileformats" it is the samples
        /// path plus an "ASP.NET MVC" subfolder, otherwise the samples path itself.
        /// </summary>
        public string sample_ejmvc_path;
        /// <summary>
        /// Root folder of the Web Forms samples, set by ConfigIIS the same way as the MVC path but
        /// with an "ASP.NET Web Forms" subfolder for "fileformats".
        /// </summary>
        public string sample_ejweb_path;
        /// <summary>
        /// Starts empty so the Directory.Exists check in ConfigIIS is false until an "javascript -
        /// ej2" call assigns the samples path; once assigned, the value stays on the instance.
        /// </summary>
        public string sample_JS2_Path = string.Empty;
        
        /// <summary>
        /// Removes double quotes so that a value cannot break out of its command line argument
        /// </summary>
        /// <param name="value">Value to place in a command line</param>
        private static string SanitizeArgument(string value)
        {
            // Null is returned unchanged, and every double quote is dropped, e.g. My"Site becomes
            // MySite, so the value cannot close the quotes that the callers wrap around it.
            return value == null ? value : value.Replace("\"", string.Empty);
        }
        /// <summary>
        /// Runs one appcmd.exe command line hidden and blocks until it exits; callers in
        /// RemoveSubApplication and RemoveApplicationPoolAndSite use it for each delete. If appcmd
        /// is in neither system folder the method returns silently. Only exceptions thrown while
        /// starting or waiting are caught; appcmd's exit code is not read.
        /// </summary>
        private void ProcessCall(string arguments)
        {
            string windowsSystemPath = Environment.GetEnvironmentVariable("windir");
            //Getting the IIS location
            string iisLocation = windowsSystemPath + "\\system32\\inetsrv\\appcmd.exe";
            Process p = new Process();
            // Looks in system32 first and falls back to sysWOW64, the reverse of the order used in
            // ConfigIIS and CreateApplicationPoolInIIS.
            if (!File.Exists(iisLocation))
            { iisLocation = windowsSystemPath + "\\sysWOW64\\inetsrv\\appcmd.exe"; if (!File.Exists(iisLocation)) { return; } }
            try
            {
                p.StartInfo.FileName = iisLocation;
                p.StartInfo.Arguments = arguments;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                // Changes the working directory for the whole process, so from here on relative
                // paths, including the WebConfigSwitcher.log file written by every catch block in
                // this class, resolve against the inetsrv folder.
                Environment.CurrentDirectory = Path.GetDirectoryName(p.StartInfo.FileName);
                p.Start();
                p.WaitForExit();
            }
            catch (Exception ex) 
           {
                // The first entry is written without leading blank lines; later entries are
                // appended with two line breaks in front. Each entry holds the time, the exception
                // message and a closing row of 65 asterisks.
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                // Records the failure for the rest of the program instead of rethrowing, so the
                // caller continues with the next command.
                Program.IsException = true;
            }
        }
        /// <summary>
        /// Remove site 
        /// </summary>
        /// <param name="siteName">Site Name</param>
        private void RemoveSite(string siteName)
        {
            try
            {
                // Uses the ServerManager API instead of appcmd, so the site name is not placed on
                // a command line and is not passed through SanitizeArgument. A missing site gives
                // null and nothing is changed; CommitChanges writes the removal to the IIS
                // configuration.
                ServerManager serverManager = new ServerManager();
                Site site = serverManager.Sites[siteName];
                if (site != null)
                {
                    serverManager.Sites.Remove(site);
                    serverManager.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                Program.IsException = true;
            }            
        }
        /// <summary>
        /// To remove Subapplicaion from IIS before uninstalling the application
        /// </summary>
        /// <param name="platform">Platform name</param>
        /// <param name="siteName">Site name where the subapplication exists</param>
        public void RemoveSubApplication(string platform,string siteName)
        {
            siteName = SanitizeArgument(siteName);
            // Platform names are compared after ToLower, so "JavaScript" matches too.
            // "fileformats" matches this block and the MVC and Web Forms blocks below, so it
            // deletes eleven applications; a name matching no block deletes nothing.
            if (platform.ToLower().Equals("javascript") || platform.ToLower().Equals("fileformats"))
            {
                // Each command deletes a path under the site, e.g. site name "Samples" gives:
                // delete app "Samples/sfjsthemestudio". A path that does not exist only makes
                // appcmd fail, which ProcessCall does not report.
                string[] remove_js_site_cmds = 
                {
                    "delete app \"" + siteName + "/sfjavascriptsamplebrowser\"",
                    "delete app \"" + siteName + "/sfangularjssamplebrowser\"",
                    "delete app \"" + siteName + "/sfaureliajssamplebrowser\"",
                    "delete app \"" + siteName + "/sfemberjssamplebrowser\"",
                    "delete app \"" + siteName + "/sfangularjs2samplebrowser\"",
                    "delete app \"" + siteName + "/sfreactjssamplebrowser\"",
                    "delete app \"" + siteName + "/sfjsthemestudio\"",
                    "delete app \"" + siteName + "/sftypescriptsamplebrowser\"",
                    "delete app \"" + siteName + "/sfionicjssamplebrowser\""
                };
                foreach (string delcmd in remove_js_site_cmds)
                {
                    this.ProcessCall(delcmd);
                }
            }
            // "javascript - ej2" is matched only here, so its five sample applications are never
            // removed for any other platform name.
            if (platform.ToLower().Equals("javascript - ej2"))
            {
                string[] remove_js2_site_cmds =
                {
                    "delete app \"" + siteName + "/sfej2angularsamplebrowser\"",
                    "delete app \"" + siteName + "/sfej2reactsamplebrowser\"",
                    "delete app \"" + siteName + "/sfej2typescriptsamplebrowser\"",
                    "delete app \"" + siteName + "/sfej2javascriptsamplebrowser\"",
                    "delete app \"" + siteName + "/sfej2samplebrowser\""
                };
                foreach (string delcmd in remove_js2_site_cmds)
                {
                    this.ProcessCall(delcmd);
                }
            }
            // Shared by "asp.net mvc" and "fileformats"; it removes the single MVC sample
            // application.
            if (platform.ToLower().Equals("asp.net mvc") || platform.ToLower().Equals("fileformats"))
            {
                string[] remove_ejmvc_site_cmds = 
                {
                    "delete app \"" + siteName + "/sfejmvcsamplebrowser\""
                };
                foreach (string delcmd in remove_ejmvc_site_cmds)
                {
                    this.ProcessCall(delcmd);
                }
            }
            // Shared by "asp.net" and "fileformats"; it removes the single Web Forms sample
            // application.
            if (platform.ToLower().Equals("asp.net") || platform.ToLower().Equals("fileformats"))
            {
                string[] remove_ejweb_site_cmds = 
                {
                    "delete app \"" + siteName + "/sfejwebsamplebrowser\""
                };
                foreach (string delcmd in remove_ejweb_site_cmds)
                {
                    this.ProcessCall(delcmd);
                }
            }
        }        
        /// <summary>
        /// Removes application pool and site
        /// </summary>
        /// <param name="platform">Platform name</param>
        /// <param name="applicationPoolName">Application Pool name</param>
        /// <param name="siteName">Site name</param>
        public void RemoveApplicationPoolAndSite(string platform, string applicationPoolName,string siteName)
        {
            // Only the pool name is sanitized because only it goes onto an appcmd command line;
            // the site name goes to RemoveSite, which uses ServerManager.
            applicationPoolName = SanitizeArgument(applicationPoolName);
            // Stays false unless the platform being removed is the last of the listed platforms
            // still installed, because the pool and site are shared by all of them.
            bool isDelete = false;
            if (platform.ToLower().Equals("javascript"))
            {
                // For "javascript" the pool and site are deleted only when none of MVC, Web Forms,
                // FileFormats and EJ2 is installed; if, for example, MVC is still installed,
                // isDelete stays false and nothing is removed.
                if ((Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetMVC) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetWebForms) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.FileFormats) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScriptEJ2) == false))
                {
                    isDelete = true;
                }
            }
            if (platform.ToLower().Equals("javascript - ej2"))
            {
                // For "javascript - ej2" the other four platforms (MVC, Web Forms, JavaScript,
                // FileFormats) must all be absent.
                if ((Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetMVC) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetWebForms) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScript) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.FileFormats) == false))
                {
                    isDelete = true;
                }
            }
            if (platform.ToLower().Equals("asp.net mvc"))
            {
                // For "asp.net mvc" the check covers Web Forms, JavaScript, EJ2 and FileFormats.
                if ((Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetWebForms) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScript) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScriptEJ2) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.FileFormats) == false))
                {
                    isDelete = true;
                }
            }
            if (platform.ToLower().Equals("asp.net"))
            {
                // For "asp.net" the check covers MVC, JavaScript, EJ2 and FileFormats.
                if ((Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetMVC) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScript) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScriptEJ2) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.FileFormats) == false))
                {
                    isDelete = true;
                }
            }
            if (platform.ToLower().Equals("fileformats"))
            {
                // Unlike the other branches, this one also requires FileFormats itself to be
                // reported as not installed, in addition to the other four platforms.
                if ((Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetMVC) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.ASPNetWebForms) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScriptEJ2) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.JavaScript) == false) && (Syncfusion.Install.Utils.EssentialStudio.IsPlatformInstalled(Syncfusion.Install.Utils.PlatformsName.FileFormats) == false))
                {
                    isDelete = true;
                }
            }
            // An unrecognized platform name leaves isDelete false, so nothing is deleted.
            if (isDelete)
            {
                // The pool is deleted through appcmd first and the site through ServerManager
                // after; neither step depends on the other succeeding.
                this.ProcessCall("delete apppool \"" + applicationPoolName + "\"");
                //Removing the sample browser website
                RemoveSite(siteName);
            }
        }       
        /// <summary>
        /// Creating subapplications for sample rendering in IIS
        /// </summary>
        /// <param name="platform">Platform name</param>
        /// <param name="applicationPoolName">Application Pool Name</param>
        /// <param name="siteName">Site name which includes subapplications</param>
        public void ConfigIIS(string platform, string applicationPoolName, string siteName)
        {
            // Both names are placed inside or beside quotes in every add app command below, so
            // quotes are stripped first.
            siteName = SanitizeArgument(siteName);
            applicationPoolName = SanitizeArgument(applicationPoolName);
            string windowsSystemPath = Environment.GetEnvironmentVariable("windir");
            //Getting the IIS location
            string iisLocation = windowsSystemPath + "\\sysWOW64\\inetsrv\\appcmd.exe";
            if (!System.IO.File.Exists(iisLocation))
            { iisLocation = windowsSystemPath + "\\system32\\inetsrv\\appcmd.exe"; if (!System.IO.File.Exists(iisLocation)) { return; } }
            // installpath is only used for the Theme Studio folder. The next two lines read the
            // same samples path, so javascriptsamplespath and ej2samplespath always start equal.
            string installpath = Syncfusion.Install.Utils.EssentialStudio.CurrentVersion.StudioPath;
            string javascriptsamplespath = Syncfusion.Install.Utils.EssentialStudio.CurrentVersion.SamplesPath;
            string ej2samplespath = Syncfusion.Install.Utils.EssentialStudio.CurrentVersion.SamplesPath;
            // Each flag records whether a folder exists on disk. Only folders found here get an
            // application below, so missing sample sets are skipped rather than failing.
            bool sample_web_exists = false; bool sample_angular_exists = false; bool sample_ember_exists = false; bool sample_aurelia_exists = false; bool sample_typescript_exists = false;
            bool sample_ionic_exists = false; bool sample_angular2_exists = false; bool sample_react_exists = false; bool sample_themestudio_exists = false; bool sample_ejservices_exists = false;
            bool sample_olap_exists = false; bool sample_ejmvc_exists = false; bool sample_ejmvc_io_exists = false; bool sample_ejweb_exists = false; bool sample_ejweb_io_exists = false;
            if (platform.ToLower().Equals("javascript") || platform.ToLower().Equals("fileformats"))
            {
                // For "fileformats" the samples sit one folder deeper, e.g. samples path C:\S\
                // gives C:\S\JavaScript\; for "javascript" the samples path is used as is.
                if(platform.ToLower().Equals("fileformats"))
                { sample_js_path = javascriptsamplespath + "JavaScript" +"\\"; }
                else
                { sample_js_path = javascriptsamplespath; }
                // The checks below resolve against sample_js_path, so for "fileformats" they look
                // inside the JavaScript subfolder.
                sample_web_exists = Directory.Exists(sample_js_path + "samples\\web");
                sample_angular_exists = Directory.Exists(sample_js_path + "angularjs app\\");
                sample_ember_exists = Directory.Exists(sample_js_path + "ember app\\dist\\");
                sample_aurelia_exists = Directory.Exists(sample_js_path + "aurelia app\\");
                sample_angular2_exists = Directory.Exists(sample_js_path + "angular app\\");
                sample_react_exists = Directory.Exists(sample_js_path + "reactjs app\\");
                sample_themestudio_exists = Directory.Exists(installpath + "Utilities\\Theme Studio\\");
                sample_typescript_exists = Directory.Exists(sample_js_path + "typescript app\\");
                sample_ionic_exists = Directory.Exists(sample_js_path + "ionic app\\");
                sample_ejservices_exists = Directory.Exists(sample_js_path + "ejservices");
                sample_olap_exists = Directory.Exists(sample_js_path + "samples\\web\\olapclient");
            }
            if (platform.ToLower().Equals("javascript - ej2"))
            {
                // Only the field is set here; the EJ2 application is added further down, when this
                // folder exists.
                sample_JS2_Path = ej2samplespath;
            }
            if (platform.ToLower().Equals("asp.net mvc") || platform.ToLower().Equals("fileformats"))
            {
                if (platform.ToLower().Equals("fileformats"))
                { sample_ejmvc_path = javascriptsamplespath +"ASP.NET MVC" +"\\"; }
                else
                { sample_ejmvc_path = javascriptsamplespath; }
                // Both the Web and the IO folders are checked; the MVC add step below prefers Web
                // when both exist.
                sample_ejmvc_exists =  Directory.Exists(sample_ejmvc_path + "samples\\web");
                sample_ejmvc_io_exists = Directory.Exists(sample_ejmvc_path + "samples\\IO");
            }
            if (platform.ToLower().Equals("asp.net") || platform.ToLower().Equals("fileformats"))
            {
                if (platform.ToLower().Equals("fileformats"))
                { sample_ejweb_path = javascriptsamplespath +"ASP.NET Web Forms"+"\\"; }
                else
                { sample_ejweb_path = javascriptsamplespath; }
                // The Web Forms step below also prefers samples\Web over samples\IO.
                sample_ejweb_exists = Directory.Exists(sample_ejweb_path + "samples\\Web");
                sample_ejweb_io_exists = Directory.Exists(sample_ejweb_path + "samples\\IO");
            }
            // Every add step replaces this Process with a fresh one, and none of these starts is
            // wrapped in try/catch, so a failure to start appcmd propagates to the caller. For
            // "fileformats" no add step below matches, so that platform only fills the path fields
            // and flags.
            Process p = new Process();
            // Every other JavaScript application is added only inside this block, so none of them
            // is created when samples\web is missing.
            if (sample_web_exists == true && platform.ToLower().Equals("javascript"))
            {
                p = new Process();
                p.StartInfo.FileName = iisLocation;
                // With site "Samples", samples path C:\S\ and pool P, the command is: add app
                // /site.name:"Samples" /path:/sfjavascriptsamplebrowser
                // /physicalPath:"C:\S\samples\web" /applicationPool:P. The pool name is not
                // quoted, so it must not contain spaces.
                p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfjavascriptsamplebrowser /physicalPath:\"" + javascriptsamplespath + "samples\\web\" /applicationPool:" + applicationPoolName;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.WaitForExit();

                if (sample_angular_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfangularjssamplebrowser /physicalPath:\"" + javascriptsamplespath + "angularjs app\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();

                }

                if (sample_ember_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfemberjssamplebrowser /physicalPath:\"" + javascriptsamplespath + "ember app\\dist\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }

                if (sample_aurelia_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfaureliajssamplebrowser /physicalPath:\"" + javascriptsamplespath + "aurelia app\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                    // Runs after the application exists and rewrites the app's index.html so its
                    // base href points at /sfaureliajssamplebrowser/ instead of the site root.
                    UpdateIISApplicationName(Path.Combine(sample_js_path, "aurelia app\\index.html"), "/sfaureliajssamplebrowser");
                }
                if (sample_angular2_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfangularjs2samplebrowser /physicalPath:\"" + javascriptsamplespath + "angular app\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                    // The Angular app receives the same index.html rewrite, for its own
                    // /sfangularjs2samplebrowser path.
                    UpdateIISApplicationName(Path.Combine(sample_js_path, "angular app\\index.html"), "/sfangularjs2samplebrowser");
                }
                if (sample_react_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfreactjssamplebrowser /physicalPath:\"" + javascriptsamplespath + "reactjs app\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }

                // Theme Studio lives under the install path, not the samples path, so its physical
                // path is built from installpath.
                if (sample_themestudio_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfjsthemestudio /physicalPath:\"" + installpath + "Utilities\\Theme Studio\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }

                if (sample_typescript_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sftypescriptsamplebrowser /physicalPath:\"" + javascriptsamplespath + "typescript app\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
                if (sample_ionic_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfionicjssamplebrowser /physicalPath:\"" + javascriptsamplespath + "ionic app\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
                if(sample_ejservices_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfejservicesjssamplebrowser /physicalPath:\"" + javascriptsamplespath + "ejservices\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
                // This application is nested under /sfjavascriptsamplebrowser, which the start of
                // this block creates. It therefore has to be added last, after its parent exists.
                if (sample_olap_exists == true)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfjavascriptsamplebrowser/sfolapclientjssamplebrowser /physicalPath:\"" + javascriptsamplespath + "samples\\web\\olapclient\" /applicationPool:" + applicationPoolName;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
            }
            if (Directory.Exists(sample_JS2_Path) && platform.ToLower().Equals("javascript - ej2"))
            {
                p = new Process();
                p.StartInfo.FileName = iisLocation;
                // The trailing backslash is trimmed because a backslash right before the closing
                // quote would escape it on the command line; e.g. C:\S\ becomes "C:\S".
                p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfej2samplebrowser /physicalPath:\"" + sample_JS2_Path.TrimEnd('\\') + "\" /applicationPool:" + applicationPoolName;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.WaitForExit();
            }
            if (platform.ToLower().Equals("asp.net mvc"))
            {
                // One application is created when either folder exists, and the Web folder wins if
                // both do. If neither exists, no command runs.
                if (sample_ejmvc_exists || sample_ejmvc_io_exists)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    if (sample_ejmvc_exists == true)
                    {
                        p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfejmvcsamplebrowser /physicalPath:\"" + javascriptsamplespath + "samples\\web\" /applicationPool:" + applicationPoolName;
                    }
                    else if (sample_ejmvc_io_exists == true)
                    {
                        p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfejmvcsamplebrowser /physicalPath:\"" + javascriptsamplespath + "samples\\IO\" /applicationPool:" + applicationPoolName;
                    }
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
            }
            // Same choice as the MVC step: samples\Web first, samples\IO second, a single
            // /sfejwebsamplebrowser application either way.
            if (platform.ToLower().Equals("asp.net"))
            {
                if (sample_ejweb_exists || sample_ejweb_io_exists)
                {
                    p = new Process();
                    p.StartInfo.FileName = iisLocation;
                    if (sample_ejweb_exists == true)
                    {
                        p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfejwebsamplebrowser /physicalPath:\"" + javascriptsamplespath + "samples\\Web\" /applicationPool:" + applicationPoolName;
                    }
                    else if (sample_ejweb_io_exists == true)
                    {
                        p.StartInfo.Arguments = "add app /site.name:\"" + siteName + "\" /path:/sfejwebsamplebrowser /physicalPath:\"" + javascriptsamplespath + "samples\\IO\" /applicationPool:" + applicationPoolName;
                    }
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
            }
        }
        /// <summary>
        /// To register ASP.NET in IIS
        /// </summary>
        public void ASPIIS()
        {
            // Chooses the newest framework reported as installed (4.0, then 3.5, then 2.0) and
            // derives aspnet_regiis.exe from that framework's MSBuild path.
            Process _process = new Process();
            string Msbuildpath = string.Empty;
            if (Syncfusion.Install.Utils.Framework.IsFramework40Installed)
            {
                Msbuildpath = Syncfusion.Install.Utils.Framework.MSBuild40;
                // string.Replace is case-sensitive, so only the exact spelling Msbuild.exe is
                // swapped; any other casing leaves the MSBuild path unchanged.
                Msbuildpath = Msbuildpath.Replace("Msbuild.exe", "aspnet_regiis.exe");
            }
            else if (Syncfusion.Install.Utils.Framework.IsFramework35Installed)
            {
                Msbuildpath = Syncfusion.Install.Utils.Framework.MSBuild35;
                Msbuildpath = Msbuildpath.Replace("Msbuild.exe", "aspnet_regiis.exe");
            }
            else if (Syncfusion.Install.Utils.Framework.IsFramework20Installed)
            {
                Msbuildpath = Syncfusion.Install.Utils.Framework.MSBuild20;
                Msbuildpath = Msbuildpath.Replace("Msbuild.exe", "aspnet_regiis.exe");
            }
            // If no framework matched, FileName stays empty, Start throws, and the exception is
            // logged and flagged instead of propagating.
            try
            {
                _process.StartInfo.FileName = Msbuildpath;
                _process.StartInfo.Arguments = "-iru";
                _process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                _process.StartInfo.UseShellExecute = false;
                _process.StartInfo.CreateNoWindow = true;
                _process.Start();
                _process.WaitForExit();
            }
            catch (Exception ex) 
            {
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                Program.IsException = true;
            }
        }
        /// <summary>
        /// Runs aspnet_regiis.exe from the v4.0.30319 framework folder; if that file is absent the
        /// method returns without logging anything.
        /// </summary>
        public void ReRegisterASPVersion()
        {
            Process _process = new Process();
            string OSProcessor = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string windowsSystemPath = Environment.GetEnvironmentVariable("windir");
            string iisLocation = string.Empty;
            string arguments = "-iru";
            // A PROCESSOR_ARCHITECTURE of exactly "x86" selects the Framework64 folder; any other
            // value, including null, selects the Framework folder.
            if (OSProcessor == "x86")
            { iisLocation = windowsSystemPath + "\\Microsoft.NET\\Framework64\\v4.0.30319\\aspnet_regiis.exe"; }
            else
            { iisLocation = windowsSystemPath + "\\Microsoft.NET\\Framework\\v4.0.30319\\aspnet_regiis.exe"; }
            if (!File.Exists(iisLocation)) { return;}
            try
            {
                _process.StartInfo.FileName = iisLocation;
                _process.StartInfo.Arguments = arguments;
                _process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                _process.StartInfo.UseShellExecute = false;
                _process.StartInfo.CreateNoWindow = true;
                _process.Start();
                _process.WaitForExit();
            }
            catch(Exception ex)
            {
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                Program.IsException = true;
            }
        }
        public void CreateApplicationPoolInIIS(string applicationPoolName)
        {
            // Quotes are stripped, but the name is inserted unquoted after /name:, so a name with
            // a space would split into two arguments.
            applicationPoolName = SanitizeArgument(applicationPoolName);
            try
            {
                string windowsSystemPath = Environment.GetEnvironmentVariable("windir");
                // Same lookup order as ConfigIIS: sysWOW64, then system32, and a silent return if
                // appcmd.exe is in neither.
                string iisLocation = windowsSystemPath + "\\sysWOW64\\inetsrv\\appcmd.exe";
                if (!System.IO.File.Exists(iisLocation))
                { iisLocation = windowsSystemPath + "\\system32\\inetsrv\\appcmd.exe";if (!System.IO.File.Exists(iisLocation)) { return; } }
                Process p = new Process();
                p.StartInfo.FileName = iisLocation;
                // The pool runs under LocalSystem with the integrated pipeline and the v4.0
                // runtime, and allows 32-bit applications on 64-bit Windows.
                p.StartInfo.Arguments = "add apppool /name:" + applicationPoolName + " /managedPipelineMode:Integrated /processModel.identityType:LocalSystem /managedRunTimeVersion:v4.0 /enable32BitAppOnWin64:true";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.WaitForExit();
            }
            catch (Exception ex)
            {
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
            }
        }
        /// <summary>
        /// Creates a site in Local Host for rendering sample browser samples
        /// </summary>
        /// <param name="portNumber">Gets the port number available to deploy the website</param>
        /// <param name="samplespath">Samples folder path</param>
        /// <param name="studioVersion">studio version</param>
        public void CreateWebsiteInIIS(string portNumber,string samplespath,string studioVersion)
        {
            try
            {
                ServerManager serverManager = new ServerManager();
                // The name depends only on the version, e.g. studioVersion "abc" gives
                // SyncfusionSamples_abc, so repeated calls for one version refer to the same site.
                string siteName = "SyncfusionSamples" + "_" + studioVersion;
                Site newSite = serverManager.Sites[siteName];
                // An existing site with this name is left untouched, including its port and
                // physical path, so repeated calls do not fail or create duplicates.
                if (newSite == null)
                {
                    // The binding listens on all addresses with no host name, e.g. portNumber
                    // "8080" gives "*:8080:". The port is not checked here, so a port already in
                    // use is not detected before commit.
                    Site site = serverManager.Sites.Add(siteName, "http", ("*:" + portNumber + ":"), samplespath);
                    // New applications in the site default to a pool named the same way as the
                    // site; that pool is not created here, so it must be created separately, for
                    // example through CreateApplicationPoolInIIS.
                    site.ApplicationDefaults.ApplicationPoolName = "SyncfusionSamples" + "_" + studioVersion;
                    serverManager.CommitChanges();
                }
            }
            catch (Exception ex)
            {
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                Program.IsException = true;
            }
        }
        /// <summary>
        /// To update the application name for assigning correct url paths in a sample's index page
        /// </summary>
        /// <param name="samplePath">sample path to update</param>
        /// <param name="iisApplicationName">IIS application name to assign</param>
        internal void UpdateIISApplicationName(string samplePath, string iisApplicationName)
        {
            try
            {
                // Reads the whole file, replaces every href="/" with the application path, e.g.
                // "/sfaureliajssamplebrowser" gives href="/sfaureliajssamplebrowser/", and writes
                // it back. Running it again finds no href="/" left and changes nothing.
                string apppath = File.ReadAllText(samplePath);
                string apiURLKeyword = "href=\"" + iisApplicationName + "/\"";
                string apiURLValue = apppath.Replace("href=\"/\"", apiURLKeyword);
                File.WriteAllText(samplePath, apiURLValue);
            }
            catch (Exception ex)
            {
                if (File.Exists("WebConfigSwitcher.log"))
                {
                    File.AppendAllText("WebConfigSwitcher.log", "\r\n\r\nDate Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
                else
                {
                    File.WriteAllText("WebConfigSwitcher.log", "Date Time : " + DateTime.Now.ToString() + "\r\n\r\nError Details : " + ex.Message.ToString() + "\r\n\r\n" + new String('*', 65));
                }
            }
        }
    }
}
