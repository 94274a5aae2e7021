/*
 * Converts a small HTML snippet to an RTF string. The snippet is narrowed to the inner text of the
 * first div if there is one. Breaks, bold and italic tags are then swapped for RTF control words
 * by plain text replacement, and each paragraph is unwrapped with a \par added after it. Any tags
 * that remain are stripped, and the result is wrapped in an RTF group.
 */
using System;
using System.Text.RegularExpressions;
using LandeRa.Code;

namespace LandeRa.Code
{
    public class HtmlParser
    {

        #region Static Methods


        /// <summary>
        /// Parse HTML-tags and replaces them in RTF-Tags
        /// 
        /// <b> />
        /// <p [>]</p>
        /// <i />
        /// </summary>
        /// <param name="source">HTML-String</param>
        /// <returns>RTF-String</returns>        
        public static string ParseRichTextFormat(string source)
        {

            // Only the first div's inner text is kept. If there is no div, or that div is empty,
            // the whole source is used, tags included.
            string html = GetContentByHtmlTags("div", source, false);
            if (html == "")
                html = source;

            // These literal replacements run before the paragraph pass, so a "<p/>" is already
            // gone and cannot be caught by the "<p...>" pattern there.
            html = html.Replace("<p/>", " \\par ");
            html = html.Replace("<br/>", " \\par ");
            html = html.Replace("<br />", " \\par ");
            html = html.Replace("<br xmlns=\"http://www.w3.org/2006/04/ttaf1\" />", " \\par ");

            html = html.Replace("<strong>", " \\b ");
            html = html.Replace("</strong>", " \\b0 ");

            html = html.Replace("<b>", " \\b ");
            html = html.Replace("</b>", " \\b0 ");

            html = html.Replace("<i>", " \\i ");
            html = html.Replace("</i>", " \\i0 ");



            html = Replace("p", html, HtmlElementType.Paragraph);
            // Example: "<p>Hi <b>A</b></p>" becomes "{\rtf1{}Hi  \b A \b0  \par }".
            return "{\\rtf1{}" + RemoveHTMLTags(html)  + "}";
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Replace the HTML-Tags by an given RTF-Tag
        /// </summary>
        /// <param name="tag">HTML-Tag, which should be replaced</param>
        /// <param name="source">source-string</param>
        /// <param name="htmlElement">determines which string is to replace</param>
        /// <returns>The RTF-Formatted String</returns>
        private static string Replace(string tag, string source, HtmlElementType htmlElement)
        {         


            if (htmlElement == HtmlElementType.Paragraph)
            {
                // Each pass unwraps one paragraph. source.Replace swaps every identical copy of
                // that paragraph at once, and the loop stops when no opening and closing p pair is
                // left.
                while (IsMatch(tag, source))
                {
                    string tmpContent = GetContentByHtmlTags(tag, source, true);
                    string content = GetContentByHtmlTags(tag, tmpContent, false);                    
                    source = source.Replace(tmpContent, content+" \\par ");                    
                }

            }

            return source;
        }

        /// <summary>
        /// returns a string inside the HTML-Tag
        /// </summary>
        /// <param name="tag">HTML-Tag</param>
        /// <param name="source">string source</param>
        /// <param name="includeTags">determines if the open and finishing tags should be included</param>
        /// <returns>content of the matched Tag</returns>
        private static string GetContentByHtmlTags(string tag, string source, bool includeTags)
        {
            string content = string.Empty;
            if (source != null && source.Length > 0)
            {
                // The lazy match ends at the first closing tag it meets. Matching ignores case,
                // and Singleline lets "." also match newlines. Only the first match is used, and
                // null, empty or unmatched input returns "".
                string regex = "<" + tag + ".*?>(?<content>.*?)</" + tag + ">";
                Regex r = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);                
                if (r.IsMatch(source))
                {
                    if (includeTags)
                    {
                        content = r.Match(source).Value;
                    }
                    else
                    {
                        content = r.Match(source).Groups["content"].Value;
                    }
                }
            }
            return content;
        }

        /// <summary>
        /// Looks for matches between the tag and the source-string
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="source"></param>
        /// <returns>true or false</returns>
        private static bool IsMatch(string tag, string source)
        {           
            string regex = "<" + tag + ".*?>(?<content>.*?)</" + tag + ">";
            Regex r = new Regex(regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return r.IsMatch(source);
        }

        private static string RemoveHTMLTags(string text)
        {       
            //remove all tags except \par
            string matchstring = @"<(.|\n)*?>";  
            
            // Removes everything from each "<" to the next ">", even across lines. A "<" with no
            // ">" after it is left in place.
            text = Regex.Replace(text,matchstring, string.Empty); 
            return text; 
        }
        #endregion
    }
}
