<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_reservedetails" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Reservation details</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Reservation details</h1>
        <p>Reservation no. <asp:Label ID="ridno" runat="server" /> Called <asp:Label ID="calltime" runat="server" /></p>
        <h2>Customer</h2>
        <p>First name <input type="text" id="firstname" runat="server" /> Last name <input type="text" id="lastname" runat="server" /></p>
        <p>Phone <input type="text" id="phone" runat="server" /> Phone 2 <input type="text" id="phone2" runat="server" /></p>
        <p>City <input type="text" id="city" runat="server" /></p>
        <p>Address <textarea id="address" runat="server"></textarea></p>
        <h2>Party</h2>
        <p>Date <asp:Label ID="Text6" runat="server" /></p>
        <p>Guests <input type="text" id="Text1" runat="server" /> Children <input type="text" id="Text2" runat="server" /> Child chairs <input type="text" id="Text3" runat="server" /></p>
        <p>Senior citizens <input type="text" id="Text4" runat="server" /> Wheelchairs <input type="text" id="Text5" runat="server" /></p>
        <p>Type <input type="text" id="Text7" runat="server" /> Smoking <input type="text" id="Text8" runat="server" /></p>
        <p>Description <input type="text" id="Text9" runat="server" /></p>
        <button type="button" onclick="launchModal()">Receipt</button>
        <div id="receipt" style="display:none">
            <h2><asp:Label ID="shopname" runat="server" /></h2>
            <p><asp:Label ID="shopbranch" runat="server" /> - <asp:Label ID="shopno" runat="server" /></p>
            <p>Reservation no. <span id="reserveno" runat="server"></span></p>
            <p>Called: <asp:Label ID="rtime" runat="server" /></p>
            <p>Name: <asp:Label ID="rname" runat="server" /></p>
            <p>Phone: <asp:Label ID="rphone" runat="server" /></p>
            <p>Address: <asp:Label ID="raddress" runat="server" />, <asp:Label ID="rcity" runat="server" /></p>
            <p>Date: <asp:Label ID="rdated" runat="server" /></p>
            <p>Guests: <asp:Label ID="rguest" runat="server" /> Children: <asp:Label ID="rchild" runat="server" /> Child chairs: <asp:Label ID="rchair" runat="server" /></p>
            <p>Senior citizens: <asp:Label ID="rcitizen" runat="server" /> Wheelchairs: <asp:Label ID="rwheelchair" runat="server" /></p>
            <p>Smoking: <asp:Label ID="rsmoke" runat="server" /> Type: <asp:Label ID="rtype" runat="server" /></p>
            <p>Note: <asp:Label ID="note" runat="server" /></p>
            <p>Printed: <asp:Label ID="rrtime" runat="server" /></p>
        </div>
    </form>
</body>
</html>
