// Stand-in for CodeColorizer of the ColorCode 1.x package, which NuGet no longer serves. It keeps
// the one member that SyntaxHighlighter calls and hands the work on to ColorCode.HTML, whose
// output is the <div><pre>...</pre></div> that SyntaxHighlighter unwraps.
namespace ColorCode
{
    public class CodeColorizer
    {
        public string Colorize(string sourceCode, ILanguage language)
        {
            return new HtmlFormatter().GetHtmlString(sourceCode, language);
        }
    }
}
