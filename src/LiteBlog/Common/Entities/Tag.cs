namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A post tag; Count is the number of published posts that carry it.
    /// </summary>
    public class Tag
    {
        public string TagId { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
    }
}
