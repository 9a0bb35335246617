namespace SOLVEDEX
{
    public partial class solvedex_play
    {
        protected global::System.Web.UI.WebControls.Label welcome;

        protected global::System.Web.UI.WebControls.LinkButton logout;

        protected global::System.Web.UI.WebControls.ImageButton gamestartbtn;

        protected global::System.Web.UI.WebControls.Label errormsg;
    }
}
