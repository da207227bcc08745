using System.Web.UI.WebControls;

namespace FTWebControl
{
    /// <summary>
    /// The site's hyperlink control.
    /// </summary>
    public class FTWebHyperLink : HyperLink
    {
    }

    /// <summary>
    /// The site's label control.
    /// </summary>
    public class FTWebLabel : Label
    {
    }
}
