namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// An attachment; Id is its file name inside the document folder.
    /// </summary>
    public class Document
    {
        public string Id { get; set; }
        public string PhysicalPath { get; set; }
        public string VirtualPath { get; set; }
    }
}
