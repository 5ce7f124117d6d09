<%@ Page Language="C#" Inherits="Car.Car.driver_addedit" %>
<!DOCTYPE html>
<html>
<head><title>司机</title></head>
<body>
<form id="form1" runat="server">
用户 <asp:DropDownList ID="ddl_drivername" runat="server" />
准驾车型 <asp:DropDownList ID="ddl_drivercartype" runat="server"><asp:ListItem>A1</asp:ListItem><asp:ListItem>A2</asp:ListItem><asp:ListItem>B1</asp:ListItem><asp:ListItem>B2</asp:ListItem><asp:ListItem>C1</asp:ListItem><asp:ListItem>C2</asp:ListItem></asp:DropDownList><br />
生日 <asp:TextBox ID="txt_birthday" runat="server" /> 初次领证 <asp:TextBox ID="txt_firstdriver" runat="server" /><br />
驾照有效期 <asp:TextBox ID="txt_from1" runat="server" /> 至 <asp:TextBox ID="txt_to1" runat="server" /><br />
备注 <asp:TextBox ID="txt_note" runat="server" /><br />
<asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
<asp:Button ID="btn_edit" runat="server" Text="保存" OnClick="btnAdd_Click" />
<asp:Button ID="btn_del" runat="server" Text="取消司机身份" OnClick="btn_del_click" OnClientClick="return confirm('移除?')" />
<asp:PlaceHolder ID="ph_addkf" runat="server">
<h4>扣分</h4>
日期 <asp:TextBox ID="txt_kfdate" runat="server" /> 分数 <asp:TextBox ID="txt_kf" runat="server" />
<asp:Button ID="btn_addkf" runat="server" Text="记录" OnClick="btn_addkf_Click" />
<asp:Repeater ID="rpt_kf" runat="server"><HeaderTemplate><table></HeaderTemplate>
<ItemTemplate><tr><td><%#Eval("kfdate","{0:yyyy-MM-dd}")%></td><td><%#Eval("kf")%></td><td><%#Eval("username")%></td><td><a href="ajax/car_kf.aspx?id=<%#Eval("id")%>" target="_blank">删除</a></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></asp:Repeater>
</asp:PlaceHolder>
</form>
</body>
</html>
