<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<%@ Register Src="~/MenuUC.ascx" TagPrefix="uc" TagName="MenuUC" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Menu</title>
    <script type="text/javascript" src="js/menu.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <uc:MenuUC ID="MenuUC1" runat="server" />
    </form>
</body>
</html>
