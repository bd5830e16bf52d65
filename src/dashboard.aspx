<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_dashboard" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Pending orders</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Pending orders</h1>
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="OnTimerIntervalElapse" />
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="order_PageIndexChanging" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="Action" runat="server" CommandName="Action" CommandArgument='<%# Eval("oid") + "," + Eval("ordertime") %>' Text="Accept" />
                        <asp:LinkButton ID="Action2" runat="server" CommandName="Action2" CommandArgument='<%# Eval("oid") + "," + Eval("ordertime") %>' Text="Details" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p id="orderlbl" runat="server">No pending orders.</p>
    </form>
</body>
</html>
