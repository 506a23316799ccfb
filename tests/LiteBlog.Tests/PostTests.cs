/*
 * Takes posts from draft to publication through BlogComponent and PostComponent, and checks that
 * the lists, category and tag counts, sitemap, stats, comments and feed follow. WriteDraft is the
 * shared setup: it creates the news category and web tag once, creates a post with
 * BlogComp.Create, loads it as a DraftPost, fills it and saves it. Tests then publish, edit,
 * schedule or reassign that draft. After each write they wait with WebSite.WaitFor before reading
 * the effect. The post sitemap is read straight from sitemap-post.xml under ConfigComp.AppPath.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Syndication;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.Components;
using LiteBlog.Components.Enums;
using Xunit;

namespace LiteBlog.Tests
{
    /// <summary>
    /// Posts, drafts, the blog's lists, scheduled publishing and the feed.
    /// </summary>
    public class PostTests
    {
        /// <summary>
        /// Creates the category "news" and the tag "web" when missing, and writes a draft in them.
        /// </summary>
        private static DraftPost WriteDraft(string title, params string[] documents)
        {
            // Only news is checked, but the tag is created in the same branch. When WriteDraft is
            // called again in one test, both already exist and are reused.
            if (ComponentFactory.CategoryComponent.Get("news") == null)
            {
                ComponentFactory.CategoryComponent.Create(new Category { CatID = "news", Name = "News" });
                ComponentFactory.TagComponent.Create(new Tag { TagId = "web", Name = "Web" });
                WebSite.WaitFor(() => ComponentFactory.CategoryComponent.Get("news") != null && ComponentFactory.TagComponent.Get("web") != null);
            }

            // BlogComp.Create fills info.FileID, which Load then uses to fetch the new draft.
            PostInfo info = new PostInfo { Title = title };
            Assert.Equal(MethodResult.CreateSuccess, ComponentFactory.BlogComponent.Create(info));
            DraftPost draft = (DraftPost)ComponentFactory.PostComponent.Load(info.FileID);
            // The author admin is what GetPostsByAuthor matches later. The <pre> block gives the
            // highlighter something to mark up.
            draft.Author = "admin";
            draft.Contents = "<p>" + title + "</p><pre>int x = 1;</pre>";
            draft.Categories.Add(ComponentFactory.CategoryComponent.Get("news"));
            draft.Tags.Add(ComponentFactory.TagComponent.Get("web"));
            // Each document is written into the document folder with its own name as content, so
            // tests can later see whether publishing or deleting removed the file.
            foreach (string document in documents)
            {
                File.WriteAllText(Path.Combine(ComponentFactory.ConfigComponent.DocumentPath, document), document);
                draft.Documents.Add(new Document { Id = document });
            }

            Assert.Equal(MethodResult.SaveSuccess, ComponentFactory.PostComponent.Save(draft));
            return draft;
        }

        /// <summary>
        /// Returns an empty string when the file is absent, so DoesNotContain checks pass before
        /// any post has been published.
        /// </summary>
        private static string SiteMap()
        {
            string path = Path.Combine(ConfigComp.AppPath, "sitemap-post.xml");
            return File.Exists(path) ? File.ReadAllText(path) : String.Empty;
        }

        [Fact]
        public void DraftIsWrittenThenPublishedIntoEveryList()
        {
            WebSite.Run(() =>
            {
                BlogComp blog = ComponentFactory.BlogComponent;
                PostComp posts = ComponentFactory.PostComponent;
                DraftPost draft = WriteDraft("Hello World", "a.pdf");
                // Load gave WriteDraft the cached draft; a new one comes once the save drops it.
                WebSite.WaitFor(() => posts.Load(draft.DraftID) != draft);
                // The reloaded draft shows what Save stored: the one document, the tag, contents
                // highlighted with <span markup, and FormattedTime equal to Time in
                // ConfigComp.DateFormat under the invariant culture.
                DraftPost saved = (DraftPost)posts.Load(draft.DraftID);
                Assert.Equal("a.pdf", saved.Documents.Single().Id);
                Assert.Equal("web", saved.Tags.Single().TagId);
                Assert.Contains("<span", saved.HighlightedContents);
                Assert.Equal(saved.Time.ToString(ConfigComp.DateFormat, CultureInfo.InvariantCulture), saved.FormattedTime);

                // Publish sets FileID on the object passed in, deriving Hello-World from the title
                // Hello World.
                Assert.Equal(MethodResult.PublishSuccess, blog.Publish(saved));
                Assert.Equal("Hello-World", saved.FileID);
                WebSite.WaitFor(() => blog.Get("Hello-World") != null);
                Assert.Single(blog.GetPublished());
                // One published post appears in every list it belongs to. The month list uses the
                // post's own Time, and an unknown author gives an empty list.
                Assert.Single(blog.GetPostsByCategory("news"));
                Assert.Single(blog.GetPostsByTag("web"));
                Assert.Single(blog.GetPostsByMonth(saved.Time.Year, saved.Time.Month));
                Assert.Single(blog.GetPostsByAuthor("admin"));
                Assert.Empty(blog.GetPostsByAuthor("someone"));
                // Category and tag Count track published posts and catch up a little after
                // publishing, hence the wait.
                WebSite.WaitFor(() => ComponentFactory.CategoryComponent.Get("news").Count == 1 && ComponentFactory.TagComponent.Get("web").Count == 1);
                Assert.Contains("/Post/Hello-World<", SiteMap());

                // IncrementPosts counts a view under the post's id in PageVisits.
                ComponentFactory.StatComponent.IncrementPosts("Hello-World");
                Assert.Equal(1, ComponentFactory.StatComponent.Load().PageVisits["Hello-World"].Views);

                // Under the shipped moderation only the author's comment is approved, so the
                // loaded post lists just "nice".
                ComponentFactory.CommentComponent.Create(new Comment { FileID = "Hello-World", RawComment = "nice", IsAuthor = true });
                ComponentFactory.CommentComponent.Create(new Comment { FileID = "Hello-World", RawComment = "waits" });
                Comment comment = posts.Load("Hello-World").Comments.Single();
                Assert.Equal("nice", comment.Text);
                Assert.Equal(comment.Time.ToString(ConfigComp.DateFormat, CultureInfo.InvariantCulture), comment.FormattedTime);

                // Deleting the file first makes Generate rebuild it from the published posts.
                File.Delete(Path.Combine(ConfigComp.AppPath, "sitemap-post.xml"));
                Assert.True(ComponentFactory.SiteMapComponent.Generate(SiteMapType.Post));
                Assert.Contains("/Post/Hello-World<", SiteMap());
            });
        }

        [Fact]
        public void PublishedPostIsEditedUpdatedUnpublishedAndDeleted()
        {
            WebSite.Run(() =>
            {
                BlogComp blog = ComponentFactory.BlogComponent;
                PostComp posts = ComponentFactory.PostComponent;
                string docs = ComponentFactory.ConfigComponent.DocumentPath;
                // Two documents let the test show that publishing an edit deletes only the
                // document the edit dropped.
                blog.Publish(WriteDraft("Edited", "a.pdf", "b.pdf"));
                WebSite.WaitFor(() => blog.Get("Edited") != null);

                // EditPublished opens a draft of the published post. A second call gives the same
                // draft id rather than another copy.
                DraftPost edit = posts.EditPublished("Edited");
                Assert.Equal(edit.DraftID, posts.EditPublished("Edited").DraftID);
                string draftId;
                // PostExists reports the pending edit's draft id through its out parameter.
                Assert.True(blog.PostExists("Edited", out draftId));
                Assert.Equal(edit.DraftID, draftId);

                // The published post still lists a.pdf, so the file stays until the edit is published.
                Assert.False(posts.DeleteAttachment(edit.DraftID, "a.pdf"));
                // The draft's document list loses a.pdf even though DeleteAttachment returned
                // false.
                WebSite.WaitFor(() => posts.Load(edit.DraftID).Documents.Count == 1);
                edit = (DraftPost)posts.Load(edit.DraftID);
                edit.Contents = "changed";
                // Publishing the edit keeps the id Edited, removes a.pdf now that neither version
                // lists it, and keeps b.pdf.
                Assert.Equal(MethodResult.PublishSuccess, blog.Publish(edit));
                Assert.Equal("Edited", edit.FileID);
                Assert.False(File.Exists(Path.Combine(docs, "a.pdf")));
                Assert.True(File.Exists(Path.Combine(docs, "b.pdf")));
                WebSite.WaitFor(() => posts.Load("Edited").Contents == "changed");
                // With no edit pending, PostExists still finds the post but gives an empty draft
                // id.
                Assert.True(blog.PostExists("Edited", out draftId));
                Assert.Equal(String.Empty, draftId);

                DateTime time = new DateTime(2020, 5, 1);
                // Update changes the title and time of the published post without changing its id
                // Edited, and the new time moves it into May 2020 in the month list.
                Assert.Equal(MethodResult.UpdateSuccess, blog.Update("Edited", new PostInfo { Title = "Renamed", Time = time }));
                WebSite.WaitFor(() => posts.Load("Edited").Title == "Renamed");
                Assert.Single(blog.GetPostsByMonth(2020, 5));

                // Unpublish hands back, through draftId, a draft that keeps the published
                // contents.
                Assert.Equal(MethodResult.UnpublishSuccess, blog.Unpublish("Edited", out draftId));
                WebSite.WaitFor(() => blog.Get("Edited") == null);
                Assert.Equal("changed", posts.Load(draftId).Contents);
                // Both counts fall to zero once the only post using them is unpublished.
                WebSite.WaitFor(() => ComponentFactory.CategoryComponent.Get("news").Count == 0 && ComponentFactory.TagComponent.Get("web").Count == 0);
                Assert.DoesNotContain("/Post/Edited<", SiteMap());

                // Deleting the draft also removes b.pdf and the draft's XML file under
                // App_Data/Post.
                Assert.Equal(MethodResult.DeleteSuccess, blog.Delete(draftId));
                Assert.False(File.Exists(Path.Combine(docs, "b.pdf")));
                Assert.False(File.Exists(Path.Combine(ConfigComp.AppPath, "App_Data", "Post", draftId + ".xml")));
            });
        }

        [Fact]
        public void ScheduledPostWaitsForTheServiceJobAndThenReachesTheFeed()
        {
            WebSite.Run(() =>
            {
                BlogComp blog = ComponentFactory.BlogComponent;
                DraftPost draft = WriteDraft("Later");
                // With nothing published, the feed has no items.
                Assert.Empty(ComponentFactory.FeedComponent.GetFeed().Items);

                // A time one second ahead makes Publish return Pending instead of publishing.
                draft.Time = DateTime.UtcNow.AddSeconds(1);
                Assert.Equal(MethodResult.Pending, blog.Publish(draft));
                // Even once that time has passed, the post stays out of the list, the feed and the
                // sitemap until the service job runs.
                WebSite.WaitFor(() => DateTime.UtcNow > draft.Time);
                Assert.Empty(blog.GetPublished());
                Assert.Empty(ComponentFactory.FeedComponent.GetFeed().Items);
                Assert.DoesNotContain("/Post/Later<", SiteMap());

                // Running the service publishes the due post, which then reaches the list, the
                // sitemap and, after a wait, the feed.
                ComponentFactory.ServiceComponent.Run();
                WebSite.WaitFor(() => blog.GetPublished().Count == 1);
                Assert.Contains("/Post/Later<", SiteMap());
                WebSite.WaitFor(() => ComponentFactory.FeedComponent.GetFeed().Items.Count() == 1);
            });
        }

        [Fact]
        public void CategoryAndTagChangesReachTheirPosts()
        {
            WebSite.Run(() =>
            {
                CategoryComp categories = ComponentFactory.CategoryComponent;
                PostComp posts = ComponentFactory.PostComponent;
                DraftPost draft = WriteDraft("Moved");
                // A category with the id www lets the later tag delete show that a tag and a
                // category sharing an id are handled apart.
                categories.Create(new Category { CatID = "www", Name = "Web category" });
                WebSite.WaitFor(() => categories.Get("www") != null);
                draft.Categories.Add(categories.Get("www"));
                ComponentFactory.BlogComponent.Publish(draft);
                WebSite.WaitFor(() => ComponentFactory.BlogComponent.Get("Moved") != null);

                // Renaming news to world reaches the published post's categories, the category
                // list for world and its Count.
                Assert.Equal(MethodResult.UpdateSuccess, categories.Update("news", new Category { CatID = "world", Name = "World" }));
                WebSite.WaitFor(() => posts.Load("Moved").Categories.Any(c => c.Name == "World"));
                Assert.Single(ComponentFactory.BlogComponent.GetPostsByCategory("world"));
                Assert.Equal(1, categories.Get("world").Count);

                Assert.Equal(MethodResult.DeleteSuccess, categories.Delete("world"));
                WebSite.WaitFor(() => posts.Load("Moved").Categories.Count == 1);
                Assert.Empty(ComponentFactory.BlogComponent.GetPostsByCategory("world"));

                // Renaming the tag web to www reaches the post's tags and the tag list.
                Assert.Equal(MethodResult.UpdateSuccess, ComponentFactory.TagComponent.Update("web", new Tag { TagId = "www", Name = "Web" }));
                WebSite.WaitFor(() => posts.Load("Moved").Tags.Single().TagId == "www");
                Assert.Single(ComponentFactory.BlogComponent.GetPostsByTag("www"));

                // Deleting the tag "www" leaves the category "www" on the post.
                Assert.Equal(MethodResult.DeleteSuccess, ComponentFactory.TagComponent.Delete("www"));
                WebSite.WaitFor(() => posts.Load("Moved").Tags.Count == 0);
                Assert.Equal("www", posts.Load("Moved").Categories.Single().CatID);
                Assert.Empty(ComponentFactory.BlogComponent.GetPostsByTag("www"));
                Assert.Single(ComponentFactory.BlogComponent.GetPostsByCategory("www"));
            });
        }

        [Fact]
        public void FeedShowsPostsWithLinksCategoriesAuthorsAndTheBlogTimeZone()
        {
            WebSite.Run(() =>
            {
                // Written in the shipped UTC zone, shown in the zone that the blog has now.
                ComponentFactory.BlogComponent.Publish(WriteDraft("Fed"));
                WebSite.WaitFor(() => ComponentFactory.BlogComponent.Get("Fed") != null);
                // The zone is changed after the post is published, so the offset below shows the
                // zone at the time of GetFeed.
                ComponentFactory.SettingsComponent.Update(SettingType.Timezone, "Asia/Kolkata");
                WebSite.WaitFor(() => ComponentFactory.SettingsComponent.Load().Timezone == "Asia/Kolkata");

                SyndicationFeed feed = ComponentFactory.FeedComponent.GetFeed();
                SyndicationItem item = feed.Items.Single();
                Assert.Equal("My Blog", feed.Title.Text);
                Assert.Equal("Fed", item.Title.Text);
                Assert.Equal(ConfigComp.AppUrl + "/Post/Fed", item.Links.Single().Uri.ToString());
                Assert.Contains("<p>Fed</p>", ((TextSyndicationContent)item.Content).Text);
                Assert.Equal("News", item.Categories.Single().Name);
                // The item's PublishDate has a +5:30 offset, the Asia/Kolkata offset, so the post
                // time is shown in the newly set zone.
                Assert.Equal(new TimeSpan(5, 30, 0), item.PublishDate.Offset);
                // The feed lists the one existing category, and a single author whose name and
                // email are asserted below.
                Assert.Equal("News", feed.Categories.Single().Name);
                SyndicationPerson author = feed.Authors.Single();
                Assert.Equal(new[] { "Administrator", "admin@example.com" }, new[] { author.Name, author.Email });
            });
        }
    }
}
