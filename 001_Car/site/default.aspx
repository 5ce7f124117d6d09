<%@ Page Language="C#" AutoEventWireup="true" Inherits="Car._default" %>
<!DOCTYPE html>
<html>
<head><title>Car</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
