<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Session expired</title></head>
<body>
    <p>Your session has expired.</p>
    <p><a href="SignIn.axd">Sign in again</a></p>
</body>
</html>
