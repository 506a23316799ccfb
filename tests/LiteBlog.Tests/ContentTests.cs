/*
 * Drives the category, tag, comment and page components end to end. Each test body runs inside
 * WebSite.Run, so it starts from a fresh copy of the site folder and has an HttpContext. Every
 * write is followed by WebSite.WaitFor on a read, because the tests treat a change as visible only
 * after a short delay. Sitemap effects are checked by reading the per-type XML file under
 * ConfigComp.AppPath, so each sitemap assertion comes after the wait for the change it depends on.
 */
using System;
using System.IO;
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Components;
using LiteBlog.Components.Enums;
using Xunit;

namespace LiteBlog.Tests
{
    /// <summary>
    /// Categories, tags, comments and pages, through the components as the start code joins them.
    /// </summary>
    public class ContentTests
    {
        /// <summary>
        /// The file name comes from the enum name in lower case, so SiteMapType.Category reads
        /// sitemap-category.xml. File.ReadAllText throws when the file is absent, which makes a
        /// missing sitemap fail the test instead of passing a DoesNotContain check.
        /// </summary>
        private static string SiteMap(SiteMapType type)
        {
            return File.ReadAllText(Path.Combine(ConfigComp.AppPath, "sitemap-" + type.ToString().ToLower() + ".xml"));
        }

        [Fact]
        public void CategoriesAreCreatedListedRenamedAndDeleted()
        {
            WebSite.Run(() =>
            {
                CategoryComp categories = ComponentFactory.CategoryComponent;
                Assert.Equal(MethodResult.CreateSuccess, categories.Create(new Category { CatID = "news", Name = "News", Order = 2 }));
                // Waiting for the count before the next Create means news is already listed when
                // the duplicate checks below run against it.
                WebSite.WaitFor(() => categories.Get().Count == 1);
                Assert.Equal(MethodResult.CreateSuccess, categories.Create(new Category { CatID = "code", Name = "Code", Order = 1 }));
                WebSite.WaitFor(() => categories.Get().Count == 2);

                // Duplicates are caught on either key. A reused CatID gives DuplicateId even with
                // a new name, and a reused Name gives DuplicateName even with a new id. Neither
                // call adds a category, since the listing below still holds only two.
                Assert.Equal(MethodResult.DuplicateId, categories.Create(new Category { CatID = "news", Name = "Other" }));
                Assert.Equal(MethodResult.DuplicateName, categories.Create(new Category { CatID = "other", Name = "News" }));
                // The expected order is code then news, although news was created first.
                Assert.Equal(new[] { "code", "news" }, categories.Get().Select(c => c.CatID));
                // GetNames takes a comma-separated id list, skips the empty entry between the two
                // commas, and joins the names in the order of the ids with comma and space:
                // "news,,code" gives "News, Code".
                Assert.Equal("News, Code", categories.GetNames("news,,code"));
                // The trailing < pins the match to the end of the loc text, so /news cannot match
                // a longer path that merely starts with it.
                Assert.Contains(ConfigComp.AppUrl + "/news<", SiteMap(SiteMapType.Category));

                // Moving news onto the id code is refused with DuplicateId because code exists,
                // even though the name News in the update is this category's own.
                Assert.Equal(MethodResult.DuplicateId, categories.Update("news", new Category { CatID = "code", Name = "News" }));
                // An update can change the id itself. After news becomes world, the old id no
                // longer resolves and the sitemap entry moves from /news to /world.
                Assert.Equal(MethodResult.UpdateSuccess, categories.Update("news", new Category { CatID = "world", Name = "World", Order = 3 }));
                WebSite.WaitFor(() => categories.Get("world") != null);
                Assert.Null(categories.Get("news"));
                Assert.Contains("/world<", SiteMap(SiteMapType.Category));
                Assert.DoesNotContain("/news<", SiteMap(SiteMapType.Category));

                Assert.Equal(MethodResult.DeleteSuccess, categories.Delete("world"));
                // After the delete only code is left, so the count drops back to one.
                WebSite.WaitFor(() => categories.Get().Count == 1);
                Assert.DoesNotContain("/world<", SiteMap(SiteMapType.Category));

                // Generate rebuilds the file from the categories that are left.
                File.Delete(Path.Combine(ConfigComp.AppPath, "sitemap-category.xml"));
                // With the file deleted first, Generate has to write it from scratch, and it
                // returns true.
                Assert.True(ComponentFactory.SiteMapComponent.Generate(SiteMapType.Category));
                Assert.Contains("/code<", SiteMap(SiteMapType.Category));
            });
        }

