<%@ Page Language="C#" Inherits="PBWebApp.PBUploadFilePage" %>
