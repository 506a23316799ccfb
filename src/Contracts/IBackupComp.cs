/*
 * Declares running a backup, building a register URL, and saving an access token obtained from a
 * code.
 */
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.Contracts
{
    public interface IBackupComp
    {
        MethodResult Backup();

        string GetRegisterUrl(string redirectUrl, string state);
        void GetAndSaveAccessToken(string redirectUrl, string code);
    }
}
