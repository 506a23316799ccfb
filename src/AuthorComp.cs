/*
 * Looks up authors by user name and creates, updates and deletes them, refusing any user name or
 * email that another author already has. It also sets the primary and disabled flags and checks
 * logins. Hash turns a password into a salted PBKDF2 "salt:hash" string when an author is created
 * or a password changes, and IsPassword checks a password against that string. ValidateUser counts
 * wrong passwords in FailedLogins and refuses every login once the count reaches MaxFailedLogins,
 * until Unlock resets it. Update needs BlogComponent set, because a new user name is first moved
 * onto the author's posts and only then is the author record rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using LiteBlog.Common.Components;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.Components
{
    /// <summary>
    /// Authors, their passwords and logins. The store keeps a salted hash of each password.
    /// </summary>
    public class AuthorComp : BaseComp<IAuthorData>, IAuthorComp
    {
        /// <summary>
        /// Wrong passwords in a row that lock an author until Unlock.
        /// </summary>
        private const int MaxFailedLogins = 3;

        /// <summary>
        /// Hash and IsPassword both use this iteration count, so changing it makes every stored
        /// password fail to match.
        /// </summary>
        private const int HashIterations = 10000;

        public AuthorComp(IAuthorData data, ICacheComp cache) : base(data, cache) { }

        public BlogComp BlogComponent { get; set; }

        public List<Author> Get()
        {
            return _data.Get();
        }

        public Author Get(string id)
        {
            // Gives null for an unknown user name; SingleOrDefault throws if two authors share
            // one.
            return Get().SingleOrDefault(author => author.ID == id);
        }

        /// <summary>
        /// The new author's password is the configured default password.
        /// </summary>
        public MethodResult Create(Author item)
        {
            if (Get(item.ID) != null)
            {
                return MethodResult.DuplicateId;
            }

            if (Get().Any(author => author.Email == item.Email))
            {
                return MethodResult.DuplicateEmail;
            }

            // Any password on the incoming item is replaced, so each new author starts with the
            // hashed default password.
            item.Password = Hash(ConfigComp.DefaultPassword);
            _data.Create(item);
            return MethodResult.CreateSuccess;
        }

        /// <summary>
        /// Changes the user name, name, email and url; a new user name moves the author's posts.
        /// </summary>
        [Resolve("BlogComponent")]
        public MethodResult Update(string oldId, Author item)
        {
            Author author = Get(oldId);
            if (author == null)
            {
                return MethodResult.Failure;
            }

            if (oldId != item.ID && Get(item.ID) != null)
            {
                return MethodResult.DuplicateId;
            }

            // The author being edited is left out, so keeping one's own email does not count as a
            // duplicate.
            if (Get().Any(a => a.ID != oldId && a.Email == item.Email))
            {
                return MethodResult.DuplicateEmail;
            }

            if (oldId != item.ID)
            {
                // The posts are moved before the author record changes, so they carry the new user
                // name by the time the author is saved under it.
                BlogComponent.ChangeAuthor(oldId, item.ID);
            }

            author.ID = item.ID;
            author.Name = item.Name;
            author.Email = item.Email;
            author.Url = item.Url;
            _data.Update(oldId, author);
            return MethodResult.UpdateSuccess;
        }

        public MethodResult Delete(string id)
        {
            Author author = Get(id);
            // Only the primary author is refused; any other id, known or not, goes on to the store
            // and reports success.
            if (author != null && author.IsPrimary)
            {
                return MethodResult.PrimaryRecord;
            }

            _data.Delete(id);
            return MethodResult.DeleteSuccess;
        }

        public MethodResult Unlock(string id)
        {
            Author author = Get(id);
            // Precondition: id names an existing author, since Get gives null otherwise.
            author.FailedLogins = 0;
            _data.Update(id, author);
            return MethodResult.UnlockSuccess;
        }

        public MethodResult Disable(string id, bool enable = false)
        {
            Author author = Get(id);
            // Enabling is always allowed; only disabling the primary author is refused.
            if (author.IsPrimary && !enable)
            {
                return MethodResult.PrimaryRecord;
            }

            author.IsDisabled = !enable;
            _data.Update(id, author);
            return enable ? MethodResult.EnableSuccess : MethodResult.DisableSuccess;
        }

        /// <summary>
        /// The author becomes the one primary author.
        /// </summary>
        public MethodResult MakePrimary(string id)
        {
            // Only the current primary author and the chosen author are rewritten: the first loses
            // the flag and the second gains it.
            foreach (Author author in Get().Where(a => a.IsPrimary || a.ID == id))
            {
                author.IsPrimary = author.ID == id;
                _data.Update(author.ID, author);
            }

            return MethodResult.PrimarySuccess;
        }

        /// <summary>
        /// Fails for an unknown, disabled or locked author; a wrong password counts toward the lock,
        /// a right one starts the count again.
        /// </summary>
        public MethodResult ValidateUser(string userName, string password)
        {
            Author author = Get(userName);
            // Example: with FailedLogins at 2, one more wrong password makes it 3, and every later
            // attempt stops here without the password being checked, even the right one.
            if (author == null || author.IsDisabled || author.FailedLogins >= MaxFailedLogins)
            {
                return MethodResult.LoginFailure;
            }

            bool isValid = IsPassword(author, password);
            // Every attempt that reaches the password check is written back, whether the count is
            // reset to 0 or raised by one.
            author.FailedLogins = isValid ? 0 : author.FailedLogins + 1;
            _data.Update(userName, author);
            return isValid ? MethodResult.LoginSuccess : MethodResult.LoginFailure;
        }

        public MethodResult ChangePassword(string userName, string oldPassword, string newPassword)
        {
            Author author = Get(userName);
            if (author == null || !IsPassword(author, oldPassword))
            {
                return MethodResult.Failure;
            }

            author.Password = Hash(newPassword);
            _data.Update(userName, author);
            return MethodResult.ChangePasswordSuccess;
        }

        /// <summary>
        /// PBKDF2 with a random salt, stored as "salt:hash" in base 64.
        /// </summary>
        private static string Hash(string password)
        {
            using (var deriveBytes = new Rfc2898DeriveBytes(password, 16, HashIterations))
            {
                // The random salt is 16 bytes and the derived key 32 bytes; base 64 never contains
                // ':', so the stored string splits back into exactly these two parts.
                return Convert.ToBase64String(deriveBytes.Salt) + ":" + Convert.ToBase64String(deriveBytes.GetBytes(32));
            }
        }

        private static bool IsPassword(Author author, string password)
        {
            // IsPassword derives a key again with the stored salt and the same iteration count,
            // and the password matches only if the new key equals the stored hash.
            string[] parts = author.Password.Split(':');
            using (var deriveBytes = new Rfc2898DeriveBytes(password, Convert.FromBase64String(parts[0]), HashIterations))
            {
                return Convert.ToBase64String(deriveBytes.GetBytes(32)) == parts[1];
            }
        }
    }
}
