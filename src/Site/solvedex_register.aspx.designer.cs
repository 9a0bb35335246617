namespace SOLVEDEX
{
    public partial class solvedex_register
    {
        protected global::System.Web.UI.WebControls.TextBox user;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator3;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator AlphanumericalVal2;

        protected global::System.Web.UI.WebControls.TextBox email;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

        protected global::System.Web.UI.WebControls.TextBox password;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;

        protected global::System.Web.UI.WebControls.TextBox password2;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator4;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;

        protected global::Recaptcha.Web.UI.Controls.Recaptcha Recaptcha1;

        protected global::System.Web.UI.WebControls.Button btnReg;

        protected global::System.Web.UI.WebControls.Label lblmsg;
    }
}
