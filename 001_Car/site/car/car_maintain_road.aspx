<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.CarMaintain_Road" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><style>.hide{display:none}</style></asp:Content>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" />
<input type="button" value="保存" onclick="savekm()" />
<table id="km" border="1">
<tr><th>车辆</th><th>司机</th><th class="hide"></th><th>1月</th><th>2月</th><th>3月</th><th>4月</th><th>5月</th><th>6月</th><th>7月</th><th>8月</th><th>9月</th><th>10月</th><th>11月</th><th>12月</th></tr>
<tbody contenteditable="true"><asp:Literal ID="lbl_km" runat="server" /></tbody>
</table>
<script>
function savekm() {
  var a = [], c = document.querySelectorAll('#km td.tdedit');
  for (var i = 0; i < c.length; i++) a.push(c[i].innerText.trim());
  var x = new XMLHttpRequest();
  x.open('POST', 'ajax/Car_SaveKm.aspx');
  x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
  x.onload = function () { alert('已保存'); };
  x.send('year=' + document.getElementById('<%=ddl_year.ClientID%>').value + '&kms=' + encodeURIComponent(a.join(',')));
}
</script>
</asp:Content>
