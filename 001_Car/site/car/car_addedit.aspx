<%@ Page Language="C#" Inherits="Car.Car.car_addedit" %>
<!DOCTYPE html>
<html>
<head><title>车辆</title></head>
<body>
<form id="form1" runat="server">
车辆名称 <asp:TextBox ID="txt_carname" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_carname" ErrorMessage="请填写车辆名称" /><br />
车牌 <asp:TextBox ID="txt_carnum" runat="server" /> 座位 <asp:TextBox ID="txt_num" runat="server" /><br />
状态 <asp:DropDownList ID="ddl_status" runat="server"><asp:ListItem>正常</asp:ListItem><asp:ListItem>维修</asp:ListItem><asp:ListItem>停用</asp:ListItem></asp:DropDownList>
司机 <asp:DropDownList ID="ddl_duid" runat="server" /><br />
颜色 <asp:TextBox ID="txt_color" runat="server" /> 备注 <asp:TextBox ID="txt_note" runat="server" /><br />
<asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
<asp:Button ID="btn_edit" runat="server" Text="保存" OnClick="btn_edit_Click" />
<asp:Button ID="btn_del" runat="server" Text="删除" OnClick="btn_del_click" CausesValidation="false" OnClientClick="return confirm('删除?')" />
<asp:PlaceHolder ID="ph_record" runat="server">
<h4>保险</h4>
<select name="insuresel"><asp:Literal ID="lt_options" runat="server" /></select>
保险公司 <asp:TextBox ID="txt_insurename" runat="server" /> 金额 <asp:TextBox ID="txt_money" runat="server" />
起 <asp:TextBox ID="txt_begintime" runat="server" /> 止 <asp:TextBox ID="txt_endtime" runat="server" />
<asp:Button ID="btn_add" runat="server" Text="添加保险" OnClick="btn_add1_Click" />
<asp:Repeater ID="rpt_insure" runat="server"><HeaderTemplate><table></HeaderTemplate>
<ItemTemplate><tr><td><%#Eval("insuretype")%></td><td><%#Eval("insurename")%></td><td><%#Eval("money")%></td><td><%#Eval("begintime","{0:yyyy-MM-dd}")%> - <%#Eval("endtime","{0:yyyy-MM-dd}")%></td><td><%#insureState(Eval("endtime"))%></td><td><%#Eval("username")%></td>
<td><a href="ajax/car_insure_nj.ashx?type=insure&amp;id=<%#Eval("id")%>" target="_blank">删除</a></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></asp:Repeater>
<h4>年检</h4>
经办人 <asp:TextBox ID="txt_njusername" runat="server" /> 费用 <asp:TextBox ID="txt_money2" runat="server" />
年检日期 <asp:TextBox ID="txt_njdate" runat="server" /> 到期 <asp:TextBox ID="txt_expiredate" runat="server" /> 备注 <asp:TextBox ID="TextBox1" runat="server" />
<asp:Button ID="btn_add2" runat="server" Text="添加年检" OnClick="btn_add2_Click" />
<asp:Repeater ID="rpt_nj" runat="server"><HeaderTemplate><table></HeaderTemplate>
<ItemTemplate><tr><td><%#Eval("njusername")%></td><td><%#Eval("money")%></td><td><%#Eval("njdate","{0:yyyy-MM-dd}")%></td><td><%#Eval("expiredate","{0:yyyy-MM-dd}")%></td><td><%#Eval("note")%></td><td><%#Eval("username")%></td>
<td><a href="ajax/car_insure_nj.ashx?type=nj&amp;id=<%#Eval("id")%>" target="_blank">删除</a></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate></asp:Repeater>
</asp:PlaceHolder>
</form>
</body>
</html>
