using System.Web.UI;

namespace FT
{
    /// <summary>
    /// Base class of the site's user controls.
    /// </summary>
    public class BaseUC : UserControl
    {
    }
}
