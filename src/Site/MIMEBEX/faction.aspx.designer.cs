namespace MIMEBEX
{
    public partial class faction
    {
        protected global::System.Web.UI.WebControls.Label welcome;

        protected global::System.Web.UI.WebControls.LinkButton logout;

        protected global::System.Web.UI.WebControls.Button btnJoin;
    }
}
