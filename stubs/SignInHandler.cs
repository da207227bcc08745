// Stand-in for the sign-in service of the larger site, at ~/SignIn.axd: it signs in the seeded user that the
// query string names (UserId, GroupId, LoginThroughOdin=1) without a password, and without them shows a form.
using System;
using System.Web;
using System.Web.SessionState;
using FT.TradingBL;

public class SignInHandler : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        HttpRequest request = context.Request;
        if (string.IsNullOrEmpty(request.QueryString["UserId"]))
        {
            context.Response.Write("<html><body><form action=\"SignIn.axd\">User id <input name=\"UserId\"/> Group id <input name=\"GroupId\"/> "
                + "<label><input type=\"checkbox\" name=\"LoginThroughOdin\" value=\"1\"/> through ODIN</label> <input type=\"submit\" value=\"Sign in\"/></form></body></html>");
            return;
        }
        User user = new User(Convert.ToInt32(request.QueryString["UserId"]), Convert.ToInt32(request.QueryString["GroupId"]),
            request.QueryString["LoginThroughOdin"] == "1", false, Guid.NewGuid().ToString("N"), request.UserHostAddress);
        SessionManager.SetLoggedinUser(user);
        context.Response.Redirect("Default.aspx");
    }
}
