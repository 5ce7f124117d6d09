<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.MyCar" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CheckBox ID="cb_hiddlecancel" runat="server" Text="隐藏已取消" AutoPostBack="true" />
<asp:CheckBox ID="cb_shownotassign" runat="server" Text="只看未派车" AutoPostBack="true" />
<asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound">
<LayoutTemplate><table><tr><th>编号</th><th>事由</th><th>时间</th><th>路线</th><th>车辆</th><th>司机</th><th>状态</th><th></th></tr><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
<ItemTemplate><tr><td><%#Eval("id")%></td><td><a href="Details.aspx?id=<%#Eval("id")%>"><%#Eval("reason")%></a></td>
<td><%#Eval("begintime","{0:yyyy-MM-dd HH:mm}")%> - <%#Eval("endtime","{0:yyyy-MM-dd HH:mm}")%></td>
<td><%#Eval("from1")%>→<%#Eval("to1")%> <%#Eval("from2")%>→<%#Eval("to2")%></td><td><%#Eval("carname")%></td><td><%#Eval("dusername")%></td>
<td><asp:Label ID="lbl_process" runat="server" /></td>
<td><asp:HyperLink ID="hl_print" runat="server" Text="打印" /> <asp:HyperLink ID="hl_cancel" runat="server" Text="取消" /></td></tr></ItemTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
