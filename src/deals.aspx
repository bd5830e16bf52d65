<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_deals" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Deals</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Deals</h1>
        <select id="status" runat="server">
            <option value="1">On sale</option>
            <option value="2">Off sale</option>
        </select>
        <asp:Button ID="search" runat="server" Text="Search" OnClick="search_Click" />
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="deal_PageIndexChanging" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="Action" runat="server" Visible='<%# status.Value == "1" %>' CommandName="Action" CommandArgument='<%# Eval("did") %>' Text="Switch off" />
                        <asp:LinkButton ID="Action1" runat="server" Visible='<%# status.Value == "2" %>' CommandName="Action1" CommandArgument='<%# Eval("did") %>' Text="Switch on" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p id="prodlbl" runat="server">No deals.</p>
    </form>
</body>
</html>
