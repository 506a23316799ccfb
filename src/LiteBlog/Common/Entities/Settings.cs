/*
 * The blog's site-wide settings: its name, tagline, address and header image, post count, skin,
 * time zone, comment moderation, log file and level, and an access token.
 */
namespace LiteBlog.Common.Entities
{
    public class Settings
    {
        public string Name { get; set; }
        public string Tagline { get; set; }
        public string Url { get; set; }
        public bool UseImage { get; set; }
        public string ImageUrl { get; set; }
        public int PostCount { get; set; }
        public string Skin { get; set; }
        /// <summary>
        /// A time zone id that TimeZoneInfo.FindSystemTimeZoneById takes.
        /// </summary>
        public string Timezone { get; set; }
        public bool CommentModeration { get; set; }
        public string LogFile { get; set; }
        public string LogLevel { get; set; }
        public string AccessToken { get; set; }
    }
}
