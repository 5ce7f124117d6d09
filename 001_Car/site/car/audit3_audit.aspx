<%@ Page Language="C#" Inherits="Car.Car.audit3_audit" %>
<!DOCTYPE html>
<html>
<head><title>派车</title></head>
<body>
<form id="form1" runat="server">
用车时间 <asp:Label ID="hf_orgin_begintime" runat="server" /> 至 <asp:Label ID="hf_orgin_endtime" runat="server" /><br />
<asp:HiddenField ID="hf_orgin_carid" runat="server" />
车辆 <asp:DropDownList ID="ddl_car" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddl_car_SelectedIndexChanged">
<asp:ListItem Value="">--请选择车辆--</asp:ListItem>
</asp:DropDownList>
<asp:Label ID="lbl_tip" runat="server" /><br />
<asp:RadioButtonList ID="ddl_totalpoint" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1" Selected="True">分配</asp:ListItem><asp:ListItem Value="-1">拒绝</asp:ListItem>
</asp:RadioButtonList>
备注 <asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" /><br />
通知司机手机 <asp:TextBox ID="txt_noticemobile" runat="server" /><br />
<asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
</form>
</body>
</html>
