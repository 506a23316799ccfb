namespace LiteBlog.Common.Enums
{
    /// <summary>
    /// The settings that ISettingsComp.Update changes one at a time.
    /// </summary>
    public enum SettingType
    {
        BlogName,
        Tagline,
        UseImage,
        ImageUrl,
        PostCount,
        Skin,
        Timezone,
        CommentModeration,
        LogFile,
        LogLevel,
        AccessToken
    }
}
