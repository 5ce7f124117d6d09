<%@ Page Language="C#" Inherits="Car.Car.Details" %>
<!DOCTYPE html>
<html>
<head><title>申请详情</title></head>
<body>
<asp:Panel ID="pnl_detail" runat="server">
事由 <asp:Label ID="reason" runat="server" /><br />
申请人 <asp:Label ID="appusername" runat="server" /> 申请时间 <asp:Label ID="dt_createdate" runat="server" /><br />
联系人 <asp:Label ID="contactname" runat="server" /> <asp:Label ID="contactdept" runat="server" /> <asp:Label ID="contacttel" runat="server" /> <asp:Label ID="contactemail" runat="server" /><br />
时间 <asp:Label ID="dt_begintime" runat="server" /> 至 <asp:Label ID="dt_endtime" runat="server" /> 人数 <asp:Label ID="numbers" runat="server" /><br />
去 <asp:Label ID="from1" runat="server" /> → <asp:Label ID="to1" runat="server" /><br />
回 <asp:Label ID="from2" runat="server" /> → <asp:Label ID="to2" runat="server" /><br />
车型 <asp:Label ID="usecartype" runat="server" /> 特殊要求 <asp:Label ID="specialrequire" runat="server" />
</asp:Panel>
<asp:Label ID="lbl_address1" runat="server" /> <asp:Label ID="lbl_address2" runat="server" /><br />
车辆 <asp:Label ID="carname" runat="server" /> <asp:Label ID="carnum" runat="server" /> <asp:Label ID="carcolor" runat="server" />
司机 <asp:Label ID="dusername" runat="server" /> <asp:Label ID="dtel" runat="server" /> <asp:Label ID="lbl_tip" runat="server" /><br />
一级审批 <asp:Label ID="audit1" runat="server" /><br />
二级审批 <asp:Label ID="audit2" runat="server" /><br />
派车 <asp:Label ID="audit3" runat="server" /><br />
<asp:PlaceHolder ID="pl_op" runat="server"><a href="print.aspx?id=<%=id%>">打印</a> <a href="delete.aspx?id=<%=id%>">取消</a></asp:PlaceHolder>
</body>
</html>
