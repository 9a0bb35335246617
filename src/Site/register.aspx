<%@ Page Title="Register" Language="C#" MasterPageFile="Site1.Master" Inherits="SOLVEDEX.solvedex_register" %>
<%@ Register Assembly="Recaptcha.Web" Namespace="Recaptcha.Web.UI.Controls" TagPrefix="recaptcha" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>ID <asp:TextBox ID="user" runat="server" MaxLength="12" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator3" runat="server" ControlToValidate="user" ValidationExpression="^.{3,12}$" ErrorMessage="3 to 12 characters" />
        <asp:RegularExpressionValidator ID="AlphanumericalVal2" runat="server" ControlToValidate="user" ValidationExpression="^[a-zA-Z0-9]*$" ErrorMessage="Letters and digits only" /></p>
    <p>E-mail <asp:TextBox ID="email" runat="server" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator2" runat="server" ControlToValidate="email" ValidationExpression="^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$" ErrorMessage="Invalid e-mail" /></p>
    <p>Password <asp:TextBox ID="password" runat="server" TextMode="Password" MaxLength="12" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="password" ValidationExpression="^.{6,12}$" ErrorMessage="6 to 12 characters" /></p>
    <p>Password again <asp:TextBox ID="password2" runat="server" TextMode="Password" MaxLength="12" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidator4" runat="server" ControlToValidate="password2" ValidationExpression="^.{6,12}$" ErrorMessage="6 to 12 characters" />
        <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="password2" ControlToCompare="password" ErrorMessage="Passwords differ" /></p>
    <p><recaptcha:Recaptcha ID="Recaptcha1" runat="server" /></p>
    <asp:Button ID="btnReg" runat="server" Text="Register" OnClick="Reg_Click" />
    <p><asp:Label ID="lblmsg" runat="server" /></p>
</asp:Content>
