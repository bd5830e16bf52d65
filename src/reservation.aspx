<%@ Page Language="C#" AutoEventWireup="true" Inherits="pages_reservation" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Reservations</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="dashboard.aspx">Dashboard</a> | <a href="complain.aspx">Complaints</a> | <a href="order.aspx">Orders</a> | <a href="product.aspx">Products</a> | <a href="deals.aspx">Deals</a> | <a href="reservation.aspx">Reservations</a> | <a href="report.aspx">Report</a></p>
        <h1>Reservations</h1>
        <select id="status" runat="server">
            <option value="1">Pending</option>
            <option value="2">Approved</option>
        </select>
        <asp:Button ID="search" runat="server" Text="Search" OnClick="search_Click" />
        <asp:GridView ID="GridView1" runat="server" AllowPaging="true" PageSize="10" OnPageIndexChanging="reserve_PageIndexChanging" OnRowCommand="GridView1_RowCommand">
            <Columns>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="Action" runat="server" Visible='<%# status.Value == "1" %>' CommandName="Action" CommandArgument='<%# Eval("rid") + "," + Eval("reservetime") %>' Text="Approve" />
                        <asp:LinkButton ID="Action1" runat="server" CommandName="Action1" CommandArgument='<%# Eval("rid") + "," + Eval("reservetime") %>' Text="Finish" />
                        <asp:LinkButton ID="Action2" runat="server" CommandName="Action2" CommandArgument='<%# Eval("rid") + "," + Eval("reservetime") %>' Text="Details" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p id="reservelbl" runat="server">No reservations.</p>
    </form>
</body>
</html>
