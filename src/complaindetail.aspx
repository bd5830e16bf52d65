<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_complaindetail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Complaint details</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Complaint details</h1>
        <p>Complaint no. <asp:Label ID="cidno" runat="server" /></p>
        <h2>Customer</h2>
        <p>First name <input type="text" id="firstname" runat="server" /> Last name <input type="text" id="lastname" runat="server" /></p>
        <p>Phone <input type="text" id="phone" runat="server" /> Phone 2 <input type="text" id="phone2" runat="server" /></p>
        <p>City <input type="text" id="city" runat="server" /></p>
        <p>Address <textarea id="address" runat="server"></textarea></p>
        <h2>Complaint</h2>
        <p>Time <asp:Label ID="time" runat="server" /> Type <asp:Label ID="type" runat="server" /> Order <asp:Label ID="order" runat="server" /></p>
        <p>Description <textarea id="description" runat="server"></textarea></p>
        <button type="button" onclick="launchModal()">Receipt</button>
        <div id="receipt" style="display:none">
            <h2><asp:Label ID="shopname" runat="server" /></h2>
            <p><asp:Label ID="shopbranch" runat="server" /> - <asp:Label ID="shopno" runat="server" /></p>
            <p>Complaint no. <span id="compno" runat="server"></span></p>
            <p>Time: <asp:Label ID="rtime" runat="server" /></p>
            <p>Name: <asp:Label ID="rname" runat="server" /></p>
            <p>Phone: <asp:Label ID="rphone" runat="server" /></p>
            <p>Address: <asp:Label ID="raddress" runat="server" />, <asp:Label ID="rcity" runat="server" /></p>
            <p>Order: <asp:Label ID="aorder" runat="server" /> Type: <asp:Label ID="ctype" runat="server" /></p>
            <p>Complaint: <asp:Label ID="desc" runat="server" /></p>
            <p>Printed: <asp:Label ID="rrtime" runat="server" /></p>
        </div>
    </form>
</body>
</html>
