<%@ Page Title="Home" Language="C#" MasterPageFile="Site1.Master" Inherits="MIMEBEX.Formulario_web1" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="welcome" runat="server" />
    <asp:LinkButton ID="logout" runat="server" Text="Log out" OnClick="LogOut_Click" />
    <p><asp:ImageButton ID="gamestartbtn" runat="server" AlternateText="Game Start" OnClick="GameStart_Click" /></p>
</asp:Content>
