<%@ Page Language="C#" Inherits="Car.Car.Print" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>派车单</title></head>
<body>
<form id="form1" runat="server">
<h3>派车单 No.<asp:Label ID="ltl_id1" runat="server" /></h3>
<table border="1">
<tr><td>用车人</td><td><asp:Label ID="displayname" runat="server" /></td><td>部门</td><td><asp:Label ID="dept" runat="server" /></td></tr>
<tr><td>日期</td><td><asp:Label ID="date" runat="server" /></td><td>人数</td><td><asp:Label ID="num" runat="server" /></td></tr>
<tr><td>事由</td><td colspan="3"><asp:Label ID="reason" runat="server" /></td></tr>
<tr><td>出发</td><td><asp:Label ID="to" runat="server" /></td><td>返回</td><td><asp:Label ID="back" runat="server" /></td></tr>
<tr><td>目的地</td><td colspan="3"><asp:Label ID="address" runat="server" /></td></tr>
<tr><td>司机</td><td><asp:Label ID="driver" runat="server" /></td><td>车牌</td><td><asp:Label ID="carnum" runat="server" /></td></tr>
<tr><td>一级审批</td><td colspan="3"><asp:Label ID="note1" runat="server" /></td></tr>
<tr><td>二级审批</td><td colspan="3"><asp:Label ID="note2" runat="server" /></td></tr>
<tr><td>派车</td><td colspan="3"><asp:Label ID="note3" runat="server" /></td></tr>
</table>
打印时间 <asp:Label ID="lbl_print1" runat="server" />
</form>
</body>
</html>
