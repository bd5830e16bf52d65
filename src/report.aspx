<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_report" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Report</h1>
        <p>From <input type="text" id="date1" runat="server" placeholder="yyyy-mm-dd" /> to <input type="text" id="date2" runat="server" placeholder="yyyy-mm-dd" />
            <asp:Button ID="generate" runat="server" Text="Generate" OnClick="generate_Click" /></p>
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="grid_PageIndexChanging" />
        <p id="reportlbl" runat="server" visible="false">No orders in this range.</p>
        <p>Total <asp:Label ID="total" runat="server" /></p>
    </form>
</body>
</html>
