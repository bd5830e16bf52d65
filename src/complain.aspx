<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_complain" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Complaints</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Complaints</h1>
        <select id="status" runat="server">
            <option value="1">Initiated</option>
            <option value="2">In process</option>
            <option value="3">Resolved</option>
            <option value="4">Closed</option>
        </select>
        <asp:Button ID="search" runat="server" Text="Search" OnClick="search_Click" />
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="complain_PageIndexChanging" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="Action" runat="server" Visible='<%# status.Value == "1" %>' CommandName="Action" CommandArgument='<%# Eval("cid") + "," + Eval("inittime") %>' Text="Take in process" />
                        <asp:LinkButton ID="Action1" runat="server" Visible='<%# status.Value == "2" %>' CommandName="Action1" CommandArgument='<%# Eval("cid") + "," + Eval("inittime") %>' Text="Resolve" />
                        <asp:LinkButton ID="Action2" runat="server" Visible='<%# status.Value == "3" %>' CommandName="Action2" CommandArgument='<%# Eval("cid") + "," + Eval("inittime") %>' Text="Close" />
                        <asp:LinkButton ID="Action3" runat="server" CommandName="Action3" CommandArgument='<%# Eval("cid") + "," + Eval("inittime") %>' Text="Details" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p id="complbl" runat="server">No complaints.</p>
    </form>
</body>
</html>
