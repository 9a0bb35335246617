<%@ Page Title="Log in" Language="C#" MasterPageFile="Site1.Master" Inherits="SOLVEDEX.solvedex_login" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <p>ID <asp:TextBox ID="userID" runat="server" /></p>
    <p>Password <asp:TextBox ID="userPWD" runat="server" TextMode="Password" /></p>
    <asp:Button runat="server" Text="Log in" OnClick="Login_Click" />
</asp:Content>
