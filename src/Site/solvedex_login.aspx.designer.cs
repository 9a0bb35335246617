namespace SOLVEDEX
{
    public partial class solvedex_login
    {
        protected global::System.Web.UI.WebControls.TextBox userID;

        protected global::System.Web.UI.WebControls.TextBox userPWD;
    }
}
