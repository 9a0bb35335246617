namespace MIMEBEX
{
    public partial class Formulario_web12
    {
        protected global::System.Web.UI.WebControls.Label welcome;

        protected global::System.Web.UI.WebControls.LinkButton logout;
    }
}
