<%@ Page Language="C#" EnableSessionState="True" %>
<%-- Stand-in for the hospital system's sign-in, which is not part of this code: it sets Session["UserName"]
     and Session["OutletCode"] (the ward) from its query and sends the browser on to the page named in ReturnUrl. --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["UserName"] = Request["UserName"];
        Session["OutletCode"] = Request["OutletCode"];
        Response.Redirect(Request["ReturnUrl"] ?? "~/");
    }
</script>
