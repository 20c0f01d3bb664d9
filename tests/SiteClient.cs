/*
 * Acts as one browser session against the site. Get sets the current URL and fetches it, and Post
 * rebuilds the form from the last response and posts it back to that same URL. Both go through
 * Send, which reuses the instance's cookie container, so one SiteClient is one server session. The
 * reading helpers scan Html with regular expressions, so they reflect only the most recent
 * response. Get must run before the first Post, because Post reads Html and strUrl.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace OrderEntryTests
{
    /// <summary>
    /// A browser's part: GETs the page with a user agent and a session cookie, and posts its form back
    /// with the fields a browser sends (no disabled fields, only checked boxes and radios).
    /// </summary>
    public class SiteClient
    {
        /// <summary>
        /// Tests pick one of these agents to drive the desktop, phone or tablet layout; the
        /// fixture's readiness probe passes an empty agent.
        /// </summary>
        public const string Desktop = "Mozilla/5.0 (X11; Linux x86_64) Chrome/120.0";
        public const string Phone = "Mozilla/5.0 (Linux; Android 14; Pixel 8) Chrome/120.0 Mobile Safari/537.36";
        public const string Tablet = "Mozilla/5.0 (iPad; CPU OS 17_0 like Mac OS X) Safari/604.1";

        /// <summary>
        /// One container per instance, so a second SiteClient acts as another user with its own
        /// session.
        /// </summary>
        private readonly CookieContainer objCookies = new CookieContainer();
        private readonly string strUserAgent;
        /// <summary>
        /// Set only by Get; every later Post goes to this URL, query string included.
        /// </summary>
        private string strUrl;
        public string Html;

        public SiteClient(string strUserAgent)
        {
            this.strUserAgent = strUserAgent;
        }

        public string Get(string strQuery)
        {
            strUrl = SiteFixture.BaseUrl + strQuery;
            return Send(null);
        }

        /// <summary>
        /// Posts the form with the fields changed (a null value unchecks a box) and a button or an event target.
        /// </summary>
        public string Post(Dictionary<string, string> dChanges, string strButton = null, string strEventTarget = "")
        {
            Dictionary<string, string> dFields = new Dictionary<string, string>();
            // Inputs without a type count as text. Nameless, disabled and submit inputs are
            // skipped, as are unchecked checkboxes and radios.
            foreach (Match objInput in Regex.Matches(Html, "<input\\b[^>]*>"))
            {
                Dictionary<string, string> dAttrs = Attributes(objInput.Value);
                string strType = dAttrs.ContainsKey("type") ? dAttrs["type"] : "text";
                if (!dAttrs.ContainsKey("name") || dAttrs.ContainsKey("disabled") || strType == "submit"
                    || ((strType == "checkbox" || strType == "radio") && !dAttrs.ContainsKey("checked")))
                    continue;
                // A checked checkbox with no value posts "on", the way a browser does.
                dFields[dAttrs["name"]] = dAttrs.ContainsKey("value") ? dAttrs["value"] : (strType == "checkbox" ? "on" : "");
            }
            // A select posts its first option unless an option tag contains "selected", and with
            // several, the last wins. Enabled selects must have a name and options must carry a
            // value, or the indexers throw KeyNotFoundException.
            foreach (Match objSelect in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> dAttrs = Attributes(objSelect.Groups[1].Value);
                MatchCollection objOptions = Regex.Matches(objSelect.Groups[2].Value, "<option\\b([^>]*)>");
                if (dAttrs.ContainsKey("disabled") || objOptions.Count == 0)
                    continue;
                dFields[dAttrs["name"]] = Attributes(objOptions[0].Groups[1].Value)["value"];
                foreach (Match objOption in objOptions)
                    if (objOption.Value.Contains("selected"))
                        dFields[dAttrs["name"]] = Attributes(objOption.Groups[1].Value)["value"];
            }
            // Changes are applied after scraping so they override page values. A null value
            // removes the field, and a null dictionary means no changes.
            foreach (KeyValuePair<string, string> kvChange in dChanges ?? new Dictionary<string, string>())
            {
                if (kvChange.Value == null)
                    dFields.Remove(kvChange.Key);
                else
                    dFields[kvChange.Key] = kvChange.Value;
            }
            // Always sent, and empty for a plain button submit, so ASP.NET can tell which control
            // raised the postback.
            dFields["__EVENTTARGET"] = strEventTarget;
            // A clicked submit sends its name as both key and value.
            if (strButton != null)
                dFields[strButton] = strButton;

            StringBuilder sbBody = new StringBuilder();
            // Each pair ends with '&', the last one included.
            foreach (KeyValuePair<string, string> kvField in dFields)
                sbBody.Append(WebUtility.UrlEncode(kvField.Key)).Append('=').Append(WebUtility.UrlEncode(kvField.Value)).Append('&');
            return Send(sbBody.ToString());
        }

        private string Send(string strBody)
        {
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(strUrl);
            objRequest.UserAgent = strUserAgent;
            objRequest.CookieContainer = objCookies;
            objRequest.Timeout = 120000;
            // A null body leaves the default GET method in place.
            if (strBody != null)
            {
                objRequest.Method = "POST";
                objRequest.ContentType = "application/x-www-form-urlencoded";
                byte[] bytBody = Encoding.UTF8.GetBytes(strBody);
                using (Stream objStream = objRequest.GetRequestStream())
                    objStream.Write(bytBody, 0, bytBody.Length);
            }
            // GetResponse throws WebException on an error status, so a failing page fails the
            // test, and the fixture's poll treats it as not ready.
            using (HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse())
            using (StreamReader objReader = new StreamReader(objResponse.GetResponseStream()))
                Html = objReader.ReadToEnd();
            return Html;
        }

        /// <summary>
        /// The tag of the element with this id (OE_ prefix added for the control's).
        /// </summary>
        public string Tag(string strId)
        {
            // Matches the first tag of any element with exactly this id, inserting the id into the
            // pattern as is. Returns null when none matches.
            Match objTag = Regex.Match(Html, "<[a-z]+\\b[^>]*\\bid=\"" + strId + "\"[^>]*>");
            return objTag.Success ? objTag.Value : null;
        }

        public string Value(string strId)
        {
            string strValue;
            // A missing tag parses as no attributes, so a missing element and a missing value both
            // give "".
            Attributes(Tag(strId)).TryGetValue("value", out strValue);
            return strValue ?? "";
        }

        public bool IsDisabled(string strId)
        {
            // Also returns false when the element is not found.
            return Attributes(Tag(strId)).ContainsKey("disabled");
        }

        /// <summary>
        /// The texts of a select's options.
        /// </summary>
        public List<string> Options(string strId)
        {
            List<string> lstOptions = new List<string>();
            foreach (Match objOption in OptionTags(strId))
                lstOptions.Add(WebUtility.HtmlDecode(objOption.Groups[2].Value));
            return lstOptions;
        }

        /// <summary>
        /// The text of the option a browser shows: the selected one, else the first.
        /// </summary>
        public string Selected(string strId)
        {
            MatchCollection objOptions = OptionTags(strId);
            foreach (Match objOption in objOptions)
                if (objOption.Groups[1].Value.Contains("selected"))
                    return WebUtility.HtmlDecode(objOption.Groups[2].Value);
            // Returns null when the select is missing or has no options, since its captured group
            // is then empty.
            return objOptions.Count > 0 ? WebUtility.HtmlDecode(objOptions[0].Groups[2].Value) : null;
        }

        private MatchCollection OptionTags(string strId)
        {
            Match objSelect = Regex.Match(Html, "<select\\b[^>]*\\bid=\"" + strId + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Regex.Matches(objSelect.Groups[1].Value, "<option\\b([^>]*)>(.*?)</option>");
        }

        private static Dictionary<string, string> Attributes(string strTag)
        {
            Dictionary<string, string> dAttrs = new Dictionary<string, string>();
            // Reads only name="value" pairs in double quotes, so a bare disabled or checked
            // attribute is not seen. Names are lowercased, values are HTML-decoded, and a repeated
            // name keeps its last value.
            foreach (Match objAttr in Regex.Matches(strTag ?? "", "([\\w:-]+)=\"([^\"]*)\""))
                dAttrs[objAttr.Groups[1].Value.ToLower()] = WebUtility.HtmlDecode(objAttr.Groups[2].Value);
            return dAttrs;
        }
    }
}
