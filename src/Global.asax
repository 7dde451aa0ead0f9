<%@ Application Codebehind="Global.asax.cs" Inherits="EAD_TERM_PROJECT_SECOND_EVALUATION.MvcApplication" Language="C#" %>
