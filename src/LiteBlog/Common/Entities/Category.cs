namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// A post category; Count is the number of published posts that carry it.
    /// </summary>
    public class Category
    {
        public string CatID { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public int Count { get; set; }
    }
}
