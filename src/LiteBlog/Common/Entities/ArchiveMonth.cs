namespace LiteBlog.Common.Entities
{
    /// <summary>
    /// The posts of one month, as IArchiveComp returns them.
    /// </summary>
    public class ArchiveMonth
    {
    }
}
