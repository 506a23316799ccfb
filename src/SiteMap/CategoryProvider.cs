/*
 * Supplies the category sitemap: one entry per category from CategoryComp.Get, located at "/" plus
 * its CatID and stamped with the current UTC time, with no priority set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Enums;

namespace LiteBlog.Components.SiteMap
{
    internal class CategoryProvider : ISiteMapProvider
    {
        private CategoryComp CategoryComponent { get; set; }

        internal CategoryProvider(CategoryComp categoryComponent)
        {
            CategoryComponent = categoryComponent;
        }

        public List<SiteMapUrl> GetSiteMapItems()
        {
            return CategoryComponent.Get().Select(category => new SiteMapUrl { Location = "/" + category.CatID, LastModifiedTime = DateTime.UtcNow }).ToList();
        }
    }
}
