/*
 * Creates a game account from a registration form. Reg_Click validates in order: all four fields
 * filled, e-mail format, lengths, matching passwords, forbidden substrings in the user ID, then
 * the captcha. At the first failure it writes a message to lblmsg and stops. Only after every
 * check passes does it call USP_Web_Member_Add, which must return 1 for the visitor to be sent to
 * login. Page_Load sends anyone whose session already has a user ID or IDX to index.
 */
using System;
using System.Data;
using System.Configuration;
using ioEncrypt;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using Recaptcha.Web;
using IniParser;
using IniParser.Model;

namespace SOLVEDEX
{
    public partial class solvedex_register : System.Web.UI.Page
    {
        /// <summary>
        /// Returns early only when both keys are empty; a session that still holds IDX after the
        /// login page cleared userID is also redirected.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Session["userID"] as string) && string.IsNullOrEmpty(Session["IDX"] as string))
            {
                return;
            }
            Response.Redirect("index.aspx");
        }

        protected void Reg_Click(object sender, EventArgs e)
        {
            string user_id = user.Text;
            string user_pwd = password.Text;
            string user_pwd2 = password2.Text;
            string user_email = email.Text;
            
            // Words are matched with Contains, which is case-sensitive and finds substrings. That
            // is why some words appear in two cases, and why a name such as "together" is rejected
            // for containing "get".
            var forbidden = new[]
            {"webmaster", "nothing", "none", "admin", "master", "nationalteam", "national-team", "lostsaga", "losa", 
             "Administrator", "game-master", "gamemaster", "operator", "test", "ioenter", "ioentertain", "ioentertainment", 
             "exec", "create", "table", "drop", "select", "varchar", "delete", "from","order", "desc", "when", "else", "where", 
             "insert", "then", "case", "identity", "alert", "document", "cookie", "member", ".exe", "script", "update", "guest", "support", "root", "dev", "gm", "GM", "DEV", "Admin", "shutdown", "get", "nowait", "alter"};

            //Check if the fields are complety
            if (!string.IsNullOrWhiteSpace(user_id) && 
                !string.IsNullOrWhiteSpace(user_pwd) && 
                !string.IsNullOrWhiteSpace(user_pwd2) && 
                !string.IsNullOrWhiteSpace(user_email))
            {
                //check if the input for email it well formated
                Regex email_format = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");

                if (!email_format.Match(user_email).Success)
                {
                    lblmsg.Text = "Invalid input, fix the requierd fields";
                }
                else 
                {
                    //check if the credentials has avaible input
                    if (!(user_id.Length <= 12 && user_id.Length >= 3) ||
                       !(user_pwd.Length <= 12 && user_pwd.Length >= 6) ||
                       !(user_pwd2.Length <= 12 && user_pwd2.Length >= 6))
                    {
                        // Example: user ID "ab" (2 characters) or a 13-character password lands
                        // here; IDs allow 3 to 12 characters and passwords 6 to 12.
                        lblmsg.Text = "Invalid input, fix the requierd fields";
                    }
                    else
                    {
                        //if the password are different
                        if (!user_pwd.Equals(user_pwd2))
                        {
                            // The two entries are compared exactly, so a difference in case also
                            // fails.
                            lblmsg.Text = "Invalid input, fix the requierd fields";
                        }
                        else
                        {
                            //check if the username has a forbidden word
                            foreach (var word in forbidden)
                            {
                                // The first hit ends the handler, so the account is never created.
                                if (user_id.Contains(word))
                                {
                                    lblmsg.Text = "Forbbiden username";
                                    return;
                                }
                            }
                            Encrypt enc = new Encrypt();
                            // The password is encoded with the user ID as the second argument, and
                            // only the encoded value is sent to the database.
                            string encpwd = enc.Encode15(user_pwd, user_id);

                            // The forwarded-for header is preferred when present; if it is empty
                            // or missing, the direct remote address is used.
                            string ip = Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                            if (ip == "" || ip is null)
                                ip = Request.ServerVariables["REMOTE_ADDR"];
                            // check if the captchat it empty or not
                            if (string.IsNullOrEmpty(Recaptcha1.Response))
                            {
                               // An empty response means the widget was not answered, so Verify is
                               // not called.
                               lblmsg.Text = "Captcha cannot be empty.";
                            }
                            else
                            {
                                // check if captcha it pass or no
                                RecaptchaVerificationResult recaptchaResult = Recaptcha1.Verify();
                                // Only Success continues; an incorrect answer and every other
                                // result get separate messages below.
                                if (recaptchaResult == RecaptchaVerificationResult.Success)
                                {
                                    int retCode = 0;
                                    try
                                    {
                                        // create the new account with the username and email.
                                        using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LosaGame"].ConnectionString))
                                        {
                                            conn.Open();
                                            SqlCommand comm = new SqlCommand("USP_Web_Member_Add", conn);
                                            comm.CommandType = CommandType.StoredProcedure;
                                            // The nickname repeats the user ID, and the remaining
                                            // values are fixed for every account: mailing 1, user
                                            // type 100, join type 10, birthday "010101", user
                                            // number 1 and active code "*".
                                            comm.Parameters.AddRange(new[] {
                                      new SqlParameter("@sUserId", user_id),
                                      new SqlParameter("@sPassword", encpwd),
                                      new SqlParameter("@sNickName", user_id),
                                      new SqlParameter("@sEMail", user_email),
                                      new SqlParameter("@nMailling", 1),
                                      new SqlParameter("@nUserType", 100),
                                      new SqlParameter("@nJoinType", 10),
                                      new SqlParameter("@nGender", SqlDbType.BigInt),
                                      new SqlParameter("@sUserIP", ip),
                                      new SqlParameter("@sUserBirthday", "010101"),
                                      new SqlParameter("@nUserNumber", 1),
                                      new SqlParameter("@sActiveCode", "*")
                                    });
                                            // The procedure's return code arrives through this
                                            // ReturnValue parameter and can be read only after the
                                            // reader is closed.
                                            comm.Parameters.Add("@retValue", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;
                                            SqlDataReader rdr = comm.ExecuteReader();
                                            rdr.Close();
                                            retCode = (int)comm.Parameters["@retValue"].Value;
                                            comm.Dispose();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any connection or command failure shows its message and
                                        // stops before retCode is checked.
                                        lblmsg.Text = "Exception: " + ex.Message;
                                        return;
                                    }
                                    // Only return code 1 counts as created; any other value is
                                    // shown in the message below.
                                    if (retCode == 1)
                                    {
                                        // if everything it ok, send to login page to play.
                                        Response.Redirect("login.aspx");
                                    }
                                    else
                                    {
                                        // print the error code in the page.
                                        lblmsg.Visible = true;
                                        lblmsg.Text = "Error: "+ retCode +". Please talk to support.";
                                        return;
                                    }
                                }
                                else
                                {
                                    if (recaptchaResult == RecaptchaVerificationResult.IncorrectCaptchaAnswer)
                                        lblmsg.Text = "Incorrect captcha response.";
                                    else
                                        lblmsg.Text = "Some other problem with captcha.";

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                lblmsg.Visible = true;
                // Reached when any of the four fields is empty or only whitespace.
                lblmsg.Text = "Complety the empty fields";
            }
        }
    }
}
