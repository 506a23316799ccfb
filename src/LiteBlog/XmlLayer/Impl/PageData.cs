/*
 * Keeps each page whole in Page/{id}.xml and a body-less summary of every page in the Pages list
 * file; Save writes both, Delete removes both, and GetPages reads only the list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.XmlLayer.Contracts;

namespace LiteBlog.XmlLayer.Impl
{
    /// <summary>
    /// Each page in its own file; the Pages store lists them without their bodies.
    /// </summary>
    public class PageData : ListData<Page>, IPageData
    {
        public PageData(IDataContext context)
            : base(context, DataStoreType.Pages, page => page.FileId)
        {
        }

        public List<Page> GetPages()
        {
            return Get();
        }

        public Page Load(string id)
        {
            // Reads the page's own file, not the list entry, so the body is included.
            return Read<Page>(_context.GetPath(DataStoreType.Page, id));
        }

        public void Save(Page page)
        {
            Write(_context.GetPath(DataStoreType.Page, page.FileId), page);
            // The list entry copies just these four fields, so the list holds no page body.
            Put(page.FileId, new Page
            {
                FileId = page.FileId,
                Title = page.Title,
                Published = page.Published,
                IncludeInHeaderMenu = page.IncludeInHeaderMenu
            });
        }

        public override void Delete(string id)
        {
            base.Delete(id);
            File.Delete(_context.GetPath(DataStoreType.Page, id));
        }

        public bool IsUniqueId(string id)
        {
            // Checks only the list, so a page file with no list entry does not count.
            return !Get().Any(page => page.FileId == id);
        }
    }
}
