/*
 * Gives the application's configuration. Static members read AppSettings keys or build paths and
 * URLs from HttpContext.Current, so they work only inside a web request. DataPath is read and
 * written through the injected IDataContext. The document path members point at the application's
 * Docs folder.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Configuration;
using LiteBlog.Common.Enums;
using LiteBlog.Components.Contracts;
using LiteBlog.XmlLayer.Contracts;
 
namespace LiteBlog.Components
{
    public class ConfigComp : IConfigComp
    {
        private string dataPath = String.Empty;
        private IDataContext _dataContext;
 
        public ConfigComp(IDataContext dataContext)
        {
            this._dataContext = dataContext;
        }
 
        public static string DateFormat
        {
            get
            {
                return ConfigurationManager.AppSettings["DateFormat"];
            }
        }
 
        public static string DefaultPassword
        {
            get
            {
                return ConfigurationManager.AppSettings["DefaultPassword"];
            }
        }
 
        public string DataPath
        {
            get
            {
                return this._dataContext.DataPath;
            }
            set
            {
                this._dataContext.DataPath = value;
            }
        }
 
        /// <summary>
        /// Physical folder of the application root, mapped from "~".
        /// </summary>
        public static string AppPath
        {
            get
            {
                return HttpContext.Current.Server.MapPath("~");
            }
        }
 
        public static string AppUrl
        {
            get
            {
                string format = "{0}://{1}{2}";
                HttpRequest request = HttpContext.Current.Request;
                Uri uri = request.Url;
                string path = request.ApplicationPath;
 
                if (request.ApplicationPath.Equals("/"))
                {
                    path = String.Empty;
                }
 
                return String.Format(format, uri.Scheme, uri.Authority, path);
            }
        }
 
        /// <summary>
        /// "~/Docs" resolved to an absolute virtual path under the application root.
        /// </summary>
        public string DocumentVirtualPath
        {
            get
            {
                return VirtualPathUtility.ToAbsolute("~/Docs");
            }
        }
 
        /// <summary>
        /// The Docs folder is created on first access, so callers can write into it straight away.
        /// </summary>
        public string DocumentPath
        {
            get
            {
                string appPath = HttpContext.Current.Server.MapPath("~");
                string docPath = Path.Combine(appPath, "Docs");
 
                if (!Directory.Exists(docPath))
                {
                    Directory.CreateDirectory(docPath);
                }
 
                return docPath;
            }
        }
    }
}
