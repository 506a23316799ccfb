// The README's example: hosts a fresh copy of the shipped site folder in an ASP.NET application,
// takes the components from the start code, publishes a post in a new category and prints the
// feed's RSS.
using System;
using System.IO;
using System.ServiceModel.Syndication;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using LiteBlog.Common.Entities;
using LiteBlog.Components;

namespace LiteBlog.Example
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets CreateApplicationHost create Program inside the new
    /// ASP.NET application domain and hand back a proxy, so Run executes in that domain.
    /// </summary>
    public class Program : MarshalByRefObject
    {
        public static void Main()
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            // A new GUID gives each run its own empty folder, so one run's files never mix with
            // another's.
            string site = Path.Combine(Path.GetTempPath(), "liteblog-example-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(output, "site"), "*", SearchOption.AllDirectories))
            {
                // Cutting the source folder's path from the front keeps each file's relative path,
                // so the copy has the same folder layout under the new root.
                string copy = site + file.Substring(Path.Combine(output, "site").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }

            // ASP.NET loads the site's code from its bin folder.
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string file in Directory.GetFiles(output, "*.*"))
            {
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)));
            }

            // "/" is the application's virtual path, and site is its physical folder.
            var host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", site);
            host.Run();
            Directory.Delete(site, true);
        }

        public void Run()
        {
            // This request has an empty page and query and writes to a StringWriter, so the
            // components get a current HttpContext even though no real request is being served.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));

            Category news = new Category { CatID = "news", Name = "News" };
            ComponentFactory.CategoryComponent.Create(news);

            PostInfo info = new PostInfo { Title = "Hello World" };
            // Create makes a draft and writes its id into info.FileID, and Load uses that id to
            // read the draft back.
            ComponentFactory.BlogComponent.Create(info);
            DraftPost draft = (DraftPost)ComponentFactory.PostComponent.Load(info.FileID);
            draft.Author = "admin";
            draft.Contents = "<p>The first post.</p>";
            draft.Categories.Add(news);
            // The edited draft is saved before it is published; Publish only schedules a draft
            // whose Time is still to come, and such a post would not appear in the feed.
            ComponentFactory.PostComponent.Save(draft);
            ComponentFactory.BlogComponent.Publish(draft);

            SyndicationFeed feed = ComponentFactory.FeedComponent.GetFeed();
            using (XmlWriter writer = XmlWriter.Create(Console.Out, new XmlWriterSettings { Indent = true }))
            {
                // The feed is written to the console as indented RSS 2.0.
                new Rss20FeedFormatter(feed).WriteTo(writer);
            }

            Console.WriteLine();
        }
    }
}
