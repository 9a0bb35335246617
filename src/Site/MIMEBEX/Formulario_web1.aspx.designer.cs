namespace MIMEBEX
{
    public partial class Formulario_web1
    {
        protected global::System.Web.UI.WebControls.Label welcome;

        protected global::System.Web.UI.WebControls.LinkButton logout;

        protected global::System.Web.UI.WebControls.ImageButton gamestartbtn;
    }
}
