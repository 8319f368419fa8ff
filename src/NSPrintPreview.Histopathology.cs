/*
 * Builds the printable histopathology request page and shows it in PrintAreaDiv. It reads an HTML
 * template from disk and fills its bracketed placeholders in turn: first the heading and hospital
 * details, then the inpatient table, then a details table built from the first row of the
 * pathology request query, then the print date, the user name and the requesting doctor's details.
 * All values read from the database are HTML-encoded before they are inserted. Any exception is
 * written to the log file, and PrintAreaDiv is then left unset because it is assigned only as the
 * last step.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web.UI.WebControls;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Cylaza.Sysatro.CAS.Domain;

public partial class NS_NSPrintPreview : System.Web.UI.Page
{
    #region "Form Level Functions"

    /// <summary>
    /// Runs every step inside one try block, so a failure at any point, such as a missing template
    /// file or a bad request value, skips the rest of the rendering and only logs the error.
    /// </summary>
    private void LoadHistopathologyRequests()
    {
        
        try { 
        var BllPat = new PatientBLL();
        var BllHos = new HospitalBLL();
        DataTable Dt = new DataTable();
        string strHtml = "";
        string strLine = string.Empty;
        var strDetails = string.Empty;
        var BllIn = new InPatientBLL();
        string strForce = "";
        DataTable dtBar = new DataTable();

        var BllDo = new DoctorBLL();
        var genfun = new GenFunction();
        var BllCar = new CareDeskBLL();
       
        strDetails = "";
        // The template lives under the application root in the Html folder, and the histopathology
        // page shares the LabTestRequests.html template with other lab requests; only the [Head]
        // text set below tells them apart.
        string strFile = Server.MapPath("~") + @"\Html\" + "LabTestRequests.html";
        var fileInfo = new FileInfo(strFile);
        var reader = fileInfo.OpenText();
        // The template text is HTML-decoded once after reading, so any entity-encoded markup in
        // the file becomes literal tags before the placeholders are replaced.
        strHtml = Server.HtmlDecode(reader.ReadToEnd());
        reader.Close();

        strHtml = strHtml.Replace("[Head]", "HISTOPATHOLOGY LABORATORY");
        // The string is passed by ref, so the hospital placeholders are replaced in the same
        // template text that the later steps keep editing.
        genfun.HospitalInformation(ref strHtml);


        string strtable = "";
        // GenarateIpPatientInfo returns a ready HTML fragment that is put in place of
        // [tableIPPatientInfo] without further encoding.
        strtable = GenarateIpPatientInfo();
        strHtml = strHtml.Replace("[tableIPPatientInfo]", strtable);
        var bllMicro = new MicroBiologyBLL();
       
   
        // Every filter comes straight from the query string. NpdCode goes through
        // Conversions.ToInteger, so a non-numeric value throws here and ends in the catch block.
        DataTable Dt1 = bllMicro.GetPathologyRequest(Request["ptno"], Request["ipno"], Request["pdcode"], Request["docode"], Request["Prslno"], Conversions.ToInteger(Request["NpdCode"]));
        // When the query returns no rows, strLine stays empty, and [DETAILS] is later replaced
        // with an empty string, giving a page without a details table.
        if (Dt1 != null && Dt1.Rows.Count > 0)
        {
           
            strLine = strLine + "<table class='tblContent'> <tr><td style=''></td></tr>";

                        // Only the first row is rendered; any further rows returned by the query
                        // are ignored.
                        DataRow DR = Dt1.Rows[0];


                        // Each section is added only when its column is not DBNull. An empty
                        // string is not DBNull, so it still produces the heading with an empty
                        // body.
                        if (!Information.IsDBNull(DR["PA_HISTORY"]))
                            {
                                strLine = strLine + " <tr> <td style='width: 5%;height: 35px;'></td>";
                                strLine = strLine + "<td><h4 class='Subtittle' style='width: 225px;margin-top: 15px;font-weight: bold'> History & Clinical Findings </h4></td></tr>";
                                strLine = strLine + " <tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'> " + HttpUtility.HtmlEncode(DR["PA_HISTORY"].ToString()) + " </div> </td></tr>";
                                strLine = strLine + "<tr><td style='height: 10px'></td></tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_RADIOLOGY"]))
                            {
                                strLine = strLine + " <tr><td style='width: 5%;height: 35px;'></td>";
                                strLine = strLine + "<td><h4 class='Subtittle' style='width: 165px;margin-top: 15px;font-weight: bold'> Radiology Findings </h4></td></tr>";
                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'> " + HttpUtility.HtmlEncode(DR["PA_RADIOLOGY"].ToString()) + " </div></td> </tr>";
                                strLine = strLine + "<tr><td style='height: 10px'></td></tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_ENDOSCOPY"]))
                            {
                                strLine = strLine + " <tr><td style='width: 5%;height: 35px;'></td>";
                                strLine = strLine + "<td><h4 class='Subtittle' style='width: 360px;margin-top: 15px;font-weight: bold'> Endoscopy/Laparoscopy/Surgical Findings </h4></td></tr>";
                                strLine = strLine + " <tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'> " + HttpUtility.HtmlEncode(DR["PA_ENDOSCOPY"].ToString()) + "</div></td></tr>";
                                strLine = strLine + "<tr><td style='height: 10px'></td></tr>";
                            }

                            // [Clinical] is replaced even when the column is DBNull, because
                            // DBNull.ToString() yields an empty string, so the placeholder never
                            // stays in the output.
                            strHtml = strHtml.Replace("[Clinical]", HttpUtility.HtmlEncode(DR["PA_CLINICAL"].ToString()));
                            if (!Information.IsDBNull(DR["PA_CLINICAL"]))
                            {
                                strLine = strLine + " <tr><td style='width: 5%;height: 35px;'></td>";
                                strLine = strLine + "<td><h4 class='Subtittle' style='width: 595px;margin-top: 15px;font-weight: bold'> Clinical Diagnosis (if no diagnosis, please provide relevent details) </h4></td> </tr>";
                                strLine = strLine + " <tr><td style='width: 5%'></td>";
                                strLine = strLine + " <td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'> " + HttpUtility.HtmlEncode(DR["PA_CLINICAL"].ToString()) + " </div></td></tr>";
                                strLine = strLine + " <tr><td style='height: 10px'></td></tr>";
                            }

                          
                          
                            // The surgery date is converted with Conversions.ToDate and formatted
                            // day first. For example, a value of 5 March gives 05/03/yyyy, shown
                            // on the same row as the heading rather than in a row below it.
                            if (!Information.IsDBNull(DR["SURGERY_DATE"]))
                            {
                                strLine = strLine + "<tr><td style='width: 5%;height: 35px;'></td>";
                                string strSurgDate = genfun.GetDateString(Conversions.ToDate(DR["SURGERY_DATE"]), "dd/MM/yyyy");
                                strLine = strLine + " <td > <h4 class='Subtittle' style='width: 140px;margin-top: 15px;font-weight: bold'> Operation date: </h4>" + strSurgDate + "</td></tr>";
                                strLine = strLine + "<tr><td style='height: 10px'></td></tr>";
                            }


                            // The Tissue Specimen heading depends only on PA_SPECMEN, while the
                            // numbered specimen rows below are checked on their own columns, so
                            // numbered rows can appear without this heading.
                            if (!Information.IsDBNull(DR["PA_SPECMEN"]))
                            {
                                strLine = strLine + "<tr><td style='width: 5%;height: 35px;'></td>";
                                strLine = strLine + "<td><h4 class='Subtittle' style='width: 150px;margin-top: 15px;font-weight: bold'> Tissue Specimen </h4></td> </tr>";
                                strLine = strLine + "<tr><td style='width: 5%'></td>";

                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'> " + HttpUtility.HtmlEncode(DR["PA_SPECMEN"].ToString()) + "</div></td> </tr>";
                                strLine = strLine + "<tr><td style='height: 10px'></td></tr>";
                            }

                            // Each number is fixed to its column, not counted. If PA_SPEC1 and
                            // PA_SPEC3 have values and PA_SPEC2 is null, the rows read 1 and 3
                            // with no 2.
                            if (!Information.IsDBNull(DR["PA_SPEC1"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>1</b>&nbsp;&nbsp;&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC1"].ToString()) + "</div></td> </tr>";
                            }
                            if (!Information.IsDBNull(DR["PA_SPEC2"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>2</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC2"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC3"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>3</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC3"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC4"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>4</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC4"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC5"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>5</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC5"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC6"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>6</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC6"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC7"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>7</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC7"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC8"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>8</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC8"].ToString()) + "</div></td> </tr>";
                            }

                            if (!Information.IsDBNull(DR["PA_SPEC9"]))
                            {

                                strLine = strLine + "<tr><td style='width: 5%'></td>";
                                strLine = strLine + "<td><div style='margin-left: 32px;word-wrap: break-word;width: 90%;'><b>9</b>&nbsp;&nbsp&nbsp;&nbsp; " + HttpUtility.HtmlEncode(DR["PA_SPEC9"].ToString()) + "</div></td> </tr>";
                            }

                            // Unlike the sections above, the comments section adds no spacer row
                            // after itself, because it is the last entry in the table.
                            if (!Information.IsDBNull(DR["COMMENTS"]))
                            {
                                strLine = strLine + "<tr><td style='width: 5%;height: 35px;'></td>";
                                strLine = strLine + "<td><h4 class='Subtittle' style='width: 160px;margin-top: 15px;font-weight: bold'> Comments (if any) </h4></td></tr>";
                                strLine = strLine + " <tr> <td style='width: 5%'></td>";
                                strLine = strLine + " <td> <div style='margin-left: 32px;word-wrap: break-word;width: 90%;'> " + HttpUtility.HtmlEncode(DR["COMMENTS"].ToString()) + "</div> </td></tr>";
                            }

             // The closing tag is added only inside the row-found branch, which matches the
             // opening tag written at the start of that branch.
             strLine = strLine + "</table>";
                        }


        strHtml = strHtml.Replace("[DETAILS]", strLine);

        // InvariantCulture keeps the separators and the AM/PM marker the same whatever the server
        // culture is. For example, 14:05:09 on 5 March prints as 05/03/yyyy 02:05:09 PM.
        strHtml = strHtml.Replace("[PrintDate]", DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture));
        // The session user name is shown in proper case and HTML-encoded. For example, a stored
        // name of "JOHN SMITH" is shown as "John Smith".
        strHtml = strHtml.Replace("[UserName]", HttpUtility.HtmlEncode(Strings.StrConv(Conversions.ToString(Session["UserName"]), VbStrConv.ProperCase, 0)));

        var BllDoctor = new DoctorBLL();

            DataTable DtDoc = new DataTable();
        // The doctor code is built into a filter string by hand. Single quotes are doubled and a
        // missing value becomes empty, so the filter then reads A.DO_CODE=''.
        DtDoc = BllDoctor.GetDatatable(" A.DO_CODE='" + (Request["docode"] ?? "").Replace("'", "''") + "'");
        // Each of the three doctor placeholders is replaced on every path, either with the encoded
        // value or with an empty string, so no bracketed text is left in the printout.
        if (DtDoc.Rows.Count > 0)
        {
            if (!Information.IsDBNull(DtDoc.Rows[0]["DocName"]))
            {
                strHtml = strHtml.Replace("[DoctorName]", HttpUtility.HtmlEncode(DtDoc.Rows[0]["DocName"].ToString()));
            }
            else
            {
                strHtml = strHtml.Replace("[DoctorName]", "");
            }

            if (!Information.IsDBNull(DtDoc.Rows[0]["DocQualification"]))
            {
                strHtml = strHtml.Replace("[DocQualification]", HttpUtility.HtmlEncode(DtDoc.Rows[0]["DocQualification"].ToString()));
            }
            else
            {
                strHtml = strHtml.Replace("[DocQualification]", "");
            }

            if (!Information.IsDBNull(DtDoc.Rows[0]["DocSpeciality"]))
            {
                strHtml = strHtml.Replace("[Speciality]", HttpUtility.HtmlEncode(DtDoc.Rows[0]["DocSpeciality"].ToString()));
            }
            else
            {
                strHtml = strHtml.Replace("[Speciality]", "");
            }
        }
        else
        {
            // When no doctor row matches, all three doctor placeholders are cleared in one chain.
            strHtml = strHtml.Replace("[DoctorName]", "").Replace("[DocQualification]", "").Replace("[Speciality]", "");
        }

            // A client-side script hides the divsecClose element on the printed page. This runs
            // only after the whole template has been filled without error.
            genfun.RunScript(this, "$('#divsecClose').hide();", true);
            PrintAreaDiv.InnerHtml = strHtml;
        }
        catch (Exception ex)
        {
            var objGenFun = new GenFunction();
            // The log entry records the method name, the exception message and the raw request
            // URL, so a failed print can be traced back to the query-string values that caused it.
            objGenFun.AddToLogFile("Method : " + MethodBase.GetCurrentMethod().Name + " , " + "Exception: " + ex.Message + " Exception Path : " + HttpContext.Current.Request.RawUrl, ex);
        }

    }
    #endregion
}
