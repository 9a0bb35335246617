/*
 * Checks a user ID and password with the web_check procedure. When the returned count is at least
 * 1, it stores the user ID and account number in the session and goes to index. Otherwise it
 * writes a script that shows an alert and steps back in history.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SOLVEDEX
{
    public partial class solvedex_login : System.Web.UI.Page
    {
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LosaGame"].ConnectionString);
        int cnt;
        object idx;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, including the login postback before Login_Click, so opening
            // this page signs the user ID out; IDX is left as it was.
            Session["userID"] = null;
        }
        protected void Login_Click(object sender, EventArgs e)
        {
            con.Open();
            SqlCommand cmd = new SqlCommand("web_check", con);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(new[] {
                                      new SqlParameter("@userID", userID.Text),
                                      new SqlParameter("@userPWD", userPWD.Text)});

            SqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                cnt = Convert.ToInt32(rdr["count"]);
                idx = rdr["accountIDX"];
            }
            rdr.Close();
            con.Close();

            if (cnt < 1)
            {
                Response.Write("<script>alert('ID Password does not matched.'); history.back(); </script>");
            }

            else
            {
                Session["userID"] = userID.Text;
                Session["IDX"] = idx.ToString();
                Response.Redirect("index.aspx");
            }

        }
    }
}
