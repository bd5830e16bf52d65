<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>Branch sign-in</h1>
        <p>User name <input type="text" id="username" runat="server" /></p>
        <p>Password <input type="password" id="password" runat="server" /></p>
        <asp:Button ID="login" runat="server" Text="Sign in" OnClick="login_Click" />
        <p><asp:Label ID="loginlbl" runat="server" /></p>
    </form>
</body>
</html>
