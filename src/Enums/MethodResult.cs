/*
 * Outcome codes returned by the component methods: a generic Success and Failure, plus specific
 * codes for create, update and delete, duplicates, account actions, login, settings, publishing,
 * comment moderation, batch actions, backup and site map generation.
 */
namespace LiteBlog.Components.Enums
{
    public enum MethodResult
    {
        Success,
        Failure,
        CreateSuccess,
        UpdateSuccess,
        DeleteSuccess,
        DuplicateId,
        DuplicateName,
        UnlockSuccess,
        DuplicateEmail,
        PrimaryRecord,
        PrimarySuccess,
        EnableSuccess,
        DisableSuccess,
        LoginSuccess,
        LoginFailure,
        ChangePasswordSuccess,
        SaveSettingsSuccess,
        SaveSuccess,
        PublishSuccess,
        UnpublishSuccess,
        NotFound,
        ApproveSuccess,
        RejectSuccess,
        Pending,
        MultipleDeleteSuccess,
        MultipleApproveSuccess,
        MultipleRejectSuccess,
        BackupSuccess,
        GenerateSuccess,
        GenerateFailure
    }
}
