/*
 * Handles document files in the Docs folder that ConfigComponent points at. GetNew picks a file
 * name not yet in use by adding numbered suffixes. Remove and Clone resolve the id to a full path
 * and refuse any path that falls outside that folder. ConfigComponent is a settable property and
 * must be set before any method runs.
 */
using System;
using System.IO;
using LiteBlog.Common.Entities;
using LiteBlog.Components.Contracts;
 
namespace LiteBlog.Components
{
    public class DocumentComp : IDocumentComp
    {
        public IConfigComp ConfigComponent { get; set; }
 
        public Document GetNew(string id)
        {
            string path = this.ConfigComponent.DocumentPath;
            // Only the file-name part of the id is kept, so any directory parts in it are dropped
            // and the new file lands directly in the document folder.
            string fileName = Path.GetFileName(id);
            string fileWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string physicalPath = String.Format("{0}\\{1}", path, fileName);
 
            // When the name is taken, suffixes are tried in turn. If "report.pdf" exists, then
            // "report-1.pdf", "report-2.pdf" and so on are tried until one is free.
            if (File.Exists(physicalPath))
            {
                int index = 0;
                do
                {
                    index = index + 1;
                    fileName = String.Format("{0}-{1}{2}", fileWithoutExtension, index, extension);
                    physicalPath = String.Format("{0}\\{1}", path, fileName);
                } while (File.Exists(physicalPath));
            }
 
            // The virtual path uses the final, possibly suffixed, file name.
            return new Document
            {
                PhysicalPath = physicalPath,
                VirtualPath = String.Format("{0}/{1}", ConfigComponent.DocumentVirtualPath, fileName)
            };
        }
 
        public bool Remove(string id)
        {
            string basePath = Path.GetFullPath(ConfigComponent.DocumentPath);
            // GetFullPath resolves ".." segments, so an id such as "..\x" ends up outside the
            // folder and fails the check below.
            string physicalPath = Path.GetFullPath(Path.Combine(basePath, id));
 
            if (!IsInFolder(basePath, physicalPath))
            {
                return false;
            }
 
            bool exists = File.Exists(physicalPath);
            if (exists)
            {
                File.Delete(physicalPath);
            }
 
            // True only when a file was there and was deleted.
            return exists;
        }
 
        /// <summary>
        /// Copies the document to a new name, as GetNew gives it; false for an id that leads outside
        /// the document folder or names no file.
        /// </summary>
        public bool Clone(string id)
        {
            string basePath = Path.GetFullPath(ConfigComponent.DocumentPath);
            string physicalPath = Path.GetFullPath(Path.Combine(basePath, id));

            if (!IsInFolder(basePath, physicalPath) || !File.Exists(physicalPath))
            {
                return false;
            }

            // GetNew keeps only the file name of the id and numbers it, so the copy gets the next
            // free name beside the original.
            File.Copy(physicalPath, GetNew(id).PhysicalPath);
            return true;
        }

        private static bool IsInFolder(string folder, string path)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // A separator is added to the folder before comparing, so a sibling folder whose name
            // only starts with the same text, such as "Docs2", is not taken as inside. The
            // comparison ignores case.
            string prefix = folder.EndsWith(separator) ? folder : folder + separator;
            return path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
