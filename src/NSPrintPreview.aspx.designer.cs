// The controls of NS/NSPrintPreview.aspx that the code-behind uses.

public partial class NS_NSPrintPreview {

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spTitle;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblid;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblPatient;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblAge;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lblSex;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PrintAreaDiv;
}
