/*
 * Adds syntax coloring to the code inside each pre element of an HTML fragment. Highlight parses
 * the fragment, gives a class to pre elements that have none, and reads each one's language from
 * its data-pbcklang attribute. It then replaces the element's inner HTML with the output of
 * SyntaxHighlight, which runs the ColorCode colorizer and trims its wrapper markup. Markup outside
 * pre elements is written back as parsed.
 */
using ColorCode;
using HtmlAgilityPack;
using System.Web;

namespace LiteBlog.Components.Helpers
{
    internal class SyntaxHighlighter
    {
        private static readonly string DefaultClass = "code csharp";
        private static readonly string DefaultLanguage = "csharp";

        internal static string Highlight(string code)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(code);

            HtmlNodeCollection preElements = doc.DocumentNode.SelectNodes("//pre");
            // SelectNodes returns null rather than an empty collection when nothing matches, so
            // input without pre elements comes back exactly as given.
            if (preElements == null || preElements.Count == 0)
                return code;

            foreach (HtmlNode element in preElements) { 
                string className = element.GetAttributeValue("class", string.Empty);
                // Only a missing or empty class is replaced; an existing class value is kept.
                if (className == string.Empty)
                {
                    element.SetAttributeValue("class", DefaultClass);
                }

                string language = element.GetAttributeValue("data-pbcklang", DefaultLanguage);
                // The colorizer expects plain source text, so entities such as &lt; are decoded
                // first; left encoded they would show up as literal entity text.
                string snippet = HttpUtility.HtmlDecode(element.InnerHtml);
                snippet = SyntaxHighlight(snippet, language);
                element.InnerHtml = snippet;
            }

            return doc.DocumentNode.WriteContentTo();
        }

        /// <summary>
        /// Apply syntax highlight to passed code and return modified html string
        /// </summary>
        /// <param name="code">code to highlight</param>
        /// <param name="language">language of passed code e.g. 'csharp'</param>
        /// <returns>Modified html string with syntax highlighting</returns>
        private static string SyntaxHighlight(string code, string language)
        {
            CodeColorizer colorizer = new CodeColorizer();
            // Language keys not listed in the switch, including a missing attribute, fall back to
            // C#.
            ILanguage codeLanguage = Languages.CSharp;

            switch (language)
            {
                case ("csharp"): codeLanguage = Languages.CSharp; break;
                case ("c_cpp"): codeLanguage = Languages.Cpp; break;
                case ("html"): codeLanguage = Languages.Html; break;
                case ("css"): codeLanguage = Languages.Css; break;
                case ("vbnet"): codeLanguage = Languages.VbDotNet; break;
                case ("xml"): codeLanguage = Languages.Xml; break;
                case ("sql"): codeLanguage = Languages.Sql; break;
                case ("javascript"): codeLanguage = Languages.JavaScript; break;
                case ("java"): codeLanguage = Languages.Java; break;
                case ("php"): codeLanguage = Languages.Php; break;
            }

            string highlightedCode = colorizer.Colorize(code, codeLanguage);

            // this html code must be parsed and passed inside a <pre> not inside a <div> tag for some reason
            HtmlDocument highlightedDoc = new HtmlDocument();
            highlightedDoc.LoadHtml(highlightedCode);
            // Keeps only the markup two levels inside the colorizer's output, so its outer wrapper
            // elements are not nested inside the existing pre.
            return highlightedDoc.DocumentNode.FirstChild.FirstChild.WriteContentTo();
        }
    }
}
