/*
 * Creates one instance of each component in the static constructor, which the runtime runs once,
 * before the first use of any property. All the components share one DataContext and one
 * CacheComp. Each component is built after the ones it is given at creation, and the links among
 * them are set through properties. The links that run in a cycle, among Blog, Category, Tag and
 * SiteMap, are set at the end, once all of them exist.
 */
using LiteBlog.Components.Contracts;
using LiteBlog.Components.Helpers;
using LiteBlog.XmlLayer.Contracts;
using LiteBlog.XmlLayer.Impl;

namespace LiteBlog.Components
{
    /// <summary>
    /// The start code: creates each component once per application, over the XML data layer in the
    /// site's App_Data, and sets the components that its methods use.
    /// </summary>
    public static class ComponentFactory
    {
        static ComponentFactory()
        {
            IDataContext context = new DataContext();
            // Under the same data context, the cache context gives each cache entry a dependency,
            // so an entry is dropped when the XML store behind it changes.
            ICacheComp cache = new CacheComp(new CacheContext(context));

            ConfigComponent = new ConfigComp(context);
            SettingsComponent = new SettingsComp(new SettingsData(context), cache);
            StatComponent = new StatComp(new StatData(context), cache);
            ServiceComponent = new ServiceComp(new ServiceData(context), cache);
            CommentComponent = new CommentComp(new CommentData(context), cache) { SettingsComponent = SettingsComponent };
            DocumentComponent = new DocumentComp { ConfigComponent = ConfigComponent };
            SiteMapComponent = new SiteMapComp();
            CategoryComponent = new CategoryComp(new CategoryData(context), cache);
            TagComponent = new TagComp(new TagData(context), cache);
            PageComponent = new PageComp(new PageData(context), cache) { SiteMapComponent = SiteMapComponent };
            PostComponent = new PostComp(new PostData(context), cache) { CategoryComponent = CategoryComponent };
            // BlogComp's parameterless constructor copies this instance's parts, so it works only
            // after this assignment and its property setters have finished.
            BlogComponent = new BlogComp(new BlogData(context), cache)
            {
                PostComponent = PostComponent,
                CategoryComponent = CategoryComponent,
                TagComponent = TagComponent,
                SiteMapComponent = SiteMapComponent,
                StatComponent = StatComponent,
                DocumentComponent = DocumentComponent
            };
            // AuthorComp.Update uses BlogComponent to move posts to a new user name, so it must be
            // set before any update.
            AuthorComponent = new AuthorComp(new AuthorData(context), cache) { BlogComponent = BlogComponent };
            // FeedComp takes its components through its constructor, so each of them must already
            // be created at this point.
            FeedComponent = new FeedComp(cache, BlogComponent, PostComponent, CategoryComponent, AuthorComponent, SettingsComponent);

            // Category and Tag were created before BlogComponent existed, so their links back to
            // it are set here.
            CategoryComponent.BlogComponent = BlogComponent;
            CategoryComponent.SiteMapComponent = SiteMapComponent;
            TagComponent.BlogComponent = BlogComponent;
            TagComponent.SiteMapComponent = SiteMapComponent;
            SiteMapComponent.CategoryComponent = CategoryComponent;
            SiteMapComponent.BlogComponent = BlogComponent;
            SiteMapComponent.PageComponent = PageComponent;
        }

        public static ConfigComp ConfigComponent { get; private set; }

        public static SettingsComp SettingsComponent { get; private set; }

        public static StatComp StatComponent { get; private set; }

        public static ServiceComp ServiceComponent { get; private set; }

        public static CommentComp CommentComponent { get; private set; }

        public static DocumentComp DocumentComponent { get; private set; }

        public static SiteMapComp SiteMapComponent { get; private set; }

        public static CategoryComp CategoryComponent { get; private set; }

        public static TagComp TagComponent { get; private set; }

        public static PageComp PageComponent { get; private set; }

        public static PostComp PostComponent { get; private set; }

        public static BlogComp BlogComponent { get; private set; }

        public static AuthorComp AuthorComponent { get; private set; }

        public static FeedComp FeedComponent { get; private set; }
    }
}
