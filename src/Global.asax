<%@ Application Codebehind="Global.asax.cs" Inherits="cmsbeta5.MvcApplication" Language="C#" %>
