<%@ Page Title="Play" Language="C#" MasterPageFile="Site1.Master" Inherits="SOLVEDEX.solvedex_play" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="welcome" runat="server" />
    <asp:LinkButton ID="logout" runat="server" Text="Log out" OnClick="LogOut_Click" />
    <p><asp:ImageButton ID="gamestartbtn" runat="server" AlternateText="Start" OnClick="Start_Click" /></p>
    <asp:Label ID="errormsg" runat="server" />
</asp:Content>
