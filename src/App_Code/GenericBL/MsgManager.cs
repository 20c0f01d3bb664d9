/*
 * Loads Messages.xml once into a static code-to-text dictionary on first use, and answers every
 * later call from it.
 */
using System.Collections.Generic;
using System.Web.Hosting;
using System.Xml;

namespace FT.GenericBL
{
    /// <summary>
    /// Gives the text of a message code, from App_Data/Messages.xml.
    /// </summary>
    public class MsgManager
    {
        private static Dictionary<string, string> dMessages;

        public static string GetMsgCodeValue(string strMsgCode)
        {
            if (dMessages == null)
            {
                // Filling a local copy and publishing it afterwards means readers see either null
                // or a full dictionary; a repeated code keeps its last text.
                Dictionary<string, string> dTemp = new Dictionary<string, string>();
                XmlDocument objDoc = new XmlDocument();
                objDoc.Load(HostingEnvironment.MapPath("~/App_Data/Messages.xml"));
                foreach (XmlElement objMessage in objDoc.DocumentElement.SelectNodes("Message"))
                {
                    dTemp[objMessage.GetAttribute("Code")] = objMessage.InnerText;
                }
                dMessages = dTemp;
            }

            string strValue;
            // An unknown code comes back as the code itself.
            return dMessages.TryGetValue(strMsgCode, out strValue) ? strValue : strMsgCode;
        }
    }
}
