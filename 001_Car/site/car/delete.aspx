<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.Delete" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:HiddenField ID="hf_myemail" runat="server" />
<asp:Button ID="Button1" runat="server" Text="确认取消申请" OnClick="Button1_Click" />
</asp:Content>
