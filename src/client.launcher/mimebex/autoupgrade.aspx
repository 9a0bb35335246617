<%@ Page Language="C#" Inherits="MIMEBEX.client_launcher.autoupgrade" %>
<!DOCTYPE html>
<html>
<head><title>Lost Saga</title></head>
<body><p>Lost Saga launcher</p></body>
</html>
