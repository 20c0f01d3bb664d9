using System.Web.UI;

namespace FT
{
    /// <summary>
    /// Base of the site's user controls.
    /// </summary>
    public class BaseUC : UserControl
    {
        /// <summary>
        /// Folder of the site's images.
        /// </summary>
        public static string IMAGESFolder = "Images/";
    }
}
