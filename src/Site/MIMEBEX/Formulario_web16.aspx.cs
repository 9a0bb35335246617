/*
 * Greets the visitor by user ID in Spanish and shows the logout link only when the session holds a
 * non-empty user ID string, hiding both otherwise. Logging out clears the user ID and IDX keys and
 * reloads the current URL so the signed-out view is shown.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace MIMEBEX
{
    public partial class Formulario_web16 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Session["userID"] as string))
            {
                welcome.Visible = false;
                logout.Visible = false;
            }
            else
            {
                welcome.Text = "Hola " + Session["userID"].ToString() + "  ";
                welcome.Visible = true;
                logout.Visible = true;
            }
        }
        protected void LogOut_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Session["userID"] as string))
            {
                return;
            }
            Session["userID"] = null;
            Session["IDX"] = null;
            Response.Redirect(Request.RawUrl);
        }
    }
}
