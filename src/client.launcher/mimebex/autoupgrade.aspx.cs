/*
 * The load handler is empty, so the page output comes only from its markup.
 */
using System;
using System.Web;
using System.Web.UI;

namespace MIMEBEX.client_launcher
{
    public partial class autoupgrade : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
