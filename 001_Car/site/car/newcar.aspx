<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.newcar" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hf_myemail" runat="server" />
事由 <asp:TextBox ID="txt_reason" runat="server" /><br />
开始 <asp:TextBox ID="txt_startdate" runat="server" /> <asp:DropDownList ID="ddl_starttime" runat="server" />
结束 <asp:TextBox ID="txt_enddate" runat="server" /> <asp:DropDownList ID="ddl_endtime" runat="server" /><br />
人数 <asp:TextBox ID="txt_num" runat="server" /><br />
去程 <asp:TextBox ID="txt_from1" runat="server" /> → <asp:TextBox ID="txt_to1" runat="server" />
途经 <asp:TextBox ID="txt_address1" runat="server" /> <asp:TextBox ID="txt_address2" runat="server" /> <asp:TextBox ID="txt_address3" runat="server" /><br />
返程 <asp:TextBox ID="txt_from2" runat="server" /> → <asp:TextBox ID="txt_to2" runat="server" />
途经 <asp:TextBox ID="txt_address6" runat="server" /> <asp:TextBox ID="txt_address7" runat="server" /> <asp:TextBox ID="txt_address8" runat="server" /><br />
车型 <asp:RadioButtonList ID="rbl_usecartype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
<asp:ListItem Selected="True">轿车</asp:ListItem><asp:ListItem>商务车</asp:ListItem><asp:ListItem>不限</asp:ListItem>
</asp:RadioButtonList><br />
<asp:PlaceHolder ID="ph_apply_select_car" runat="server">
<asp:Repeater ID="rpt_car" runat="server"><ItemTemplate>
<label><input type="radio" name="__car" value="<%#Eval("id")%>|<%#Eval("carname")%>|<%#Eval("uid")%>|<%#Eval("displayname")%>|<%#Eval("Tel")%>" />
<%#Eval("carname")%> <%#Eval("carnum")%> <%#Eval("num")%>人 <%#Eval("color")%> <%#Eval("displayname")%></label><br />
</ItemTemplate></asp:Repeater>
</asp:PlaceHolder>
联系人 <asp:TextBox ID="txt_contactname" runat="server" /> 部门 <asp:TextBox ID="txt_contactdept" runat="server" />
电话 <asp:TextBox ID="txt_contacttel" runat="server" /> 邮件 <asp:TextBox ID="txt_contactemail" runat="server" /><br />
特殊要求 <asp:TextBox ID="txt_specialrequire" runat="server" /><br />
一级审批 <asp:DropDownList ID="ddl_audit1" runat="server"><asp:ListItem Value="">--请选择--</asp:ListItem><asp:ListItem Value="0">无需审批</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator ID="rq1" runat="server" ControlToValidate="ddl_audit1" ErrorMessage="*" />
二级审批 <asp:DropDownList ID="ddl_audit2" runat="server"><asp:ListItem Value="">--请选择--</asp:ListItem><asp:ListItem Value="0">无需审批</asp:ListItem></asp:DropDownList>
<asp:RequiredFieldValidator ID="rv2" runat="server" ControlToValidate="ddl_audit2" ErrorMessage="*" />
<asp:DropDownList ID="ddl_audit3" runat="server" Visible="false" /><br />
<asp:Button ID="save" runat="server" Text="提交申请" OnClick="save_Click" />
<asp:PlaceHolder ID="ph_apply_select_car2" runat="server">
<input type="hidden" name="__carid" value="0" /><input type="hidden" name="__carname" /><input type="hidden" name="__duid" value="0" /><input type="hidden" name="__dusername" /><input type="hidden" name="__dtel" />
<script>
function ischkCar() {
  var r = document.querySelector('input[name=__car]:checked'), n = ['__carid', '__carname', '__duid', '__dusername', '__dtel'];
  if (r) for (var i = 0; i < 5; i++) document.getElementsByName(n[i])[0].value = r.value.split('|')[i];
  return true;
}
</script>
</asp:PlaceHolder>
</asp:Content>
