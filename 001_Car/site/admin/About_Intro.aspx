<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Dotnet.Admin.About_Intro" Title="关于" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>公司用车管理系统：用车申请、两级审批、派车、车辆、司机、油耗、保养和里程管理。</p>
</asp:Content>
