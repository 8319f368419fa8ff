/*
 * Builds the print-preview HTML for a report on particulate matter found in an I/V bottle and
 * writes it into PrintAreaDiv. IVparticulateReport reads the IvparticulateReporting.html template
 * from the site's html folder and lets GenFunction fill in hospital details. It then replaces
 * [Heading], [PATIENTDETAILS], [DETAILS] and [PrintDate] in turn. The patient block comes from
 * GenarateIpPatientInfo, which reads Pt_No and ipno from the request. The detail table comes from
 * the first row that IvParticulateBLL returns for Pt_No, ipno and the given slno, and both methods
 * log any exception through GenFunction.AddToLogFile instead of rethrowing it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using Microsoft.VisualBasic;
using Cylaza.Sysatro.CAS.Domain;
using System.Reflection;
public partial class NS_NSPrintPreview : System.Web.UI.Page
{
    /// <summary>
    /// To generate i.v particulate reporting.
    /// </summary>
    /// <param name="slno">sl nnumber</param>
    private void IVparticulateReport(string slno)
    {
        DataTable dt;
        string strContents = "";
        StreamReader sr;
        HospitalBLL obj_HospCls = new HospitalBLL();
        dt = new DataTable();
        strContents = "";
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        SettingsBLL bllsettings = new SettingsBLL();
        string action, strtabopen, reject, ipno, Patdetails;
        action = ""; strtabopen = ""; reject = ""; ipno = ""; Patdetails = "";
        IvParticulateBLL bllivparticulate = new IvParticulateBLL();
        int iPg;
        string strPath, strRegkey, Footer = "";
        strRegkey = "";
        strPath = "";
        string process = "";
        GenFunction objgen = new GenFunction();
        strtabopen = "";
        string fromstatus = "";
        // Every step below runs inside one try block, so a failure at any point, such as a missing
        // template file or a date that cannot be converted, is logged and leaves PrintAreaDiv as
        // it was.
        try
        {
            spTitle.InnerText = "";
            // Server.MapPath("~") gives the physical root of the application, and the template is
            // expected in its html subfolder; a missing file makes OpenText throw, which ends in
            // the catch.
            strPath = Server.MapPath("~") + "\\html\\";
            FileInfo objF1 = new FileInfo(strPath + "IvparticulateReporting.html");
            sr = objF1.OpenText();
            // The whole template is read and HTML-decoded before any placeholder is replaced, so
            // entity-encoded markup in the file becomes live markup; inserted database values are
            // encoded separately where they are added.
            strContents = HttpUtility.HtmlDecode(sr.ReadToEnd());
            sr.Close();
            // strContents is passed by reference so that HospitalInformation can hand back the
            // template with its own hospital fields substituted.
            objgen.HospitalInformation(ref strContents, "");
            strContents = strContents.Replace("[Heading]", "REPORTING FOR PARTICULATE MATTER IN I/V BOTTLES");
            strContents = strContents.Replace("[PATIENTDETAILS]", GenarateIpPatientInfo(""));
            // Request[...] searches the query string, form, cookies and server variables, so Pt_No
            // and ipno may come from any of these, while slno selects the particular report.
            dt = bllivparticulate.Loadpreviousdetails(Request["Pt_No"], Request["ipno"], slno);
            // Only the first returned row is rendered. With no rows strtabopen stays empty, and
            // [DETAILS] is later replaced by nothing, so the report shows only its heading and
            // patient block.
            if (dt.Rows.Count > 0)
            {
                strtabopen += "<table style=width:100%;'><tr>";
                strtabopen += "<td style='width:250px;vertical-align: top;'>I/v solution name</td><td style='vertical-align: top;'>&nbsp:&nbsp</td>";

                // Each optional column is tested with Information.IsDBNull, which is true for
                // DBNull.Value, so a null field yields an empty cell. Present text is upper-cased
                // and then HTML-encoded, so characters such as < and & in stored values appear as
                // text rather than markup.
                if (!Information.IsDBNull(dt.Rows[0]["ipc_solution"]))
                {
                    strtabopen += "<td style='word-wrap:break-word;max-width:80%;white-space:normal;' >" + HttpUtility.HtmlEncode(dt.Rows[0]["ipc_solution"].ToString().ToUpper()) + "</td>";
                }
                else
                {
                    strtabopen += "<td></td>";
                }

                strtabopen += "<td style='width:60px;vertical-align: top;'>Batch No : </td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPC_BATCHNO"]))
                {
                    strtabopen += "<td style='word-wrap:break-word;max-width:100%;white-space:normal;vertical-align: top;'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_BATCHNO"].ToString().ToUpper()) + "</td>";
                }
                else
                {
                    strtabopen += "<td> </td></tr>";
                }
                strtabopen += "<tr><td style='width:110px;'>Company name </td><td>&nbsp:&nbsp</td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPC_COMPANY"]))
                {
                    strtabopen += "<td colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_COMPANY"].ToString().ToUpper()) + "</td></tr>";
                }
                else
                {
                    strtabopen += "<td colspan='3'></td></tr>";
                }
                strtabopen += "<tr><td style='width:150px;'>Medicine added </td><td>&nbsp:&nbsp</td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPC_MEDICINEADDED"]))
                {
                    // The stored flag is trimmed and compared with "Y", so any other non-null
                    // value, including "N" or an empty string, prints NO.
                    strtabopen += "<td colspan='3'>" + (dt.Rows[0]["IPC_MEDICINEADDED"].ToString().Trim() == "Y" ? "YES" : "NO") + "</td></tr>";
                    // The medicine-name row is added only when the flag is exactly "Y". MEDICINE
                    // is read without a null check, and DBNull becomes an empty string through
                    // ToString.
                    if (dt.Rows[0]["IPC_MEDICINEADDED"].ToString() == "Y")
                    {
                    strtabopen += "<tr><td>Name of the Medicine </td><td>&nbsp:&nbsp</td><td colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["MEDICINE"].ToString().ToUpper()) + "</td></tr>";
                        }
                }
                else
                {
                    strtabopen += "<td colspan='3'></td></tr>";
                }

                strtabopen += "<tr><td>Time i/v solution started </td><td>&nbsp:&nbsp</td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPD_STARTTIME"]))
                {
                    // Times are formatted with InvariantCulture on a 12-hour clock with an AM/PM
                    // marker, so a start at 14:05 prints its time part as 02:05 PM whatever the
                    // server's culture.
                    strtabopen += "<td colspan='3'>" + Convert.ToDateTime(dt.Rows[0]["IPD_STARTTIME"]).ToString("dd/MM/yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture) + "</td></tr>";
                }
                else
                {
                    strtabopen += "<td colspan='3'></td></tr>";
                }
                strtabopen += "<tr><td style='width:150px;'>Time particles noticed </td><td>&nbsp:&nbsp</td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPD_PARTICLENOTICED"]))
                {
                    strtabopen += "<td colspan='3'>" + Convert.ToDateTime(dt.Rows[0]["IPD_PARTICLENOTICED"]).ToString("dd/MM/yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture) + "</td></tr>";
                }
                else
                {
                    strtabopen += "<td colspan='3'></td></tr>";
                }

                strtabopen += "<tr><td style='width:300px;'>Name of the person who started the i/v </td><td>&nbsp:&nbsp</td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPC_STARTEDPERSON"]))
                {
                    strtabopen += "<td colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_STARTEDPERSON"].ToString().ToUpper()) + "</td></tr>";
                }
                else
                {
                    strtabopen += "<td colspan='3'></td></tr>";
                }

                strtabopen += "<tr><td style='width:150px;'>Name of the person who noticed the particle </td><td>&nbsp:&nbsp</td>";
                if (!Information.IsDBNull(dt.Rows[0]["IPC_NOTICEDPERSON"]))
                {
                    strtabopen += "<td colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_NOTICEDPERSON"].ToString().ToUpper()) + "</td></tr>";
                }
                else
                {
                    strtabopen += "<td colspan='3'></td></tr>";
                }

                // The Action Taken cell collects one line for each flag equal to "Y", in a fixed
                // order: discontinue, seal, send, inform. With all four set the cell holds four
                // lines; with none it is empty. A DBNull flag becomes an empty string and so
                // counts as not set.
                if (dt.Rows[0]["IPC_ACTIONDISCONTINUE"].ToString() == "Y")
                {
                    action += "Discontinue I/v solution </br>";
                }
                if (dt.Rows[0]["IPC_ACTIONSEAL"].ToString() == "Y")
                {
                    action += "Seal the Bottle </br>";
                }
                if (dt.Rows[0]["IPC_ACTIONSENDNS"].ToString() == "Y")
                {
                    action += "Send the Bottle/set/form to The Nursing Office </br>";
                }
                if (dt.Rows[0]["IPC_ACTIONINFORM"].ToString() == "Y")
                {
                    action += "Inform the Supervisor and the Doctor</br>";
                }
                strtabopen += "<td style='vertical-align:top'>Action Taken </td><td>&nbsp:&nbsp</td>";
                // action is inserted without encoding because it holds only the fixed phrases
                // above and their break tags.
                strtabopen += " <td colspan='3'>" + action + "</td></tr>";

                strtabopen += " <tr><td colspan='5'></td></tr>";
                strtabopen += " <tr><td colspan='5'></td></tr>";
                // IPD_DATE has no null check. Convert.ToDateTime on DBNull throws
                // InvalidCastException, which sends control to the catch and shows no report, so
                // this column must be filled for every record.
                strtabopen += "<tr><td style='width:150px;'>Date & Time : " + Convert.ToDateTime(dt.Rows[0]["IPD_DATE"]).ToString("dd/MM/yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture) + "</td><td></td>";
                strtabopen += " <td colspan='3' style='float:right;'>Signature</td></tr>";

                // The pharmacy section is rendered only when IPC_STATUS is exactly "Y". It covers
                // receipt of the bottle, the pharmacy's action, supervisor notice, the final
                // report and notice to the nursing office. Otherwise the table ends after the
                // first signature line.
                if (dt.Rows[0]["IPC_STATUS"].ToString() == "Y")
                {
                    strtabopen += " <tr><td colspan='4'><div class='SubText'> PHARMACY </div></td></tr>";
                    strtabopen += " <tr><td>Name of the person receiving the bottle </td> <td>&nbsp:&nbsp</td>  ";
                    if (!Information.IsDBNull(dt.Rows[0]["IPC_RECEIVEPERSON"]))
                    {
                        strtabopen += "<td style='word-wrap:break-word;max-width:80%;white-space:normal;' colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_RECEIVEPERSON"].ToString().ToUpper()) + "</td>";
                    }
                    else
                    {
                        strtabopen += "<td colspan='3'></td></tr>";
                    }

                    strtabopen += " <tr><td>Date and time of receipt </td> <td>&nbsp:&nbsp</td>  ";

                    if (!Information.IsDBNull(dt.Rows[0]["IPD_RECEIPTDATE"]))
                    {
                        strtabopen += "<td style='word-wrap:break-word;max-width:80%;white-space:normal;' colspan='3'>" + Convert.ToDateTime(dt.Rows[0]["IPD_RECEIPTDATE"]).ToString("dd/MM/yyyy hh:mm tt", System.Globalization.CultureInfo.InvariantCulture) + "</td></tr>";
                    }
                    else
                    {
                        strtabopen += "<td colspan='3'></td></tr>";
                    }

                    strtabopen += " <tr><td>Action taken </td> <td>&nbsp:&nbsp</td>  ";
                    if (!Information.IsDBNull(dt.Rows[0]["IPC_PHARMACYACTION"]))
                    {
                        strtabopen += "<td style='word-wrap:break-word;max-width:80%;white-space:normal;' colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_PHARMACYACTION"].ToString().ToUpper()) + "</td>";
                    }
                    else
                    {
                        strtabopen += "<td colspan='3'></td></tr>";
                    }

                    strtabopen += "<tr><td style='width:150px;'>Supervisor Informed </td><td>&nbsp:&nbsp</td>";
                    if (!Information.IsDBNull(dt.Rows[0]["IPC_SUPERVISORINFORM"]))
                    {
                        // As with Medicine added, a non-null value that trims to anything other
                        // than "Y" prints NO, while a null leaves the cell empty.
                        strtabopen += "<td colspan='3'>" + (dt.Rows[0]["IPC_SUPERVISORINFORM"].ToString().Trim() == "Y" ? "YES" : "NO") + "</td></tr>";
                    }
                    else
                    {
                        strtabopen += "<td colspan='3'></td></tr>";
                    }
                    strtabopen += " <tr><td>Final Report </td> <td>&nbsp:&nbsp</td>  ";
                    if (!Information.IsDBNull(dt.Rows[0]["IPC_FINALREPORT"]))
                    {
                        strtabopen += "<td style='word-wrap:break-word;max-width:80%;white-space:normal;' colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_FINALREPORT"].ToString().ToUpper()) + "</td>";
                    }
                    else
                    {
                        strtabopen += "<td colspan='3'></td></tr>";
                    }

                    strtabopen += " <tr><td>Inform the Nursing Office </td> <td>&nbsp:&nbsp</td>  ";
                    if (!Information.IsDBNull(dt.Rows[0]["IPC_NSINFORM"]))
                    {
                        strtabopen += "<td style='word-wrap:break-word;max-width:80%;white-space:normal;' colspan='3'>" + HttpUtility.HtmlEncode(dt.Rows[0]["IPC_NSINFORM"].ToString().ToUpper()) + "</td>";
                    }
                    else
                    {
                        strtabopen += "<td colspan='3'></td></tr>";
                    }
                    strtabopen += " <tr><td colspan='5'></td></tr>";
                    strtabopen += "<tr><td style='width:150px;'></td><td></td>";
                    strtabopen += " <td colspan='3' style='float:right;'>Signature</td></tr>";
                    strtabopen += " <tr><td colspan='5' ></td></tr>";
                }
                // The table is closed whether or not the pharmacy section was added.
                strtabopen += "</table>";
            }
            // Replace substitutes every occurrence of the placeholder; if the template lacks it,
            // the text is left unchanged.
            strContents = strContents.Replace("[DETAILS]", strtabopen);
            // The print timestamp comes from the server clock at render time and includes seconds,
            // so 14:05:09 prints its time part as 02:05:09 PM.
            strContents = strContents.Replace("[PrintDate]", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture));
            // RunScript gets this page and a client script that hides the element with id
            // divsecClose. It runs only once the template has been filled without error.
            objgen.RunScript(this, "$('#divsecClose').hide();", true);
            // The finished HTML is assigned as raw inner HTML, so the template markup renders as
            // written.
            PrintAreaDiv.InnerHtml = strContents;
        }
        catch (Exception Ex)
        {
            // The log entry records the method name obtained through reflection, the message and
            // the raw URL of the current request. The exception is not rethrown, so the page still
            // renders, just without the report.
            objgen.AddToLogFile("Method : " + MethodBase.GetCurrentMethod().Name + " , Exception: " + Ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, Ex, "", "");
        }
    }

    /// <summary>
    /// To generate ipatient information.
    /// </summary>
    /// <param name="type">Type of report</param>
    /// <returns>
    /// Returns a string with values
    /// </returns>
    public string GenarateIpPatientInfo(string type = "")
    {
        InPatientBLL objInPatientBLL = new InPatientBLL();
        DataTable dtInPatient = new DataTable();
        DataTable dtIP = new DataTable();
        string strTable = "";
        GenFunction objGen = new GenFunction();
        DataTable dt = new DataTable();
        string StrPtSex = "";
        DataTable dtNSUse = new DataTable();

        try
        {
            // The table opens with a Patient ID label; the cell holding its value is added only
            // where an admission is found below.
            strTable = ""; // Patient Info Start
            strTable += "<table width='100%' class='CommonTable  TableData' style='margin-top:10px;padding:0px'>";
            strTable += "<tbody><tr>";
            strTable += "<td bgcolor='#F5F5F5' class='style1'>Patient ID</td>";
            // The branch depends on whether ipno is present in the request. When it is, the
            // admission details are fetched for that IP number directly; when it is not, for the
            // patient's latest admission.
            if (Request["ipno"] == null)
            {
                 dtIP = objInPatientBLL.GetPatientAdmissonsList(Request["Pt_No"]);
                if (dtIP.Rows.Count > 0)
                {
                    // Only the first row of the admissions list is used. With no rows, dtInPatient
                    // stays the empty table created at the start, and the detail rows below are
                    // skipped.
                    dtInPatient = objInPatientBLL.GetInPatientInfo(dtIP.Rows[0]["IP_NO"].ToString());
                    // Pt_No is HTML-encoded before display. ToString is called on it, so a request
                    // without Pt_No throws here and ends in the catch, which returns null.
                    strTable += "<td><strong>" + HttpUtility.HtmlEncode(Request["Pt_No"].ToString()) + "</strong></td>";
                }
            }
            else
            {
                dtInPatient = objInPatientBLL.GetInPatientInfo(Request.QueryString["ipno"].ToString());
                strTable += "<td><strong>" + HttpUtility.HtmlEncode(Request["Pt_No"].ToString()) + "</strong></td>";
            }
            // All detail rows depend on the in-patient row; when none is found, only the opening
            // of the table with the Patient ID label is returned.
            if (dtInPatient.Rows.Count > 0)
            {
                strTable += "<td width='10%' bgcolor='#F5F5F5'>Patient Name</td>";
                if (!Information.IsDBNull(dtInPatient.Rows[0]["PatientName"]))
                {
                    // StrConv with ProperCase capitalises the first letter of each word and lowers
                    // the rest, so SAMPLE NAME shows as Sample Name; the locale argument 0 selects
                    // the default.
                    strTable += "<td width='37%'><strong>" + HttpUtility.HtmlEncode(Strings.StrConv(dtInPatient.Rows[0]["PatientName"].ToString(), VbStrConv.ProperCase, 0)) + "</strong></td>";
                }
                else
                {
                    strTable += "<td width='37%'><strong></strong></td>";
                }
                strTable += "</tr>";
                strTable += " <tr>";
                strTable += "<td bgcolor='#F5F5F5' class='style1'>IP No.</td>";
                // The IP number shown is read from the query string, or is that of the admission
                // found when the query string has none.
                strTable += " <td><strong>" + HttpUtility.HtmlEncode(Request.QueryString["ipno"] ?? dtIP.Rows[0]["IP_NO"].ToString()) + "</strong></td>";
                strTable += "<td bgcolor='#F5F5F5'>Admit Date</td>";
                if (!Information.IsDBNull(dtInPatient.Rows[0]["AdmitDate"]))
                {
                    // The admission date goes through GenFunction.GetDateString with a format that
                    // includes seconds and an AM/PM marker, unlike the report times, which omit
                    // seconds.
                    strTable += "<td><strong>" + objGen.GetDateString(Convert.ToDateTime(dtInPatient.Rows[0]["AdmitDate"]), "dd/MM/yyyy hh:mm:ss tt") + "</strong></td>";
                }
                else
                {
                    strTable += "<td><strong></strong></td>";
                }
                strTable += "</tr>";
                strTable += " <tr>";
                strTable += "<td bgcolor='#F5F5F5'>Room</td>";
                // Room and bed each fall back to an empty bold cell when null, which keeps the
                // two-label, two-value layout of every row.
                if (!Information.IsDBNull(dtInPatient.Rows[0]["RMC_DESC"]))
                {
                    strTable += " <td><strong>" + HttpUtility.HtmlEncode(dtInPatient.Rows[0]["RMC_DESC"].ToString()) + "</strong></td>";
                }
                else
                {
                    strTable += " <td><strong></strong></td>";
                }
                strTable += "<td bgcolor='#F5F5F5'>Bed</td>";

                if (!Information.IsDBNull(dtInPatient.Rows[0]["BedNo"]))
                {
                    strTable += " <td><strong>" + HttpUtility.HtmlEncode(dtInPatient.Rows[0]["BedNo"].ToString()) + "</strong></td>";
                }
                else
                {
                    strTable += " <td><strong></strong></td>";
                }
                strTable += "</tr>";
                strTable += " </tbody></table>";
                // Patient Info End
            }
            return strTable;
        }
        catch (Exception ex)
        {
            // Logged the same way as in IVparticulateReport, with this method's name taken through
            // reflection.
            objGen.AddToLogFile("Method : " + MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex, "", "");
            // Any exception is logged and yields null rather than partial markup. The caller passes this to
            // String.Replace, which treats a null replacement as empty, so [PATIENTDETAILS] is
            // simply removed from the report.
            return null;
        }
    }
}
