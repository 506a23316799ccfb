/*
 * Extends string-keyed Page CRUD with published-only reads, either as a list or one by id,
 * header-menu pages, publishing a Page and unpublishing by id.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;
using System.Collections.Generic;

namespace LiteBlog.Components.Contracts
{
    public interface IPageComp : IComp<Page, string>
    {
        List<Page> GetPublished();
        List<Page> GetPagesInHeaderMenu();

        Page GetPublished(string id);

        MethodResult Publish(Page page);
        MethodResult Unpublish(string id);
    }
}
