/*
 * Reads and writes blog settings and builds the device-detection manager from a WURFL data file.
 * Settings pass through the cache on load; ImageUrl is kept app-relative in storage, turned
 * absolute on every Load and turned back by Save, so Update can load, change one field and save.
 * The WURFL manager is built on first use and kept in the cache.
 */
using LiteBlog.Components.Enums;
using LiteBlog.Common.Entities;
using LiteBlog.XmlLayer.Contracts;
using LiteBlog.XmlLayer.Impl;
using LiteBlog.Components.Contracts;
using LiteBlog.Common.Enums;
using System.Web;

namespace LiteBlog.Components
{
    public class SettingsComp : BaseComp<ISettingsData>, ISettingsComp
    {
        /// <summary>
        /// Mapped to a physical path with Server.MapPath, which needs a current HTTP request.
        /// </summary>
        private static readonly string WurflDataFilePath = "~/App_Data/wurfl-latest.zip";

        public SettingsComp(ISettingsData data, ICacheComp cache) : base(data, cache) { }

        public Settings Load()
        {
            Settings settings = _cache.Get<Settings>(CacheType.Settings);
            if (settings == null)
            {
                settings = _data.Load();
                _cache.Put(CacheType.Settings, settings);
            }

            if (!string.IsNullOrEmpty(settings.ImageUrl))
            {
                // Example: with the application at /blog, "~/images/logo.png" becomes
                // "/blog/images/logo.png". This runs on each call, cache hits included.
                settings.ImageUrl = VirtualPathUtility.ToAbsolute(settings.ImageUrl);
            }

            return settings;
        }

        public MethodResult Save(Settings settings)
        {
            if (!string.IsNullOrEmpty(settings.ImageUrl))
            {
                // Changes the ImageUrl of the object passed in before writing it.
                settings.ImageUrl = VirtualPathUtility.ToAppRelative(settings.ImageUrl);
            }

            _data.Save(settings);
            return MethodResult.SaveSettingsSuccess;
        }

        public MethodResult Update(SettingType settingType, object value)
        {
            Settings settings = Load();

            // value must hold exactly the field's type, a boxed int for PostCount, a bool for the
            // flags and a string otherwise, or the cast throws. Unlisted types change nothing but
            // still save.
            switch (settingType)
            {
                case SettingType.BlogName:
                    settings.Name = (string)value;
                    break;
                case SettingType.Tagline:
                    settings.Tagline = (string)value;
                    break;
                case SettingType.UseImage:
                    settings.UseImage = (bool)value;
                    break;
                case SettingType.ImageUrl:
                    settings.ImageUrl = (string)value;
                    // Converted here and again in Save; the stored form is app-relative either
                    // way.
                    settings.ImageUrl = VirtualPathUtility.ToAppRelative(settings.ImageUrl);
                    break;
                case SettingType.PostCount:
                    settings.PostCount = (int)value;
                    break;
                case SettingType.Skin:
                    settings.Skin = (string)value;
                    break;
                case SettingType.Timezone:
                    settings.Timezone = (string)value;
                    break;
                case SettingType.CommentModeration:
                    settings.CommentModeration = (bool)value;
                    break;
                case SettingType.LogFile:
                    settings.LogFile = (string)value;
                    break;
                case SettingType.LogLevel:
                    settings.LogLevel = (string)value;
                    break;

                case SettingType.AccessToken:
                    settings.AccessToken = (string)value;
                    break;

                default:
                    break;
            }

            return Save(settings);
        }

        public WURFL.IWURFLManager LoadWurflManager()
        {
            // as the file contains a single wurfl xml
            string wurflFile = HttpContext.Current.Server.MapPath(WurflDataFilePath);
            var config = new WURFL.Config.InMemoryConfigurer()
                .MainFile(wurflFile);

            // Each call builds a new manager from the file and replaces the cached one.
            WURFL.IWURFLManager manager = WURFL.WURFLManagerBuilder.Build(config);
            _cache.Put(CacheType.Wurfl, manager);
            return manager;
        }

        public WURFL.IWURFLManager GetWurflManager()
        {
            WURFL.IWURFLManager manager = _cache.Get<WURFL.IWURFLManager>(CacheType.Wurfl);
            if (manager == null)
            {
                // As there is no manager we will load and save the manager for future use.
                manager = LoadWurflManager();
            }
            return manager;
        }
    }
}
