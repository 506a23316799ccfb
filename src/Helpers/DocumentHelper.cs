/*
 * Removes through the given DocumentComp each document of deletePost whose Id has no match in
 * existPost's document list; documents found in both posts are left alone.
 */
using LiteBlog.Common.Entities;
using System.Collections.Generic;
using System.Linq;

namespace LiteBlog.Components.Helpers
{
    internal class DocumentHelper
    {
        internal static void DeleteAttachments(DocumentComp component, Post existPost, Post deletePost)
        {
            foreach (Document document in deletePost.Documents)
            {
                // SingleOrDefault throws if existPost holds two documents with this Id.
                Document existingDoc = existPost.Documents
                                            .SingleOrDefault(d => d.Id == document.Id);

                // doc does not exist
                if (existingDoc == null)
                {
                    component.Remove(document.Id);
                }
            }
        }
    }
}
