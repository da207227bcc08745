// Stand-in for the class that ASP.NET generates from Global.asax, which code compiled ahead of time can't see;
// the site has no Global.asax.
using System.Web;

namespace ASP
{
    public class global_asax : HttpApplication
    {
    }
}
