// Stand-in for the RecaptchaNet package (not served by this NuGet) and Google's check behind it:
// the control shows a short random code and a text box, and Verify() compares what was typed with it.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Recaptcha.Web
{
    public enum RecaptchaVerificationResult
    {
        Success,
        IncorrectCaptchaAnswer
    }
}

namespace Recaptcha.Web.UI.Controls
{
    public class Recaptcha : WebControl
    {
        static readonly Random random = new Random();

        string SessionKey => "Recaptcha." + UniqueID;

        public string Response => Page.Request.Form[UniqueID];

        public RecaptchaVerificationResult Verify()
        {
            // The code stays in the session after Verify, so one answer passes again; a Google
            // token verifies only once.
            return Response == Page.Session[SessionKey] as string
                ? RecaptchaVerificationResult.Success
                : RecaptchaVerificationResult.IncorrectCaptchaAnswer;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string code;
            lock (random) code = random.Next(100000, 1000000).ToString();
            Page.Session[SessionKey] = code;
            writer.Write("<span class=\"captcha\">" + code + "</span> <input type=\"text\" name=\"" + UniqueID + "\" />");
        }
    }
}
