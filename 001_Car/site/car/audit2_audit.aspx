<%@ Page Language="C#" Inherits="Car.Car.audit2_audit" %>
<!DOCTYPE html>
<html>
<head><title>审批</title></head>
<body>
<form id="form1" runat="server">
<asp:RadioButtonList ID="ddl_totalpoint" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1" Selected="True">同意</asp:ListItem><asp:ListItem Value="-1">拒绝</asp:ListItem>
</asp:RadioButtonList>
<asp:TextBox ID="txt_note" runat="server" TextMode="MultiLine" />
<asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
</form>
</body>
</html>
