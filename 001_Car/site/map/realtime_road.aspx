<%@ Page Language="C#" Inherits="Car.map.Realtime_Road" %>
<!DOCTYPE html>
<html>
<head><title>地图</title></head>
<body>
<div id="map"><%=lat%>, <%=lng%> (<%=zoom%>)</div>
</body>
</html>
