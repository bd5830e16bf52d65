<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_order" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Orders</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Orders</h1>
        <select id="status" runat="server">
            <option value="1">Open</option>
            <option value="2">Closed</option>
        </select>
        <asp:Button ID="search" runat="server" Text="Search" OnClick="search_Click" />
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="order_PageIndexChanging" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="Action" runat="server" Visible='<%# status.Value == "1" %>' CommandName="Action" CommandArgument='<%# Eval("oid") + "," + Eval("ordertime") %>' Text="Close" />
                        <asp:LinkButton ID="Action2" runat="server" CommandName="Action2" CommandArgument='<%# Eval("oid") + "," + Eval("ordertime") %>' Text="Details" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p id="orderlbl" runat="server">No orders.</p>
    </form>
</body>
</html>
