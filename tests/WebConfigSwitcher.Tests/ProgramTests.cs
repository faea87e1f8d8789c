/*
 * Runs the built WebConfigSwitcher.dll through dotnet as a child process and checks the sample
 * files it rewrites, its exit code and output, and the files the tests read under a per-test fake
 * windir. The process gets its settings only from environment variables, which the
 * Syncfusion.Install.Utils stub reads by member name. Each test instance builds its own temporary
 * root in the constructor and deletes it in Dispose. A test first adds variables and lays sample
 * files, then calls Run, then asserts. The variables are copied into the child only when Run
 * starts, so a change made after a Run affects only later runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace WebConfigSwitcher.Tests
{
    /// <summary>
    /// Starts the built WebConfigSwitcher as the installer does, each test in its own folder with its own windir, samples and variables
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Version and SiteName make up the site, application pool and path names that the IIS
        /// tests expect in the recorded commands.
        /// </summary>
        private const string Version = "16.1.0.24";
        private const string SiteName = "SyncfusionSamples_" + Version;
        /// <summary>
        /// The 32-digit "N" Guid gives every instance a distinct folder, and xUnit creates one
        /// instance per test, so tests never share files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "WebConfigSwitcher." + Guid.NewGuid().ToString("N"));
        private readonly string work;
        private readonly string windir;
        private readonly string samples;
        private readonly string studio;
        private readonly Dictionary<string, string> variables;

        /// <summary>
        /// samples, studio and windir end in "/" because the helpers join names by plain string
        /// concatenation.
        /// </summary>
        public ProgramTests()
        {
            work = Directory.CreateDirectory(Path.Combine(root, "work")).FullName;
            samples = Directory.CreateDirectory(Path.Combine(root, "samples")).FullName + "/";
            studio = Directory.CreateDirectory(Path.Combine(root, "studio")).FullName + "/";
            windir = Path.Combine(root, "windir") + "/";
            // ConfigLocation.xml goes into the working folder that Run uses for the child;
            // FailureIsLoggedWithExitCodeOne deletes it again to force an error.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "ConfigLocation.xml"), Path.Combine(work, "ConfigLocation.xml"));
            // windir is not created here; its path is passed to windir.sh, and the constructor
            // waits for the script to exit so that no test starts before it is done.
            Process.Start("sh", new[] { Path.Combine(AppContext.BaseDirectory, "windir.sh"), windir }).WaitForExit();
            variables = new Dictionary<string, string>
            {
                { "windir", windir },
                { "SamplesPath", samples },
                { "StudioPath", studio },
                { "IsFramework40Installed", "true" },
                { "MSBuild40", windir + "\\Microsoft.NET\\Framework\\v4.0.30319\\Msbuild.exe" },
                { "IISPortNo", "8080" }
            };
        }

        /// <summary>
        /// Deletes the whole root recursively, so every file a run wrote under work, samples,
        /// studio or windir goes with it.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The child runs in work, where the failure test later finds WebConfigSwitcher.log, and
        /// its standard output is captured for the message tests.
        /// </summary>
        private int Run(out string output, params string[] arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { WorkingDirectory = work, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "WebConfigSwitcher.dll"));
            foreach (string argument in arguments)
            {
                start.ArgumentList.Add(argument);
            }
            // ProcessStartInfo.Environment starts as a copy of this process's environment, so
            // these entries add to or override it for this child only.
            foreach (KeyValuePair<string, string> variable in variables)
            {
                start.Environment[variable.Key] = variable.Value;
            }
            using (Process process = Process.Start(start))
            {
                // Standard output is read to the end before WaitForExit; waiting first could block
                // if the child filled the pipe buffer.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private int Run(params string[] arguments)
        {
            return Run(out _, arguments);
        }

        private void Lay(string name, string text)
        {
            File.WriteAllText(samples + name, text);
        }

        private string Read(string name)
        {
            return File.ReadAllText(samples + name);
        }

        private string ApplicationHost()
        {
            return File.ReadAllText(windir + "\\system32\\inetsrv\\config\\applicationHost.config");
        }

        [Fact]
        public void ConfigureAspNetMvcSwitchesWebConfigToMvc5()
        {
            variables["IsVS2013Installed"] = "true";
            // On Unix a backslash is an ordinary file name character and only "/" separates
            // folders, so "samples\web" is one folder name and these backslash names match the
            // program's Windows-style paths as text.
            Directory.CreateDirectory(samples + "samples\\web");
            Lay("samples\\web\\Web_mvc5.config", "<configuration>mvc5</configuration>");
            Lay("samples\\web\\Views\\Web_mvc5.config", "<configuration>views</configuration>");

            Assert.Equal(0, Run("configure", "asp.net mvc", Version));

            Assert.Equal("<configuration>mvc5</configuration>", Read("samples\\web\\Web.config"));
            Assert.Equal("<configuration>views</configuration>", Read("samples\\web\\Views\\Web.config"));
        }

        [Fact]
        public void ConfigureAspNetTakesVisualStudio2015Files()
        {
            variables["IsVS2015Installed"] = "true";
            Directory.CreateDirectory(samples + "samples\\Web");
            Directory.CreateDirectory(samples + "samples\\Web\\bin_2015");
            Directory.CreateDirectory(samples + "samples\\Web\\bin_2010");
            Lay("samples\\Web\\Web_2015.config", "<configuration>2015</configuration>");
            Lay("samples\\Web\\Web_2010.config", "<configuration>2010</configuration>");
            // The "/" here does separate, putting the dll inside the folder named
            // "samples\Web\bin_2015".
            Lay("samples\\Web\\bin_2015/Syncfusion.EJ.dll", "2015");
            Lay("samples\\Web\\bin_2010/Syncfusion.EJ.dll", "2010");

            // With IsVS2015Installed set, the 2015 config and bin files are expected to win over
            // the 2010 ones.
            Assert.Equal(0, Run("configure", "asp.net", Version));

            Assert.Equal("<configuration>2015</configuration>", Read("samples\\Web\\Web.config"));
            Assert.Equal("2015", Read("samples\\Web\\bin/Syncfusion.EJ.dll"));
        }

        [Fact]
        public void ConfigureJavaScriptWithoutIisPointsUrlsAtFiles()
        {
            // Framework40Version 4.5.2 should turn the FrameWork appSetting from 4.0 into 4.5.
            variables["Framework40Version"] = "4.5.2";
            Directory.CreateDirectory(samples + "samples\\web");
            Directory.CreateDirectory(samples + "samples\\web\\bin_2010");
            Directory.CreateDirectory(samples + "ejservices");
            Lay("samples\\web\\otherProducts.js", "window.essentialJsUrl = \"http://old/\";");
            Lay("samples\\web\\Web_2010.config", "<configuration><appSettings><add key=\"FrameWork\" value=\"4.0\" /></appSettings></configuration>");
            Lay("samples\\web\\bin_2010/Syncfusion.EJ.dll", "dll");
            File.WriteAllText(studio + "Utilities\\Theme Studio\\scripts\\jsondata.js", "window.baseurl = \"http://old/\";");

            Assert.Equal(0, Run("configure", "javascript", Version));

            Assert.Equal("window.essentialJsUrl = \"file:///" + samples + "JavaScript/samples/web/default.htm\";", Read("samples\\web\\otherProducts.js"));
            // The rewritten jsondata.js is expected to begin with a newline.
            Assert.Equal("\nwindow.baseurl = \"file:///" + studio + "Utilities/Theme Studio/index.html\";", File.ReadAllText(studio + "Utilities\\Theme Studio\\scripts\\jsondata.js"));
            Assert.Contains("<add key=\"FrameWork\" value=\"4.5\" />", Read("samples\\web\\Web.config"));
            // No IsVS variable is set in this test, and the 2010 bin files are expected to be
            // used.
            Assert.Equal("dll", Read("samples\\web\\bin/Syncfusion.EJ.dll"));
        }

        [Fact]
        public void ConfigureWithIisCreatesPoolSiteAndSubApplications()
        {
            variables["IsIIS75Installed"] = "true";
            variables["IsVS2015Installed"] = "true";
            Directory.CreateDirectory(samples + "samples\\web");
            Directory.CreateDirectory(samples + "aurelia app\\");
            Lay("samples\\web\\otherProducts.js", "window.essentialJsUrl = \"http://old/\";");
            Lay("aurelia app\\index.html", "<base href=\"/\">");

            Assert.Equal(0, Run("configure", "javascript", Version));

            string calls = File.ReadAllText(windir + "calls.log");
            // The recorded calls must begin with aspnet_regiis -iru and the removal of the old
            // application, and must also end with aspnet_regiis -iru.
            Assert.StartsWith("aspnet_regiis.exe -iru\nappcmd.exe delete app " + SiteName + "/sfjavascriptsamplebrowser\n", calls);
            Assert.Contains("\nappcmd.exe add apppool /name:" + SiteName + " /managedPipelineMode:Integrated", calls);
            Assert.Contains("\nappcmd.exe add app /site.name:" + SiteName + " /path:/sfjavascriptsamplebrowser /physicalPath:" + samples + "samples\\web /applicationPool:" + SiteName + "\n", calls);
            Assert.Contains("\nappcmd.exe add app /site.name:" + SiteName + " /path:/sfaureliajssamplebrowser ", calls);
            Assert.EndsWith("\naspnet_regiis.exe -iru\n", calls);
            Assert.Contains("<site name=\"" + SiteName + "\">", ApplicationHost());
            Assert.Contains("bindingInformation=\"*:8080:\"", ApplicationHost());
            Assert.Contains("<applicationDefaults applicationPool=\"" + SiteName + "\" />", ApplicationHost());
            // The Aurelia base href is expected to be rewritten to the application path under the
            // site.
            Assert.Equal("<base href=\"/sfaureliajssamplebrowser/\">", Read("aurelia app\\index.html"));
            Assert.Equal("window.essentialJsUrl = \"http://localhost:8080/sfjavascriptsamplebrowser/\";", Read("samples\\web\\otherProducts.js"));
        }

        /// <summary>
        /// The stub's IsPlatformInstalled splits InstalledPlatforms on commas and trims each name:
        /// "" gives one empty name that matches nothing, so the pool and site go;
        /// "ASPNetMVC,JavaScript" names other platforms, so they stay.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("ASPNetMVC,JavaScript", false)]
        public void RemoveDeletesPoolAndSiteOnlyWhenNoOtherPlatformIsInstalled(string installedPlatforms, bool deleted)
        {
            variables["IsIIS75Installed"] = "true";
            variables["IsVS2015Installed"] = "true";
            Assert.Equal(0, Run("configure", "asp.net", Version));
            // Deleting calls.log after configure leaves only what the remove run records for the
            // assertions below.
            File.Delete(windir + "calls.log");
            // Set after the configure run, so only the remove run sees it.
            variables["InstalledPlatforms"] = installedPlatforms;

            Assert.Equal(0, Run("remove", "asp.net", Version));

            string calls = File.ReadAllText(windir + "calls.log");
            Assert.StartsWith("aspnet_regiis.exe -iru\nappcmd.exe delete app " + SiteName + "/sfejwebsamplebrowser\n", calls);
            Assert.Equal(deleted, calls.Contains("\nappcmd.exe delete apppool " + SiteName + "\n"));
            Assert.Equal(!deleted, ApplicationHost().Contains("<site name=\"" + SiteName + "\">"));
        }

        [Fact]
        public void WrongNumberOfArgumentsIsRefused()
        {
            string output;
            // A missing version argument is still expected to exit with 0, print the message on
            // standard output and leave no calls.log.
            Assert.Equal(0, Run(out output, "configure", "javascript"));

            Assert.Equal("Please Pass the Correct number of arguments", output.Trim());
            Assert.False(File.Exists(windir + "calls.log"));
        }

        [Fact]
        public void FailureIsLoggedWithExitCodeOne()
        {
            File.Delete(Path.Combine(work, "ConfigLocation.xml"));

            // Without ConfigLocation.xml in the working folder the run must exit with 1 and write
            // the error, naming that file, to WebConfigSwitcher.log.
            Assert.Equal(1, Run("configure", "javascript", Version));

            string log = File.ReadAllText(Path.Combine(work, "WebConfigSwitcher.log"));
            Assert.Contains("Error Details : ", log);
            Assert.Contains("ConfigLocation.xml", log);
        }
    }
}
