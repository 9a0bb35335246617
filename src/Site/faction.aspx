<%@ Page Title="Faction" Language="C#" MasterPageFile="Site1.Master" Inherits="MIMEBEX.faction" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="welcome" runat="server" />
    <asp:LinkButton ID="logout" runat="server" Text="Log out" OnClick="LogOut_Click" />
    <p><label><input type="radio" name="faction" value="order" /> Order</label>
        <label><input type="radio" name="faction" value="legion" /> Legion</label></p>
    <asp:Button ID="btnJoin" runat="server" Text="Join Faction" OnClick="Join_Click" />
</asp:Content>