        /// <summary>
        /// Follows the category test for tags, but here the sitemap path carries a /Tag/ prefix and
        /// the listing is checked by Name.
        /// </summary>
        [Fact]
        public void TagsAreCreatedListedByNameRenamedAndDeleted()
        {
            WebSite.Run(() =>
            {
                TagComp tags = ComponentFactory.TagComponent;
                Assert.Equal(MethodResult.CreateSuccess, tags.Create(new Tag { TagId = "web", Name = "Web" }));
                WebSite.WaitFor(() => tags.Get().Count == 1);
                Assert.Equal(MethodResult.CreateSuccess, tags.Create(new Tag { TagId = "api", Name = "Api" }));
                WebSite.WaitFor(() => tags.Get().Count == 2);

                Assert.Equal(MethodResult.DuplicateId, tags.Create(new Tag { TagId = "web", Name = "Www" }));
                Assert.Equal(MethodResult.DuplicateName, tags.Create(new Tag { TagId = "www", Name = "Web" }));
                // Api comes before Web although web was created first.
                Assert.Equal(new[] { "Api", "Web" }, tags.Get().Select(t => t.Name));
                // GetNames keeps the order of the requested ids, web then api, rather than the
                // listing order.
                Assert.Equal("Web, Api", tags.GetNames("web,api"));
                Assert.Contains("/Tag/web<", SiteMap(SiteMapType.Tag));

                // Keeping the name Web while changing the id is accepted, so the duplicate-name
                // check does not count the tag being updated.
                Assert.Equal(MethodResult.UpdateSuccess, tags.Update("web", new Tag { TagId = "www", Name = "Web" }));
                WebSite.WaitFor(() => tags.Get("www") != null);
                Assert.Contains("/Tag/www<", SiteMap(SiteMapType.Tag));

                Assert.Equal(MethodResult.DeleteSuccess, tags.Delete("www"));
                WebSite.WaitFor(() => tags.Get().Count == 1);
                Assert.DoesNotContain("/Tag/www<", SiteMap(SiteMapType.Tag));
            });
        }

        [Fact]
        public void CommentsAreModeratedApprovedRejectedAndDeleted()
        {
            WebSite.Run(() =>
            {
                CommentComp comments = ComponentFactory.CommentComponent;

                // The shipped settings moderate comments: a reader's waits, the author's does not.
                Assert.Equal(MethodResult.Pending, comments.Create(new Comment { FileID = "p", RawComment = "reader <3" }));
                Assert.Equal(MethodResult.CreateSuccess, comments.Create(new Comment { FileID = "p", RawComment = "author", IsAuthor = true }));
                // Moderation is switched off through SettingsComponent. The wait on Load ensures
                // the next Create already sees the new setting.
                ComponentFactory.SettingsComponent.Update(Common.Enums.SettingType.CommentModeration, false);
                WebSite.WaitFor(() => !ComponentFactory.SettingsComponent.Load().CommentModeration);
                Assert.Equal(MethodResult.CreateSuccess, comments.Create(new Comment { FileID = "p", RawComment = "later" }));
                // Get counts all three comments, pending or approved.
                WebSite.WaitFor(() => comments.Get().Count == 3);

                // Only the reader's first comment is unapproved, because "later" was created after
                // moderation was turned off.
                Comment reader = comments.GetUnapproved().Single();
                // Text is the HTML-encoded RawComment, so the < in "reader <3" comes back as &lt;.
                Assert.Equal("reader &lt;3", reader.Text);
                // GetApproved returns the author's comment and "later", in the order they were
                // created.
                Assert.Equal(new[] { "author", "later" }, comments.GetApproved().Select(c => c.Text));

                // Approve and Reject flip IsApproved each way. Each change is waited for before
                // the next step depends on it.
                Assert.Equal(MethodResult.ApproveSuccess, comments.Approve(reader.ID));
                WebSite.WaitFor(() => comments.Get(reader.ID).IsApproved);
                Assert.Equal(MethodResult.RejectSuccess, comments.Reject(reader.ID));
                WebSite.WaitFor(() => !comments.Get(reader.ID).IsApproved);

                // The fetched comment is edited and passed back as the update body, so it keeps
                // its ID.
                reader.RawComment = "edited";
                Assert.Equal(MethodResult.UpdateSuccess, comments.Update(reader.ID, reader));
                WebSite.WaitFor(() => comments.Get(reader.ID).Text == "edited");
                Assert.Equal(MethodResult.DeleteSuccess, comments.Delete(reader.ID));
                // After Delete, Get returns null for the id rather than throwing.
                WebSite.WaitFor(() => comments.Get(reader.ID) == null);
            });
        }

