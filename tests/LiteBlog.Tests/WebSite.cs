using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

// Mono fails now and then to create two application domains at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LiteBlog.Tests
{
    /// <summary>
    /// Runs a test body in a new ASP.NET application over a fresh copy of the shipped site folder,
    /// inside a request, as a web site calls the components. The body may capture nothing, since
    /// it crosses into the application's domain.
    /// </summary>
    public class WebSite : MarshalByRefObject
    {
        public static void Run(Action body)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string root = Path.Combine(Path.GetTempPath(), "liteblog-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(baseDirectory, "site"), root);
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            foreach (string file in Directory.GetFiles(baseDirectory, "*.dll"))
            {
                File.Copy(file, Path.Combine(root, "bin", Path.GetFileName(file)));
            }

            try
            {
                var site = (WebSite)ApplicationHost.CreateApplicationHost(typeof(WebSite), "/", root);
                site.Execute(body);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Waits, up to five seconds, until the condition holds: a cache entry goes a little after
        /// the file behind it is written.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(5))
                {
                    throw new TimeoutException("The condition did not hold within five seconds.");
                }

                Thread.Sleep(10);
            }
        }

        public void Execute(Action body)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
            try
            {
                body();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.ToString());
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }

            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
            }
        }
    }
}
