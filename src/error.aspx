<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_error" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Something went wrong</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Something went wrong</h1>
        <p>The page could not be shown. <a href="dashboard.aspx">Back to the dashboard</a></p>
    </form>
</body>
</html>
