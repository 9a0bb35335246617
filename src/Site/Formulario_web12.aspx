<%@ Page Title="" Language="C#" MasterPageFile="Site1.Master" Inherits="MIMEBEX.Formulario_web12" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="welcome" runat="server" />
    <asp:LinkButton ID="logout" runat="server" Text="Log out" OnClick="LogOut_Click" />
</asp:Content>
