/*
 * Tests SiteMapComp's entry operations against the tag sitemap, and DocumentComp's naming, cloning
 * and removal of files in the document folder. Each test runs in WebSite.Run and checks results on
 * disk, either by parsing the sitemap XML in the sitemaps.org namespace or by reading files
 * directly.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Components;
using LiteBlog.Components.Enums;
using Xunit;

namespace LiteBlog.Tests
{
    public class SiteMapAndDocumentTests
    {
        [Fact]
        public void SiteMapAddsUpdatesMovesAndDeletesEntries()
        {
            WebSite.Run(() =>
            {
                SiteMapComp siteMap = ComponentFactory.SiteMapComponent;
                string path = Path.Combine(ConfigComp.AppPath, "sitemap-tag.xml");
                XNamespace ns = "http://www.sitemaps.org/schemas/sitemap/0.9";

                // Add returns true when it writes a new entry. For a location already present it
                // returns false and leaves the file unchanged, byte for byte.
                Assert.True(siteMap.Add(SiteMapType.Tag, new SiteMapUrl { Location = "/Tag/a" }));
                string written = File.ReadAllText(path);
                Assert.False(siteMap.Add(SiteMapType.Tag, new SiteMapUrl { Location = "/Tag/a" }));
                Assert.Equal(written, File.ReadAllText(path));

                // Update sets an existing entry's priority, and UpdateUrl moves its location. The
                // stored loc is the location prefixed with ConfigComp.AppUrl.
                Assert.True(siteMap.Update(SiteMapType.Tag, new SiteMapUrl { Location = "/Tag/a", Priority = 0.8f }));
                Assert.True(siteMap.UpdateUrl(SiteMapType.Tag, "/Tag/a", "/Tag/b"));
                XElement url = XDocument.Load(path).Root.Elements(ns + "url").Single();
                Assert.Equal(ConfigComp.AppUrl + "/Tag/b", (string)url.Element(ns + "loc"));
                Assert.StartsWith("0.8", (string)url.Element(ns + "priority"));

                // Updating a location that is no longer present returns false.
                Assert.False(siteMap.Update(SiteMapType.Tag, new SiteMapUrl { Location = "/Tag/a" }));
                Assert.True(siteMap.Delete(SiteMapType.Tag, "/Tag/b"));
                Assert.Empty(XDocument.Load(path).Root.Elements());
            });
        }

        [Fact]
        public void DocumentsGetFreeNamesCloneAndStayInTheirFolder()
        {
            WebSite.Run(() =>
            {
                DocumentComp documents = ComponentFactory.DocumentComponent;
                string folder = ComponentFactory.ConfigComponent.DocumentPath;

                // GetNew picks a free name by appending -1, -2 and so on before the extension. A
                // name counts as taken only once a file exists, so each file is written before
                // asking again.
                Document first = documents.GetNew("r.pdf");
                File.WriteAllText(first.PhysicalPath, "one");
                Assert.EndsWith("/Docs/r.pdf", first.VirtualPath);
                Document second = documents.GetNew("r.pdf");
                Assert.EndsWith("/Docs/r-1.pdf", second.VirtualPath);
                File.WriteAllText(second.PhysicalPath, "two");
                Assert.EndsWith("r-2.pdf", documents.GetNew("r.pdf").VirtualPath);

                // Clone copies r.pdf into the next free name, r-2.pdf, and returns false when the
                // source is missing.
                Assert.True(documents.Clone("r.pdf"));
                Assert.Equal("one", File.ReadAllText(Path.Combine(folder, "r-2.pdf")));
                Assert.False(documents.Clone("missing.pdf"));

                File.WriteAllText(Path.Combine(folder, "..", "App_Data", "keep.txt"), "");
                // Paths that lead out of the document folder are refused: Remove and Clone return
                // false, and keep.txt stays in place.
                Assert.False(documents.Remove("../App_Data/keep.txt"));
                Assert.False(documents.Clone("../App_Data/keep.txt"));
                Assert.True(File.Exists(Path.Combine(folder, "..", "App_Data", "keep.txt")));
                Assert.True(documents.Remove("r-1.pdf"));
                Assert.False(File.Exists(Path.Combine(folder, "r-1.pdf")));
            });
        }
    }
}
