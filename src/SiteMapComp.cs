/*
 * Keeps one sitemap XML file per sitemap type under ConfigComp.AppPath and edits it in place. Each
 * public method loads the whole file, finds url entries by comparing their loc text with
 * ConfigComp.AppUrl plus a relative location, changes the document and writes it back.
 * GetSiteMapPath recreates a missing file as an empty urlset before it is loaded, and Generate
 * rebuilds a file from scratch with the provider SiteMapProviderFactory returns.
 */
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Helpers;
using LiteBlog.Components.Enums;
using LiteBlog.Components.SiteMap;
using LiteBlog.XmlLayer.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace LiteBlog.Components
{
    public class SiteMapComp : ISiteMapComp
    {
        /// <summary>
        /// Filled with the lowercased type name, so SiteMapType.Category gives
        /// "sitemap-category.xml".
        /// </summary>
        private static readonly string SiteMapFileName = "sitemap-{0}.xml";
        private static readonly string DateTimeFormat = "yyyy-MM-dd";

        private static readonly string SiteMapXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                                                        "<urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\"></urlset>";

        private static readonly string SiteMapNamespace = "http://www.sitemaps.org/schemas/sitemap/0.9";

        /// <summary>
        /// These names carry the sitemap namespace; the file's elements live in that namespace, so
        /// unqualified names would match nothing.
        /// </summary>
        private XName urlName, locName, freqName, modName, priorityName;

        public SiteMapComp()
        {
            urlName = XName.Get("url", SiteMapNamespace);
            locName = XName.Get("loc", SiteMapNamespace);
            modName = XName.Get("lastmod", SiteMapNamespace);
            freqName = XName.Get("changefreq", SiteMapNamespace);
            priorityName = XName.Get("priority", SiteMapNamespace);
        }

        public CategoryComp CategoryComponent { get; set; }
        public BlogComp BlogComponent { get; set; }
        public PageComp PageComponent { get; set; }

        [Resolve("BlogComponent")]
        [Resolve("PageComponent")]
        [Resolve("CategoryComponent")]
        public bool Generate(SiteMapType type)
        {
            // Sitemap delete
            string path = GetSiteMapPath(type);
            // After the delete, the first Add goes through GetSiteMapPath and starts from an empty
            // urlset; with no items the file stays deleted until a later call recreates it.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            ISiteMapProvider provider = SiteMapProviderFactory.GetProvider(this, type);
            List<SiteMapUrl> items = provider.GetSiteMapItems();

            bool result = true;
            foreach (SiteMapUrl item in items)
            {
                // Every item is added; the result is false when any add reports false.
                result = Add(type, item) && result;
            }

            return result;
        }

        public bool Add(SiteMapType type, SiteMapUrl url)
        {
            XDocument doc = GetSiteMap(type);

            string location = GetEncodedLocation(url.Location);

            // check the element existance, if already exist do not add
            XElement element = doc.Root.Elements(urlName).SingleOrDefault(elem => ((string)elem.Element(locName)) == location);
            bool exists = element != null;

            if (!exists)
            {
                // Pages and posts are marked monthly, categories and tags daily.
                string changeFrequency = (type == SiteMapType.Page || type == SiteMapType.Post) ? "monthly" : "daily";


                // lastmod uses the yyyy-MM-dd format, so only the date part is kept; priority uses
                // float.ToString, so 1f is written as "1".
                element = new XElement(urlName, new XElement(locName, location), new XElement(modName, url.LastModifiedTime.ToString(DateTimeFormat)), 
                                        new XElement(freqName, changeFrequency), new XElement(priorityName, url.Priority.ToString()));

                // New entries go to the top of the file, ahead of existing ones.
                doc.Root.AddFirst(element);

                XmlHelper.Save(doc, GetSiteMapPath(type));
            }

            // True only when a new entry was added; an existing location leaves the file
            // untouched.
            return !exists;
        }

        public bool Update(SiteMapType type, SiteMapUrl url)
        {
            XDocument doc = GetSiteMap(type);

            // check the element existance, if not present then no need to update
            XElement element = doc.Root.Elements(urlName).SingleOrDefault(elem => ((string)elem.Element(locName)) == GetEncodedLocation(url.Location));

            if (element != null)
            {
                // Only lastmod and priority change; loc and changefreq stay as first written.
                // Entries made by Add always have both child elements.
                element.Element(modName).Value = url.LastModifiedTime.ToString(DateTimeFormat);
                element.Element(priorityName).Value = url.Priority.ToString();

                XmlHelper.Save(doc, GetSiteMapPath(type));
            }

            return element != null;
        }

        public bool UpdateUrl(SiteMapType type, string oldUrl, string newUrl)
        {
            XDocument doc = GetSiteMap(type);
            XElement element = doc.Root.Elements(urlName).SingleOrDefault(elem => ((string)elem.Element(locName)) == GetEncodedLocation(oldUrl));

            // Renames the entry's location and stamps it with today's UTC date; nothing is saved
            // when oldUrl has no entry.
            if (element != null)
            {
                element.Element(modName).Value = DateTime.UtcNow.ToString(DateTimeFormat);
                element.Element(locName).Value = GetEncodedLocation(newUrl);

                XmlHelper.Save(doc, GetSiteMapPath(type));
            }

            return element != null;
        }

        public bool Delete(SiteMapType type, string location)
        {
            XDocument doc = GetSiteMap(type);

            // location is the relative path; the AppUrl prefix is added before comparing.
            XElement element = doc.Root.Elements(urlName).SingleOrDefault(elem => ((string)elem.Element(locName)) == GetEncodedLocation(location));

            if (element != null)
            {
                element.Remove();

                XmlHelper.Save(doc, GetSiteMapPath(type));
            }

            return element != null;
        }

        private XDocument GetSiteMap(SiteMapType type)
        {
            return XDocument.Load(GetSiteMapPath(type));
        }

        /// <summary>
        /// Returns Full physical path
        /// </summary>
        private string GetSiteMapPath(SiteMapType type)
        {
            // Calling this also creates the file, so even read paths write an empty sitemap when
            // it is missing.
            string siteMapFileName = string.Format(SiteMapFileName, type.ToString().ToLower());
            string path = Path.Combine(ConfigComp.AppPath, siteMapFileName);

            if (!File.Exists(path))
            {
                XDocument root = XDocument.Parse(SiteMapXml);
                XmlHelper.Save(root, path);
            }

            return path;
        }

        private string GetEncodedLocation(string location)
        {
            // Plain concatenation: "/Page/About" becomes ConfigComp.AppUrl followed by
            // "/Page/About".
            return ConfigComp.AppUrl + location;
        }
    }
}