        [Fact]
        public void PagesArePublishedRenamedUnpublishedAndDeleted()
        {
            WebSite.Run(() =>
            {
                PageComp pages = ComponentFactory.PageComponent;
                // Two drafts share the title About Me, so publishing both shows how a second page
                // with the same derived id is named.
                pages.Create(new Page { FileId = "draft1", Title = "About Me", Body = "<p>me</p>", IncludeInHeaderMenu = true });
                pages.Create(new Page { FileId = "draft2", Title = "About Me", Body = "<p>too</p>" });
                pages.Create(new Page { FileId = "draft3", Title = "Contact", Body = "<p>mail</p>" });
                WebSite.WaitFor(() => pages.Get().Count == 3);
                // All three pages are still drafts, yet GetPagesInHeaderMenu already returns
                // draft1, so the header-menu list includes unpublished pages.
                Assert.Empty(pages.GetPublished());
                Assert.Equal("draft1", pages.GetPagesInHeaderMenu().Single().FileId);

                // Publishing derives the id from the title by dropping the space (About Me to
                // AboutMe), and the draft id no longer resolves afterwards.
                Assert.Equal(MethodResult.PublishSuccess, pages.Publish(pages.Get("draft1")));
                WebSite.WaitFor(() => pages.Get("AboutMe") != null);
                // The second About Me would clash with AboutMe, so it becomes AboutMe-1. Its body
                // <p>too</p> confirms which draft landed there.
                Assert.Equal(MethodResult.PublishSuccess, pages.Publish(pages.Get("draft2")));
                WebSite.WaitFor(() => pages.GetPublished().Count == 2);
                Assert.Equal("<p>too</p>", pages.GetPublished("AboutMe-1").Body);
                Assert.Null(pages.Get("draft1"));
                Assert.Contains("/Page/AboutMe<", SiteMap(SiteMapType.Page));
                Assert.Contains("/Page/AboutMe-1<", SiteMap(SiteMapType.Page));

                // Renaming AboutMe-1 onto the existing AboutMe is refused with DuplicateId.
                Assert.Equal(MethodResult.DuplicateId, pages.Update("AboutMe-1", new Page { FileId = "AboutMe", Title = "x" }));
                // The update body has no Body, yet AboutYou still holds <p>too</p>, so Update
                // keeps the stored body while changing the id and moving the sitemap entry.
                Assert.Equal(MethodResult.UpdateSuccess, pages.Update("AboutMe-1", new Page { FileId = "AboutYou", Title = "About You" }));
                WebSite.WaitFor(() => pages.Get("AboutYou") != null);
                Assert.Equal("<p>too</p>", pages.Get("AboutYou").Body);
                Assert.Contains("/Page/AboutYou<", SiteMap(SiteMapType.Page));
                // An update with the same FileId changes only the title.
                Assert.Equal(MethodResult.UpdateSuccess, pages.Update("AboutYou", new Page { FileId = "AboutYou", Title = "About Us" }));
                WebSite.WaitFor(() => pages.Get("AboutYou").Title == "About Us");

                // Unpublish drops the page from GetPublished and from the page sitemap.
                Assert.Equal(MethodResult.UnpublishSuccess, pages.Unpublish("AboutYou"));
                WebSite.WaitFor(() => pages.GetPublished("AboutYou") == null);
                Assert.DoesNotContain("/Page/AboutYou<", SiteMap(SiteMapType.Page));

                // Generate keeps the sitemap to the published pages.
                Assert.True(ComponentFactory.SiteMapComponent.Generate(SiteMapType.Page));
                Assert.Contains("/Page/AboutMe<", SiteMap(SiteMapType.Page));
                // draft3 was never published and AboutYou was unpublished, so neither name appears
                // after Generate.
                Assert.DoesNotContain("draft3", SiteMap(SiteMapType.Page));
                Assert.DoesNotContain("AboutYou", SiteMap(SiteMapType.Page));

                // Get still finds the unpublished AboutYou to delete. What remains is AboutMe and
                // draft3, so the count is two.
                Assert.Equal(MethodResult.DeleteSuccess, pages.Delete("AboutYou"));
                WebSite.WaitFor(() => pages.Get().Count == 2);
            });
        }
    }
}
