/*
 * Adds account actions to the string-keyed Author CRUD contract, each answering with a
 * MethodResult code.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.Contracts
{
    public interface IAuthorComp : IComp<Author, string>
    {
        MethodResult Unlock(string id);
        /// <summary>
        /// The enable flag defaults to false, so a call given only an id disables the author.
        /// </summary>
        MethodResult Disable(string id, bool enable = false);
        MethodResult MakePrimary(string id);
        MethodResult ValidateUser(string userName, string password);
        MethodResult ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
