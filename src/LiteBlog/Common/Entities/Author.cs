namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A blog author; ID is the user name. Password holds a salted hash, never the password.
    /// </summary>
    public class Author
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
        public string Password { get; set; }
        public bool IsPrimary { get; set; }
        public bool IsDisabled { get; set; }
        /// <summary>
        /// Wrong passwords given in a row; enough of them lock the author.
        /// </summary>
        public int FailedLogins { get; set; }
    }
}
