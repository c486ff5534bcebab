<%@ Page Language="C#" Inherits="PBWebApp._Default" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>rpt</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="true" />
<asp:UpdatePanel ID="upTop" runat="server" UpdateMode="Always">
<ContentTemplate>
<asp:PlaceHolder ID="mainWindow" runat="server" />
</ContentTemplate>
</asp:UpdatePanel>
</form>
</body>
</html>
