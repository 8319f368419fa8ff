using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI;
using Cylaza.Sysatro.CAS.Domain;

/// <summary>
/// Functions that the hospital system's pages share.
/// </summary>
public class GenFunction
{
    /// <summary>Fills the hospital's placeholders of a print template: [Hospital Name] and [HospitalAddress].</summary>
    public void HospitalInformation(ref string strHtml, string strHospCode = "")
    {
        DataTable dt = new HospitalBLL().GetHospitalDetails(strHospCode);
        string strName = "";
        string strAddress = "";
        if (dt.Rows.Count > 0)
        {
            strName = dt.Rows[0]["HOSP_NAME"].ToString();
            strAddress = dt.Rows[0]["HOSP_ADDRESS"].ToString();
        }
        strHtml = strHtml.Replace("[Hospital Name]", HttpUtility.HtmlEncode(strName)).Replace("[HospitalAddress]", HttpUtility.HtmlEncode(strAddress));
    }

    /// <summary>Runs a script in the browser once the page has loaded its elements.</summary>
    public void RunScript(Page objPage, string strScript, bool blnAddScriptTags)
    {
        objPage.ClientScript.RegisterStartupScript(objPage.GetType(), strScript, strScript, blnAddScriptTags);
    }

    /// <summary>Appends an error to App_Data/ErrorLog.txt under the application's root.</summary>
    public void AddToLogFile(string strMessage, Exception ex, string strForm = "", string strUser = "")
    {
        string strFolder = HttpRuntime.AppDomainAppPath + "App_Data";
        Directory.CreateDirectory(strFolder);
        File.AppendAllText(Path.Combine(strFolder, "ErrorLog.txt"), DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture) +
            " " + strMessage + " " + strForm + " " + strUser + Environment.NewLine + ex + Environment.NewLine);
    }

    /// <summary>Sets dtDate to strDate read in the format strFormat; leaves it as it is when strDate is not in that format.</summary>
    public void ConvertToDate(string strDate, ref DateTime dtDate, string strFormat)
    {
        DateTime dtParsed;
        if (DateTime.TryParseExact(strDate, strFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtParsed))
        {
            dtDate = dtParsed;
        }
    }

    /// <summary>The date in the format strFormat.</summary>
    public string GetDateString(DateTime dtDate, string strFormat)
    {
        return dtDate.ToString(strFormat, CultureInfo.InvariantCulture);
    }
}
