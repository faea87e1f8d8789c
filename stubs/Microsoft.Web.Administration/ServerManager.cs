// Stand-in for Microsoft.Web.Administration, IIS's management API. IIS is not on this machine: like IIS,
// it keeps the sites in one XML file, windir\system32\inetsrv\config\applicationHost.config.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// Loads the sites from applicationHost.config and writes them back
    /// </summary>
    public class ServerManager
    {
        private readonly string configPath = Environment.GetEnvironmentVariable("windir") + "\\system32\\inetsrv\\config\\applicationHost.config";
        private readonly XDocument document;

        public ServerManager()
        {
            if (File.Exists(configPath))
            {
                document = XDocument.Load(configPath);
            }
            else
            {
                document = new XDocument(new XElement("configuration", new XElement("system.applicationHost", new XElement("sites"))));
            }
            Sites = new SiteCollection(document.Root.Element("system.applicationHost").Element("sites"));
        }

        public SiteCollection Sites { get; private set; }

        public void CommitChanges()
        {
            document.Save(configPath);
        }
    }

    public class SiteCollection
    {
        private readonly XElement sites;

        internal SiteCollection(XElement sites)
        {
            this.sites = sites;
        }

        /// <summary>
        /// The site of that name, or null
        /// </summary>
        public Site this[string name]
        {
            get
            {
                XElement site = sites.Elements("site").FirstOrDefault(element => (string)element.Attribute("name") == name);
                return site == null ? null : new Site(site);
            }
        }

        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            XElement site = new XElement("site", new XAttribute("name", name),
                new XElement("application", new XAttribute("path", "/"),
                    new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath))),
                new XElement("bindings",
                    new XElement("binding", new XAttribute("protocol", bindingProtocol), new XAttribute("bindingInformation", bindingInformation))),
                new XElement("applicationDefaults"));
            sites.Add(site);
            return new Site(site);
        }

        public void Remove(Site site)
        {
            site.Element.Remove();
        }
    }

    public class Site
    {
        internal XElement Element { get; private set; }

        internal Site(XElement element)
        {
            Element = element;
            ApplicationDefaults = new ApplicationDefaults(element.Element("applicationDefaults"));
        }

        /// <summary>
        /// Of a real Site's members, such as its name, bindings and applications, this stub exposes
        /// only ApplicationDefaults.
        /// </summary>
        public ApplicationDefaults ApplicationDefaults { get; private set; }
    }

    public class ApplicationDefaults
    {
        private readonly XElement element;

        internal ApplicationDefaults(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// This stub only sets the value, writing the applicationPool attribute of the site's
        /// applicationDefaults element, while the library's property can also be read.
        /// </summary>
        public string ApplicationPoolName
        {
            set { element.SetAttributeValue("applicationPool", value); }
        }
    }
}
