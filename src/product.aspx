<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_product" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Products</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Products</h1>
        <select id="status" runat="server">
            <option value="1">On sale</option>
            <option value="2">Off sale</option>
        </select>
        <asp:Button ID="search" runat="server" Text="Search" OnClick="search_Click" />
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="product_PageIndexChanging" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="Action" runat="server" Visible='<%# status.Value == "1" %>' CommandName="Action" CommandArgument='<%# Eval("unitid") %>' Text="Switch off" />
                        <asp:LinkButton ID="Action1" runat="server" Visible='<%# status.Value == "2" %>' CommandName="Action1" CommandArgument='<%# Eval("unitid") %>' Text="Switch on" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p id="prodlbl" runat="server">No products.</p>
    </form>
</body>
</html>
