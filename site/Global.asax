<%@ Application Inherits="PBWebApp.Global" %>
