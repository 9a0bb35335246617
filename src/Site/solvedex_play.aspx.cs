using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using IniParser;
using IniParser.Model;

namespace SOLVEDEX
{
    public partial class solvedex_play : System.Web.UI.Page
    {
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["LosaGame"].ConnectionString);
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

        /// <summary>
        /// One generator is shared by all requests; RandomString(15) draws 15 characters, each one
        /// of the 62 letters and digits.
        /// </summary>
        private static Random random = new Random();
        public static string RandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Repeat(chars, length)
              .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        protected void Start_Click(object sender, EventArgs e)
        {
            string userId = Session["userID"].ToString();

            //Read config.ini para el mantenimiento.

            var parser = new FileIniDataParser();//Simplicado usando "using IniParser"
            IniData gData = parser.ReadFile(Server.MapPath("config/Global_Config.ini"));
            // bool.Parse accepts only true or false, ignoring case and surrounding spaces, and
            // throws on anything else.
            bool isMaintenance = bool.Parse(gData["Config"]["Maintenance"]);
            string AdminSession1 = gData["Maintenance"]["User1"];
            string AdminSession2 = gData["Maintenance"]["User2"];
            string AdminSession3 = gData["Maintenance"]["User3"];
            string AdminSession4 = gData["Maintenance"]["User4"];

            if (isMaintenance == true)
            {
                // During maintenance only the four listed user IDs get through. The comparison is
                // exact and case-sensitive, and Redirect ends the request for anyone else.
                if ((!userId.Equals(AdminSession1) && !userId.Equals(AdminSession2) && !userId.Equals(AdminSession3) && !userId.Equals(AdminSession4)))
                    {
                        Response.Redirect("index.aspx");

                }
            }

            string encryptToken = RandomString(15);//generate random string
            string cryptKey = "";
            string gameServerIndex = "";

            con.Open();
            SqlCommand cmd = new SqlCommand("game_encode_get_fix_key", con);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlDataReader rdr = cmd.ExecuteReader();
            // If several rows come back the last one wins; with none, the key stays empty.
            while (rdr.Read())
                cryptKey = rdr["encodeKey"].ToString();
            rdr.Close();
            con.Close();

            con.Open();
            SqlCommand cmd2 = new SqlCommand("get_gameserverid", con);
            cmd2.CommandType = CommandType.StoredProcedure;
            SqlDataReader rdr2 = cmd2.ExecuteReader();
            while (rdr2.Read())
                gameServerIndex = rdr2["serverID"].ToString();
            rdr2.Close();
            con.Close();

            string key = "111111111111111";
            ioEncrypt.Encrypt enc = new ioEncrypt.Encrypt();
            // The link is two Encode15 results joined with no separator, then a comma and the
            // server ID.
            Response.Redirect("solvedex://" + enc.Encode15(key,key) + enc.Encode15(Session["userID"].ToString(), cryptKey) + "," + gameServerIndex);
        }
    }
}
