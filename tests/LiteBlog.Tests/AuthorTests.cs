/*
 * Drives the author component through a running site and checks the MethodResult of each call:
 * creating with a duplicate id or email, renaming an author and seeing the rename reach posts and
 * the post list, deleting, changing passwords, locking after failed logins, disabling and moving
 * the primary flag. Checks on posts poll with WebSite.WaitFor rather than assert once, as the test
 * expects those changes to arrive later.
 */
using System.IO;
using LiteBlog.Common.Entities;
using LiteBlog.Components;
using LiteBlog.Components.Enums;
using Xunit;

namespace LiteBlog.Tests
{
    public class AuthorTests
    {
        [Fact]
        public void AuthorsAreCreatedRenamedWithTheirPostsAndDeletedButNotThePrimary()
        {
            WebSite.Run(() =>
            {
                AuthorComp authors = ComponentFactory.AuthorComponent;
                // The test relies on the site starting with an author whose id is admin.
                Assert.Equal("admin", authors.Get("admin").ID);
                Assert.Equal(MethodResult.CreateSuccess, authors.Create(new Author { ID = "ann", Name = "Ann", Email = "ann@example.com" }));
                // A duplicate id is refused even when the email differs; the next line checks the
                // email with a new id.
                Assert.Equal(MethodResult.DuplicateId, authors.Create(new Author { ID = "ann", Email = "other@example.com" }));
                Assert.Equal(MethodResult.DuplicateEmail, authors.Create(new Author { ID = "bob", Email = "ann@example.com" }));
                // A created author logs in with the default password, and the Authors file must
                // not contain it in plain text.
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("ann", ConfigComp.DefaultPassword));
                // Reads the same App_Data/Authors.xml that DataContext names by default.
                Assert.DoesNotContain(ConfigComp.DefaultPassword, File.ReadAllText(Path.Combine(ConfigComp.AppPath, "App_Data", "Authors.xml")));

                PostInfo info = new PostInfo { Title = "By Ann" };
                // After Create, info.FileID names the new draft, which loads as a DraftPost.
                ComponentFactory.BlogComponent.Create(info);
                DraftPost draft = (DraftPost)ComponentFactory.PostComponent.Load(info.FileID);
                draft.Author = "ann";
                // Publishing names the post By-Ann from its title, the id loaded below.
                ComponentFactory.BlogComponent.Publish(draft);
                WebSite.WaitFor(() => ComponentFactory.BlogComponent.GetPostsByAuthor("ann").Count == 1);

                // An email another author already has is refused, and the author keeps its id.
                Assert.Equal(MethodResult.DuplicateEmail, authors.Update("ann", new Author { ID = "ann", Email = "admin@example.com" }));
                // Changing the id renames the author; the waits below expect posts and the post
                // list to follow.
                Assert.Equal(MethodResult.UpdateSuccess, authors.Update("ann", new Author { ID = "anna", Name = "Anna", Email = "anna@example.com" }));
                Assert.Equal("Anna", authors.Get("anna").Name);
                WebSite.WaitFor(() => ComponentFactory.BlogComponent.GetPostsByAuthor("anna").Count == 1);
                WebSite.WaitFor(() => ComponentFactory.PostComponent.Load("By-Ann").Author == "anna");
                // The password survives the id change.
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("anna", ConfigComp.DefaultPassword));

                // The primary author cannot be deleted.
                Assert.Equal(MethodResult.PrimaryRecord, authors.Delete("admin"));
                Assert.Equal(MethodResult.DeleteSuccess, authors.Delete("anna"));
                Assert.Null(authors.Get("anna"));
            });
        }

        [Fact]
        public void LoginsFailForWrongDisabledAndLockedAuthors()
        {
            WebSite.Run(() =>
            {
                AuthorComp authors = ComponentFactory.AuthorComponent;
                string password = ConfigComp.DefaultPassword;
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("admin", password));
                Assert.Equal(MethodResult.LoginFailure, authors.ValidateUser("nobody", password));

                Assert.Equal(MethodResult.Failure, authors.ChangePassword("admin", "wrong", "secret"));
                Assert.Equal(MethodResult.ChangePasswordSuccess, authors.ChangePassword("admin", password, "secret"));
                Assert.Equal(MethodResult.LoginFailure, authors.ValidateUser("admin", password));
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("admin", "secret"));

                // A right password starts the count again; three wrong ones in a row lock.
                authors.ValidateUser("admin", "wrong");
                authors.ValidateUser("admin", "wrong");
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("admin", "secret"));
                authors.ValidateUser("admin", "wrong");
                authors.ValidateUser("admin", "wrong");
                authors.ValidateUser("admin", "wrong");
                // After three failures in a row the right password is refused until Unlock.
                Assert.Equal(MethodResult.LoginFailure, authors.ValidateUser("admin", "secret"));
                Assert.Equal(MethodResult.UnlockSuccess, authors.Unlock("admin"));
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("admin", "secret"));

                authors.Create(new Author { ID = "ann", Email = "ann@example.com" });
                // Disable refuses the primary author just as Delete does.
                Assert.Equal(MethodResult.PrimaryRecord, authors.Disable("admin"));
                Assert.Equal(MethodResult.DisableSuccess, authors.Disable("ann"));
                Assert.Equal(MethodResult.LoginFailure, authors.ValidateUser("ann", password));
                // Disable with true re-enables, returning EnableSuccess.
                Assert.Equal(MethodResult.EnableSuccess, authors.Disable("ann", true));
                Assert.Equal(MethodResult.LoginSuccess, authors.ValidateUser("ann", password));

                // MakePrimary moves the flag, so admin loses it and can then be disabled while the
                // new primary cannot.
                Assert.Equal(MethodResult.PrimarySuccess, authors.MakePrimary("ann"));
                Assert.False(authors.Get("admin").IsPrimary);
                Assert.True(authors.Get("ann").IsPrimary);
                Assert.Equal(MethodResult.PrimaryRecord, authors.Disable("ann"));
                Assert.Equal(MethodResult.DisableSuccess, authors.Disable("admin"));
            });
        }
    }
}
