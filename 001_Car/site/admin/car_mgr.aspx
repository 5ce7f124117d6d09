<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Car.admin.car_mgr" Title="车辆" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" DataKeyNames="id"
    AutoGenerateColumns="false" AutoGenerateEditButton="true" OnRowUpdating="GridView1_RowUpdating">
<Columns>
<asp:BoundField DataField="carname" HeaderText="车辆" ReadOnly="true" />
<asp:BoundField DataField="carnum" HeaderText="车牌" ReadOnly="true" />
<asp:TemplateField HeaderText="默认司机">
<ItemTemplate><%# Eval("dusername") %></ItemTemplate>
<EditItemTemplate>
<asp:DropDownList ID="ddl_drivers" runat="server" DataSource='<%# CarHelper.GetDrivers() %>' DataTextField="username" DataValueField="uid" />
</EditItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
</ContentTemplate></asp:UpdatePanel>
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
    SelectCommand="select id, carname, carnum, dusername from car_lists order by id"
    UpdateCommand="update car_lists set dusername=@dusername, duid=@duid where id=@id">
<UpdateParameters>
<asp:Parameter Name="dusername" Type="String" />
<asp:Parameter Name="duid" Type="Int32" />
</UpdateParameters>
</asp:SqlDataSource>
</asp:Content>
