<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.Search" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
从 <input type="text" id="txt_startdate" runat="server" /> 到 <input type="text" id="txt_enddate" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
<asp:CheckBoxList ID="cb_drivers" runat="server" RepeatDirection="Horizontal" />
<asp:ListView ID="lv_lists" runat="server" OnItemDataBound="lv_lists_ItemDataBound">
<LayoutTemplate><table><tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
<ItemTemplate><tr><td><%#Eval("id")%></td><td><a href="Details.aspx?id=<%#Eval("id")%>"><%#Eval("reason")%></a></td><td><%#Eval("appusername")%></td>
<td><%#Eval("begintime","{0:yyyy-MM-dd HH:mm}")%> - <%#Eval("endtime","{0:yyyy-MM-dd HH:mm}")%></td>
<td><%#Eval("from1")%>→<%#Eval("to1")%></td><td><%#Eval("carname")%> <%#Eval("dusername")%></td><td><asp:Label ID="lbl_process" runat="server" /></td></tr></ItemTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="lv_lists"><Fields><asp:NumericPagerField /></Fields></asp:DataPager>
</asp:Content>
