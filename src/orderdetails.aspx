<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_orderdetails" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Order details</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Order details</h1>
        <p>Order no. <asp:Label ID="oidno" runat="server" /> Time <asp:Label ID="time" runat="server" /></p>
        <h2>Customer</h2>
        <p>First name <input type="text" id="firstname" runat="server" /> Last name <input type="text" id="lastname" runat="server" /></p>
        <p>Phone <input type="text" id="phone" runat="server" /> Phone 2 <input type="text" id="phone2" runat="server" /></p>
        <p>City <input type="text" id="city" runat="server" /></p>
        <p>Address <textarea id="address" runat="server"></textarea></p>
        <h2>Order</h2>
        <p><asp:CheckBox ID="pickup" runat="server" Text="Pickup" Enabled="false" /></p>
        <p>Description <asp:Label ID="dsc" runat="server" /> Agent <asp:Label ID="agent" runat="server" /></p>
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="order_PageIndexChanging" />
        <p><asp:Label ID="tota" runat="server" Text="Total" /> <asp:TextBox ID="tot" runat="server" ReadOnly="true" /></p>
        <p>Delivery charge <asp:Label ID="dcharge" runat="server" /></p>
        <asp:Button ID="ServerButton" runat="server" Text="Receipt" OnClick="ServerButton_Click" />
        <div id="receipt" style="display:none">
            <h2><asp:Label ID="shopname" runat="server" /></h2>
            <p><asp:Label ID="shopbranch" runat="server" /> - <asp:Label ID="shopno" runat="server" /></p>
            <p>Order no. <span id="orderno" runat="server"></span></p>
            <p>Time: <asp:Label ID="rtime" runat="server" /></p>
            <p>Name: <asp:Label ID="rname" runat="server" /></p>
            <p>Phone: <asp:Label ID="rphone" runat="server" /></p>
            <p>Address: <asp:Label ID="raddress" runat="server" />, <asp:Label ID="rcity" runat="server" /></p>
            <asp:GridView ID="GridView2" runat="server" />
            <p>Total: <asp:Label ID="totamt" runat="server" /></p>
            <p>Payable: <asp:Label ID="payable" runat="server" /></p>
            <p>Note: <asp:Label ID="note" runat="server" EnableViewState="false" /></p>
            <p>Description: <asp:Label ID="desc" runat="server" /></p>
            <p>Printed: <asp:Label ID="rrtime" runat="server" /></p>
        </div>
    </form>
</body>
</html>
