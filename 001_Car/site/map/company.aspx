<%@ Page Language="C#" Inherits="Car.map.Company" %>
<!DOCTYPE html>
<html>
<head><title>地图</title></head>
<body>
<div id="map"><%=lat%>, <%=lng%> (<%=zoom%>)</div>
</body>
</html>
