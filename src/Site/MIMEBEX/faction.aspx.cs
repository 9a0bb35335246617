/*
 * Lets a signed-in user join one of two factions or leave the current one, through stored
 * procedures keyed by the account number in Session["IDX"]. ReadFaction yields 0 for no faction
 * and 999999 on a database error. Join_Click treats 1 and 2 as the two factions, decides what to
 * do from the value read, and saves the new faction with JoinFaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MIMEBEX
{
    public partial class faction : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Session["userID"] as string))
            {
                Response.Redirect("login.aspx");
            }
            else
            {
                welcome.Text = "Hello " + Session["userID"].ToString() + "  ";
                welcome.Visible = true;
                logout.Visible = true;
                // Any nonzero value, including the 999999 error marker, labels the button for
                // leaving.
                if (ReadFaction() != 0)
                {
                    btnJoin.Text = "Leave Faction";
                }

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

        protected void Join_Click(object sender, EventArgs e)
        {
            // Each ReadFaction call runs its own query. Example: a member of faction 2 matches
            // here, is saved as 0, and the button text goes back to Join.
            if (ReadFaction() == 1 || ReadFaction() == 2)
            {
                JoinFaction(0); //LEAVE THE FATION
                btnJoin.Text = "Join Faction";
            }
            else if (ReadFaction() == 0 && Request.Form["faction"] != null)
            {
                // Only the form values "order" and "legion" map to factions 1 and 2; any other
                // value leaves the faction unchanged.
                string faction = Request.Form["faction"];
                if (faction == "order")
                {
                    JoinFaction(1); //ORDER FACTION
                    btnJoin.Text = "Leave Faction";
                }
                if (faction == "legion")
                {
                    JoinFaction(2);//LEGION FACTION
                    btnJoin.Text = "Leave Faction";
                }
            }
            // If this fresh read fails, the error text replaces whatever label was set above.
            if (ReadFaction() == 999999)
                btnJoin.Text = "Error uwu.";
        }
        /// <summary>
        /// Saves factionType for the account in Session["IDX"] through game_factiontype_save, with
        /// 0 used for leaving. Any exception is caught and dropped, so callers learn the outcome
        /// only by reading the faction again.
        /// </summary>
        protected void JoinFaction(int factionType)
        {
            // A missing IDX converts to 0 here rather than throwing.
            int userIdxConnection = Convert.ToInt32(Session["IDX"]);//convierto los datos de la session para uso
            try
            {
                using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LosaGame"].ConnectionString))
                {
                    SqlCommand comm = new SqlCommand("game_factiontype_save", conn);
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.AddRange(new[] { 
                            new SqlParameter("@accountIDX", userIdxConnection ),
                            new SqlParameter("@factionType", factionType)
                        });
                    conn.Open();
                    SqlDataReader rdr = comm.ExecuteReader();
                    while (rdr.Read())
                    {
                    }
                    rdr.Close();
                    comm.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
        protected int ReadFaction()
        {
            int userIdxConnection = Convert.ToInt32(Session["IDX"]);
            var factionType = 0;
            if (userIdxConnection == 0)
                return factionType;
            try
            {
                using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LosaGame"].ConnectionString))
                {
                    SqlCommand comm = new SqlCommand("web_factiontype_read", conn);

                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.AddRange(new[] {
                                      new SqlParameter("@accountIDX", userIdxConnection)
                                    });
                    comm.Parameters.Add("@factionType", SqlDbType.Int).Direction = ParameterDirection.Output;
                    conn.Open();
                    SqlDataReader rdr = comm.ExecuteReader();
                    while (rdr.Read())
                    {
                    }
                    rdr.Close();
                    // Output parameter values are filled in only after the reader is closed, so
                    // this read must follow rdr.Close().
                    factionType = Convert.ToInt32(comm.Parameters["@factionType"].Value);
                    comm.Dispose();
                }
            }
            catch (Exception)
            {
                return 999999; //ERROR
            }
            return factionType;
        }
    }
}
