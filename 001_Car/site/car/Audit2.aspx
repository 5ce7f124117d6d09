<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.Audit2" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CheckBox ID="cb_showall" runat="server" Text="显示全部" AutoPostBack="true" />
<asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound">
<LayoutTemplate><table><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
<ItemTemplate><tr><td><%#Eval("id")%></td><td><a href="Details.aspx?id=<%#Eval("id")%>"><%#Eval("reason")%></a></td><td><%#Eval("appusername")%></td>
<td><%#Eval("begintime","{0:yyyy-MM-dd HH:mm}")%> - <%#Eval("endtime","{0:yyyy-MM-dd HH:mm}")%></td>
<td><%#Eval("from1")%>→<%#Eval("to1")%></td><td><%#Eval("carname")%> <%#Eval("dusername")%></td><td><asp:Label ID="lbl_process" runat="server" /></td>
<td><a id="_a_<%#Eval("id")%>" href="audit2_audit.aspx?id=<%#Eval("id")%>" target="_blank">处理</a></td></tr></ItemTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
