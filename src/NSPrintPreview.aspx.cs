/*
 * Drives the nurse-station print preview page, which picks one of three prints from the Print
 * query value and, for the default intake/output slip, fills an HTML template read from the site's
 * html folder. The CallFrom value then decides how much of the slip is built. PNS gets a per-day
 * summary table, the latest day's entry grid and a set of line charts with show/hide scripts. PR,
 * InTake and other callers get only the entry grid for a chosen or current day. Patient and doctor
 * placeholders are replaced before the built markup goes into [Details], and the finished HTML is
 * assigned to PrintAreaDiv.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

public partial class NS_NSPrintPreview : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Request's indexer looks the key up across query string, form, cookies and server variables.
    /// CompareOrdinal returns non-zero when the value is null, so a request without Print falls
    /// through to the intake/output slip.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        // The query parameter Print picks the print: Histopathology, IVParticulate, else the intake/output slip.
        if (string.CompareOrdinal(this.Request["Print"], "Histopathology") == 0) {
            this.LoadHistopathologyRequests();
        }
        else if (string.CompareOrdinal(this.Request["Print"], "IVParticulate") == 0) {
            this.IVparticulateReport(this.Request["slno"]);
        }
        else {
            this.LoadIntakeOutTake();
        }
    }

    /// <summary>
    /// Fills the patient's placeholders of the slip: [PatientID], [PatientName], [Age], [Sex], [IPNo], [Room], [Bed].
    /// </summary>
    private void PatientDetails(ref string strHtml) {
        // Patient and in-patient rows are fetched separately, by pt_no and IPNo. Either lookup may
        // return no rows, and the matching placeholders then become empty strings.
        System.Data.DataTable dtPat = new Cylaza.Sysatro.CAS.Domain.PatientBLL().GetPatientById(this.Request["pt_no"]);
        System.Data.DataTable dtIP = new Cylaza.Sysatro.CAS.Domain.InPatientBLL().GetInPatientInfo(this.Request["IPNo"]);
        string strName = "", strAge = "", strSex = "", strRoom = "", strBed = "";
        if (dtPat.Rows.Count > 0) {
            // Dots are stripped from the title before ". " is appended, so "MR." and "MR" both
            // become "MR. " + name. ProperCase then lower-cases everything but the first letter of
            // each word, turning "MR. SAMPLE NAME" into "Mr. Sample Name".
            strName = Strings.StrConv(dtPat.Rows[0]["PTC_TITLE"].ToString().Replace(".", "") + ". " + dtPat.Rows[0]["PTC_PTNAME"], VbStrConv.ProperCase, 0);
            strAge = dtPat.Rows[0]["PtAge"].ToString();
            strSex = this.GetGender(dtPat.Rows[0]["PTC_SEX"].ToString());
        }
        if (dtIP.Rows.Count > 0) {
            strRoom = dtIP.Rows[0]["RMC_DESC"].ToString();
            strBed = dtIP.Rows[0]["BedNo"].ToString();
        }
        // Replace swaps every occurrence of each placeholder, so a template may repeat them.
        // Request values and looked-up text are HTML-encoded before they go into the markup.
        strHtml = strHtml.Replace("[PatientID]", Server.HtmlEncode(this.Request["pt_no"])).Replace("[PatientName]", Server.HtmlEncode(strName))
            .Replace("[Age]", Server.HtmlEncode(strAge)).Replace("[Sex]", Server.HtmlEncode(strSex)).Replace("[IPNo]", Server.HtmlEncode(this.Request["IPNo"]))
            .Replace("[Room]", Server.HtmlEncode(strRoom)).Replace("[Bed]", Server.HtmlEncode(strBed));
    }

    /// <summary>The word for a sex code: M Male, F Female, another code as it is.</summary>
    private string GetGender(string strSex) {
        // Trimming and upper-casing let " m " and "f" match. Any other code is returned in its
        // original form, untrimmed.
        switch (strSex.Trim().ToUpper()) {
            case "M":
                return "Male";
            case "F":
                return "Female";
            default:
                return strSex;
        }
    }

    /// <summary>
    /// Builds the intake/output slip. The template is read and decoded, header placeholders are
    /// filled, and summary and detail markup is collected in builder according to CallFrom. For
    /// PNS, charts and their toggle scripts are added as well. Finally [Details] is replaced and
    /// the result is assigned to PrintAreaDiv. Any exception is logged and PrintAreaDiv is left as
    /// it was.
    /// </summary>
    private void LoadIntakeOutTake() {
        System.Data.DataTable dt;
        System.Data.DataTable dtir;
        string strHtml;
        GenFunction objGenFunc;
        Cylaza.Sysatro.CAS.Domain.IntakeOutputBLL objInOutBLL;
        Cylaza.Sysatro.CAS.Core.IntakeOutputDto objInOutput = new Cylaza.Sysatro.CAS.Core.IntakeOutputDto();
        objInOutBLL = new Cylaza.Sysatro.CAS.Domain.IntakeOutputBLL();
        objGenFunc = new GenFunction();
        dt = new System.Data.DataTable();
        strHtml = "";
        Cylaza.Sysatro.CAS.Domain.NurseStationBLL objNSBll;
        Cylaza.Sysatro.CAS.Core.NurseStationDto objNsDto;
        Cylaza.Sysatro.CAS.Domain.PatientBLL objPatientBLL;
        System.Text.StringBuilder builder;
        int i;
        string strBalance = "";
        string strOut = "";
        string strFileName = "";
        strBalance = "";
        strOut = "";
        strFileName = "";
        builder = new System.Text.StringBuilder();
        builder.Append("");
        i = 0;
        dtir = new System.Data.DataTable();
        objPatientBLL = new Cylaza.Sysatro.CAS.Domain.PatientBLL();
        objNsDto = new Cylaza.Sysatro.CAS.Core.NurseStationDto();
        objNSBll = new Cylaza.Sysatro.CAS.Domain.NurseStationBLL();
        Cylaza.Sysatro.CAS.Core.IPConsultDto objConsultDto;
        Cylaza.Sysatro.CAS.Domain.IPConsultBLL objConBLL;
        Cylaza.Sysatro.CAS.Core.DoctorDto objDocResultDto;
        Cylaza.Sysatro.CAS.Domain.DoctorBLL objDocBLL;
        Cylaza.Sysatro.CAS.Core.Criteria objCriteria;
        
        try {
            this.spTitle.InnerText = "Intake Output Details";
            // The template is read from IntakeOuttakeSlip.html under the application root's html
            // folder. It is HTML-decoded so that placeholders stored in encoded form, such as
            // bracketed names, match the Replace calls below.
            string physicalPath = Server.MapPath("~") + "\\html\\";
            System.IO.FileInfo fl = new System.IO.FileInfo(physicalPath + "IntakeOuttakeSlip.html");
            System.IO.StreamReader sr = fl.OpenText();
            strHtml = Server.HtmlDecode(sr.ReadToEnd());
            sr.Close();
            // The nurse-station settings come from the session outlet rather than the request. The
            // page implements IRequiresSessionState, so Session is available here.
            // SHOWBLADDERIRRGN from these settings widens every grid built below.
            objNsDto = objNSBll.GetNurseParam(Conversions.ToString(this.Session["OutletCode"]));
            // Any caller other than PNS gets the full printed header: hospital details through
            // HospitalInformation and the patient placeholders through PatientDetails.
            if ((string.CompareOrdinal(this.Request["CallFrom"], "PNS") != 0)) {
                objGenFunc.HospitalInformation(ref strHtml, "");
                this.PatientDetails(ref strHtml);
            }
            else {
                // For PNS the hospital and patient header is blanked or hidden instead. Replace is
                // case-sensitive, so "Data-pattblStyle" here and "data-pattblStyle" in the PNS
                // branch further down each hide only their own spelling of the marker.
                strHtml = strHtml.Replace("Data-pattblStyle", "style='display:none;'");
                strHtml = strHtml.Replace("[Hospital Name]", "");
                strHtml = strHtml.Replace("[HospitalAddress]", string.Empty);
                strHtml = strHtml.Replace("*[PatientID]*", string.Empty);
                strHtml = strHtml.Replace("Data-pattbllogo", "style='display:none;'");
                strHtml = strHtml.Replace("data-printedate", "style='display:none;'");
            }
            objConsultDto = new Cylaza.Sysatro.CAS.Core.IPConsultDto();
            objConBLL = new Cylaza.Sysatro.CAS.Domain.IPConsultBLL();
            objDocResultDto = new Cylaza.Sysatro.CAS.Core.DoctorDto();
            objDocBLL = new Cylaza.Sysatro.CAS.Domain.DoctorBLL();
            objCriteria = new Cylaza.Sysatro.CAS.Core.Criteria();
            System.DateTime consultDate = System.DateTime.Now;
            objConsultDto = objConBLL.GetIPConsultation(this.Request["IPNo"], this.Request["pt_no"], this.Request["DoCode"], consultDate, "", "", new System.DateTime());
            System.Data.DataTable dtIPDet;
            dtIPDet = objConBLL.Get_IPAdmissDetails(this.Request["IPNo"]);
            objCriteria.Add("DoCode", "=", this.Request["DoCode"], "");
            // The first doctor matching DoCode is used. When none matches, the freshly created
            // DoctorDto is kept, so the Replace calls below still have an object to read.
            objDocResultDto = objDocBLL.Retrieve(objCriteria).ElementAtOrDefault(0) ?? objDocResultDto;
            if ((string.CompareOrdinal(this.Request["CallFrom"], "PNS") != 0)) {
                strHtml = strHtml.Replace("[DoctorName]", Server.HtmlEncode(objDocResultDto.DocName.ToString()));
                strHtml = strHtml.Replace("[DocQualification]", Server.HtmlEncode(objDocResultDto.DocQualification.ToString()));
                strHtml = strHtml.Replace("[Speciality]", Server.HtmlEncode(objDocResultDto.Speciality.ToString()));
                // The admit date is written in a 12-hour day/month/year format. If no admission
                // row exists, [AdmitDate] is left in the template.
                if (dtIPDet != null && dtIPDet.Rows.Count > 0) {
                    System.DateTime objDate = Conversions.ToDate(dtIPDet.Rows[0]["IPD_DATE"]);
                    string admitDate = objDate.ToString("dd/MM/yyyy hh:mm:ss tt");
                    strHtml = strHtml.Replace("[AdmitDate]", admitDate);
                }
            }
            else {
                strHtml = strHtml.Replace("data-pattblStyle", "style='display:none;'");
                // The PNS branch shows patient details in page labels instead of the template. It
                // reads row 0 of the lookup directly, so the PT_NO request value must match a
                // patient.
                dt = objPatientBLL.GetPatientById(this.Request["PT_NO"]);
                this.lblid.InnerText = this.Request["PT_NO"];
                this.lblPatient.InnerText = Strings.StrConv(dt.Rows[0]["PTC_TITLE"].ToString().Replace(".", "") + ". " + dt.Rows[0]["PTC_PTNAME"], VbStrConv.ProperCase, 0);
                this.lblAge.InnerText = dt.Rows[0]["PtAge"].ToString();
                this.lblSex.InnerText = this.GetGender(Conversions.ToString(dt.Rows[0]["PTC_SEX"]));
                objGenFunc.RunScript(this, "$('#divPatientDet').show();", true);
            }
            // dt is emptied before it is reused for the summary rows chosen by CallFrom.
            dt.Clear();
            if (string.CompareOrdinal(this.Request["CallFrom"], "PNS") == 0) {
                // The PNS path asks for the in/out summary keyed on today's date and the
                // admission. It renders one row per day with intake, output, infusion and balance
                // before the entry grid.
                objInOutput = new Cylaza.Sysatro.CAS.Core.IntakeOutputDto();
                objInOutput.INDATE = System.DateTime.Now.Date;
                objInOutput.IPNO = this.Request["IPNo"];
                dt = objInOutBLL.GetInOutSummary(objInOutput);
                // Adding Columns to dataTAble for Infusion details
                if (dt != null && dt.Rows.Count > 0) {
                    builder.AppendLine("<div class='TSDashBoard SixtyPerW LGBorder LGShadow W98'>");
                    builder.AppendLine("<h3 style='text-align: center;'>Intake Output Summary</h3>");
                    builder.AppendLine("<table id='tbl_InOuthistory' class='TableData CommonTable' style='margin-left: 0px; margin-top: 0px;width: 100%;'>");
                    builder.AppendLine("<tr>");
                    builder.AppendLine("<th style='width: 5%'> Sl#</th>");
                    builder.AppendLine("<th style='width: 16%;display:none;'> Service#</th>");
                    builder.AppendLine("<th style='width: 16%'> Date</th>");
                    builder.AppendLine("<th style='width: 5%'> Weight#</th>");
                    builder.AppendLine("<th style='width: 16%'> Intake</th>");
                    builder.AppendLine("<th style='width: 16%'> Output</th>");
                    builder.AppendLine("<th style='width: 10%'> Inf/Trans Qty</th>");
                    builder.AppendLine("<th style='width: 16%'>  Fluid Balance</th>");
                    builder.AppendLine("</tr>");
                    // Two columns are added to the returned table in memory so that each row can
                    // hold its infusion quantity and the balance shown in the last column.
                    dt.Columns.Add("INFTRANSQTY");
                    dt.Columns.Add("TOTALBALANCE");
                    int rowCount = 1;
                    foreach (System.Data.DataRow dr in dt.Rows) {
                        double TotalInfusion = 0;
                        if ((Information.IsDBNull(dr["INDATE"]) == false)) {
                            string fromDateTime;
                            // Each summary day uses the window from 06:00:00 AM on INDATE to
                            // 05:59:00 AM on the next day. For INDATE day D this runs from D 06:00
                            // to D+1 05:59. The detail grid further down uses 06:00 to 06:00.
                            fromDateTime = dr["INDATE"] + " 06:00:00 AM";
                            System.DateTime frmDate = default(System.DateTime);
                            System.DateTime toDate = default(System.DateTime);
                            System.DateTime fDate = default(System.DateTime);
                            objGenFunc.ConvertToDate(Conversions.ToString(dr["INDATE"]), ref fDate, "dd/MM/yyyy");
                            System.DateTime objToDate1 = fDate.AddDays(1);
                            string toDateTime = objToDate1.ToString("dd/MM/yyyy") + " 05:59:00 AM";
                            objGenFunc.ConvertToDate(fromDateTime, ref frmDate, "dd/MM/yyyy hh:mm:ss tt");
                            objGenFunc.ConvertToDate(toDateTime, ref toDate, "dd/MM/yyyy hh:mm:ss tt");
                            TotalInfusion = objInOutBLL.GetTotalInfusionTransQty(this.Request.QueryString["IpNo"].ToString().Trim(), frmDate, toDate);
                            dr["INFTRANSQTY"] = TotalInfusion;
                            // TOTALBALANCE copies BALANCE unchanged, so the Fluid Balance cell
                            // does not add the infusion quantity shown next to it.
                            dr["TOTALBALANCE"] = dr["BALANCE"];
                        }
                        else {
                            dr["INFTRANSQTY"] = 0;
                            dr["TOTALBALANCE"] = dr["BALANCE"];
                        }
                        // Each summary row carries its SLNO and INDATE as data attributes together
                        // with a click hint, which gives client script the keys of that day.
                        builder.AppendLine("<tr data-dsslno='" + dr["SLNO"] + "' data-dsdate='" + dr["INDATE"] + "' title='Click the row for viewing details'>");
                        builder.AppendLine("<td>" + Conversions.ToString(rowCount) + "</td>");
                        builder.AppendLine("<td style='display:none;'>" + dr["SLNO"] + "</td>");
                        builder.AppendLine("<td>" + dr["INDATE"] + "</td>");
                        builder.AppendLine("<td>" + dr["WEIGHT"] + "</td>");
                        builder.AppendLine("<td>" + dr["INTAKE_SUM"] + "</td>");
                        builder.AppendLine("<td>" + dr["OUTPUT_SUM"] + "</td>");
                        builder.AppendLine("<td>" + dr["INFTRANSQTY"] + "</td>");
                        builder.AppendLine("<td>" + dr["TOTALBALANCE"] + "</td>");
                        builder.AppendLine("</tr>");
                        rowCount++;
                    }
                    builder.AppendLine("</table>");
                    builder.AppendLine("</div>");
                }
                // The divdetail container opened here wraps the entry grid and is closed after the
                // grid's table.
                builder.AppendLine("<div id='divdetail' class='TSDashBoard SixtyPerW LGBorder LGShadow W98'>");
            }
            else if ((string.CompareOrdinal(this.Request["CallFrom"], "PR") == 0)) {
                // PR reads today's summary with the flag false, InTake reads the day given in
                // Indate (or the dto's default date when Indate is empty), and any other caller
                // reads today's summary with the flag true.
                objInOutput.IPNO = this.Request["IPNo"];
                objInOutput.INDATE = System.DateTime.Now.Date;
                dt = objInOutBLL.GetInOutSummary(objInOutput, false);
            }
            else if ((string.CompareOrdinal(this.Request["CallFrom"], "InTake") == 0)) {
                objInOutput.IPNO = this.Request["IPNo"];
                if (!string.IsNullOrEmpty(this.Request["Indate"])) {
                    System.DateTime inDate = objInOutput.INDATE;
                    objGenFunc.ConvertToDate(this.Request["Indate"], ref inDate, "dd/MM/yyyy");
                    objInOutput.INDATE = inDate;
                }
                dt = objInOutBLL.GetInOutSummary(objInOutput, true);
            }
            else {
                objInOutput.IPNO = this.Request["IPNo"];
                objInOutput.INDATE = System.DateTime.Now.Date;
                dt = objInOutBLL.GetInOutSummary(objInOutput, true);
            }
            // An empty summary yields a one-cell "No details found" table. It is closed by the
            // shared closing tags after the grid.
            if (dt != null && dt.Rows.Count == 0) {
                builder.AppendLine("<table class='TableData CommonTable' style='width:100%;'>");
                builder.AppendLine("<tr>");
                builder.AppendLine("<td>No details found</td>");
                builder.AppendLine("</tr>");
            }
            else if (dt != null && dt.Rows.Count > 0) {
                // Only PNS gets a heading with the day, taken from the first summary row.
                if (string.CompareOrdinal(this.Request["CallFrom"], "PNS") == 0) {
                    builder.AppendLine("<h3 style='text-align: center;'>Intake Output Details on " + dt.Rows[0]["INDATE"] + "</h3>");
                }
                // The three header rows repeat the layout of LoadIntakeOutputDetails. The INTAKE
                // and OUTPUT colspans (8/9, or 10/11 with bladder) must equal the cells in the
                // third row, or the data cells will not sit under their headers.
                builder.AppendLine("<table class='TableData CommonTable' style='width:100%;'>");
                builder.AppendLine("<tr style='cursor: none;'>");
                builder.AppendLine("<th rowspan='3' style='text-align: center; width: 1%;'>Sl#</th>");
                builder.AppendLine("<th rowspan='3' style='text-align: center; width: 8%;'>DATE TIME &nbsp</th>");
                if (objNsDto.SHOWBLADDERIRRGN) {
                    builder.AppendLine("<th colspan='10' style='text-align: center; width: 25%;' class='thIntakeHead'>INTAKE</th>");
                }
                else {
                    builder.AppendLine("<th colspan='8' style='text-align: center; width: 25%;' class='thIntakeHead'>INTAKE</th>");
                }
                if (objNsDto.SHOWBLADDERIRRGN) {
                    builder.AppendLine("<th colspan='11' style='text-align: center; width: 25%;' class='thOuttakeHead'>OUTPUT</th>");
                }
                else {
                    builder.AppendLine("<th colspan='9' style='text-align: center; width: 25%;' class='thOuttakeHead'>OUTPUT</th>");
                }
                builder.AppendLine("<th  style='text-align: center; width: 5%;' rowspan='3'>BALANCE</th>");
                builder.AppendLine("</tr>");
                builder.AppendLine("<tr style='cursor: none;'>");
                builder.AppendLine("<th  style='text-align: center; width: 3%;'>NGT</th>");
                builder.AppendLine("<th  colspan='2'style='text-align: center; width: 10%;'>ORAL</th>");
                builder.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>PARENTERAL</th>");
                builder.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>OTHER</th>");
                if (objNsDto.SHOWBLADDERIRRGN) {
                    builder.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>Bladder Irrgn(ml)</th>");
                }
                builder.AppendLine("<th style='text-align: center; width: 5%;'>InTake</th>");
                builder.AppendLine("<th  style='text-align: center; width: 2%;'>NGT</th>");
                builder.AppendLine("<th colspan='4' style='text-align: center; width: 20%;'>DRAIN</th>");
                builder.AppendLine("<th  style='text-align: center; width: 2%;'>URINE</th>");
                builder.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>OTHER</th>");
                if (objNsDto.SHOWBLADDERIRRGN) {
                    builder.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>Bladder Irrgn(ml)</th>");
                }
                builder.AppendLine("<th style='text-align: center; width: 5%;'>Output</th>");
                builder.AppendLine("</tr>");
                builder.AppendLine("<tr style='cursor: none;'>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                builder.AppendLine("<th  style='text-align: center'>Item</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                builder.AppendLine("<th  style='text-align: center'>Item</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                builder.AppendLine("<th  style='text-align: center'>Item</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                if (objNsDto.SHOWBLADDERIRRGN) {
                    builder.AppendLine("<th  style='text-align: center'>Item</th>");
                    builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                }
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>Total</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>1</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>2</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>3</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>4</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                builder.AppendLine("<th  style='text-align: center'>Item</th>");
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                if (objNsDto.SHOWBLADDERIRRGN) {
                    builder.AppendLine("<th  style='text-align: center'>Item</th>");
                    builder.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
                }
                builder.AppendLine("<th  style='text-align: center;width: 3%;'>Total</th>");
                builder.AppendLine("<tr>");
                // Only the first summary row's SLNO is used, so the grid shows entries for that
                // one summary record.
                objInOutput.SLNO = Conversions.ToString(dt.Rows[0]["SLNO"]);

                // PR passes true to GetInoutEntryDetails, and the other callers use the overload
                // without the flag. As in the web method, rows are counted before CopyToDataTable
                // because it throws on an empty sequence.
                if ((string.CompareOrdinal(this.Request["CallFrom"], "") != 0) && (string.CompareOrdinal(this.Request["CallFrom"], "PR") == 0)) {
                    if ((objInOutBLL.GetInoutEntryDetails(objInOutput, true).Select("", "IntakeTime desc").Length > 0)) {
                        dtir = objInOutBLL.GetInoutEntryDetails(objInOutput, true).Select("", "IntakeTime desc").CopyToDataTable();
                    }
                }
                else if ((objInOutBLL.GetInoutEntryDetails(objInOutput).Select("", "IntakeTime desc").Length > 0)) {
                    dtir = objInOutBLL.GetInoutEntryDetails(objInOutput).Select("", "IntakeTime desc").CopyToDataTable();
                }
                // When both the entry list and the summary have fewer than 8 rows, a client script
                // hides divsecClose.
                if (((dtir.Rows.Count < 8) 
                            && (dt.Rows.Count < 8))) {
                    objGenFunc.RunScript(this, "$('#divsecClose').hide();", true);
                }
                if (dtir != null && dtir.Rows.Count > 0) {
                    // TolbalAll adds up each entry's balance for the "Total Intake Output Balance"
                    // row.
                    double TolbalAll = 0;
                    for (int dtrCount = 0; dtrCount < dtir.Rows.Count; dtrCount++) {
                        // Every sum is declared inside the loop, so each row's totals and balance
                        // describe that entry alone.
                        double tioral = 0;
                        double tiprerrn = 0;
                        double tiother = 0;
                        double tolIN = 0;
                        double tolOut = 0;
                        double tourine = 0;
                        double toNGT = 0;
                        double tbal = 0;
                        double toDrain = 0;
                        double tiNGT = 0;
                        double tbalIrrgn = 0;
                        double tbalIrrgnOut = 0;
                        double toOther = 0;
                        builder.AppendLine("<tr style='cursor: none;'>");
                        builder.AppendLine("<td >" + (dtrCount + 1).ToString() + "</td>");
                        builder.AppendLine("<td style='padding-left: 5px;'>" + dtir.Rows[dtrCount]["INTIME"] + "</td>");
                        string strTankName = "";
                        string strQty = "";
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["ION_INTAKENGT"].ToString() + "</td>");
                        tiNGT = Microsoft.VisualBasic.Conversion.Val(dtir.Rows[dtrCount]["ION_INTAKENGT"].ToString());
                        if ((Information.IsDBNull(dtir.Rows[dtrCount]["ITEM_OR"]) == false)) {
                            // Item names come from GetInOutItem with a category per column:
                            // FIRSTIN for oral, SECONDIN for parenteral, THIRDIN for other. A
                            // missing code or an empty lookup leaves the item cell blank.
                            System.Data.DataTable dtItemName = objInOutBLL.GetInOutItem("", "", "FIRSTIN", "1", dtir.Rows[dtrCount]["ITEM_OR"].ToString());
                            strTankName = (dtItemName.Rows.Count > 0) ? Conversions.ToString(dtItemName.Rows[0]["ITEM"]) : "";
                        }
                        else {
                            strTankName = "";
                        }
                        strQty = Conversions.ToString(dtir.Rows[dtrCount]["VALUE_ORA"]);
                        builder.AppendLine("<td style='text-align: right;'>" + Server.HtmlEncode(strTankName) + "</td>");
                        builder.AppendLine("<td style='text-align: right;'>" + strQty + "</td>");
                        tioral = tioral + Convert.ToDouble(dtir.Rows[dtrCount]["VALUE_ORA"]);
                        string strTankNamePAR = "";
                        string strQtyPAR = "";
                        if ((Information.IsDBNull(dtir.Rows[dtrCount]["ITEM_PAR"]) == false)) {
                            System.Data.DataTable dtItemName = objInOutBLL.GetInOutItem("", "", "SECONDIN", "1", dtir.Rows[dtrCount]["ITEM_PAR"].ToString());
                            strTankNamePAR = (dtItemName.Rows.Count > 0) ? Conversions.ToString(dtItemName.Rows[0]["ITEM"]) : "";
                        }
                        else {
                            strTankNamePAR = "";
                        }
                        strQtyPAR = Conversions.ToString(dtir.Rows[dtrCount]["VALUE_PAR"]);
                        builder.AppendLine("<td style='padding-left: 5px;'>" + Server.HtmlEncode(strTankNamePAR) + "</td>");
                        builder.AppendLine("<td style='text-align: right;'>" + strQtyPAR + "</td>");
                        tiprerrn = tiprerrn + Convert.ToDouble(dtir.Rows[dtrCount]["VALUE_PAR"]);
                        string strTankNameOTH = "";
                        string strQtyOTH = "";
                        if ((Information.IsDBNull(dtir.Rows[dtrCount]["ITEM_OTH"]) == false)) {
                            System.Data.DataTable dtItemName = objInOutBLL.GetInOutItem("", "", "THIRDIN", "1", dtir.Rows[dtrCount]["ITEM_OTH"].ToString());
                            strTankNameOTH = (dtItemName.Rows.Count > 0) ? Conversions.ToString(dtItemName.Rows[0]["ITEM"]) : "";
                        }
                        else {
                            strTankNameOTH = "";
                        }
                        strQtyOTH = Conversions.ToString(dtir.Rows[dtrCount]["VALUE_OTH"]);
                        builder.AppendLine("<td style='padding-left: 5px;'>" + Server.HtmlEncode(strTankNameOTH) + "</td>");
                        builder.AppendLine("<td style='text-align: right;'>" + strQtyOTH + "</td>");
                        tiother = tiother + Convert.ToDouble(dtir.Rows[dtrCount]["VALUE_OTH"]);
                        // The bladder-irrigation intake pair is drawn only when the outlet setting
                        // is on, which keeps the row in step with the header's widened colspan.
                        if (objNsDto.SHOWBLADDERIRRGN) {
                            string strTankNameBI = "";
                            double qtyIrrigationBI = 0;
                            // Column 4 Intake Bladder Irrgn
                            if ((Information.IsDBNull(dtir.Rows[dtrCount]["BLADDERINITEM"]) == false)) {
                                System.Data.DataTable dtItemName = objInOutBLL.GetInOutItem("", "", "FIRSTIN", "1", dtir.Rows[dtrCount]["BLADDERINITEM"].ToString());
                                strTankNameBI = (dtItemName.Rows.Count > 0) ? Conversions.ToString(dtItemName.Rows[0]["ITEM"]) : "";
                            }
                            else {
                                strTankNameBI = "";
                            }
                            qtyIrrigationBI = Conversions.ToDouble(dtir.Rows[dtrCount]["IN_BLADDERVALUE"]);
                            builder.AppendLine("<td style='padding-left: 5px;'>" + Server.HtmlEncode(strTankNameBI) + "</td>");
                            builder.AppendLine("<td style='text-align: right;'>" + Conversions.ToString(qtyIrrigationBI) + "</td>");
                            tbalIrrgn = tbalIrrgn + Convert.ToDouble(dtir.Rows[dtrCount]["IN_BLADDERVALUE"]);
                        }
                        // Example: oral 200, parenteral 0, other 50, bladder 0 and NGT 75 give an
                        // InTake of 325.
                        tolIN = tioral + tiprerrn + tiother + tbalIrrgn + tiNGT;
                        builder.AppendLine("<td style='text-align: right;'>" + Conversions.ToString(tolIN) + "</td>");
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["NGTOUT"] + "</td>");
                        // The cell shows NGTOUT only, while toNGT adds OUT_NGT as well, so the
                        // Output total can exceed the sum of the visible output cells.
                        toNGT = toNGT + Convert.ToDouble(dtir.Rows[dtrCount]["NGTOUT"]);
                        toNGT = toNGT + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_NGT"]);
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["OUT_DRAIN1"] + "</td>");
                        toDrain = toDrain + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_DRAIN1"]);
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["OUT_DRAIN2"] + "</td>");
                        toDrain = toDrain + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_DRAIN2"]);
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["OUT_DRAIN3"] + "</td>");
                        toDrain = toDrain + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_DRAIN3"]);
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["OUT_DRAIN4"] + "</td>");
                        toDrain = toDrain + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_DRAIN4"]);
                        builder.AppendLine("<td style='text-align: right;'>" + dtir.Rows[dtrCount]["OUT_URINE"] + "</td>");
                        tourine = tourine + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_URINE"]);
                        string strTankNameOUTH = "";
                        string strQtyOUTOTH = "";
                        System.Data.DataTable dtOutItem = new System.Data.DataTable();
                        if ((Information.IsDBNull(dtir.Rows[dtrCount]["OUT_OTHITEM"]) == false)) {
                            // Other output items are named through the FOURTHOUT category, and
                            // bladder output items through FIRSTOUT below.
                            dtOutItem = objInOutBLL.GetInOutItem("", "", "FOURTHOUT", "1", Conversions.ToString(dtir.Rows[dtrCount]["OUT_OTHITEM"]));
                            if ((dtOutItem.Rows.Count > 0)) {
                                strTankNameOUTH = Conversions.ToString(dtOutItem.Rows[0]["ITEM"]);
                            }
                            else {
                                strTankNameOUTH = "";
                            }
                        }
                        else {
                            strTankNameOUTH = "";
                        }
                        strQtyOUTOTH = Conversions.ToString(dtir.Rows[dtrCount]["OUT_OTHVALUE"]);
                        var strOUTRemarks = "'";
                        if ((Information.IsDBNull(dtir.Rows[dtrCount]["IOC_REMARKS"]) == false)) {
                            strOUTRemarks = Conversions.ToString(dtir.Rows[dtrCount]["IOC_REMARKS"]);
                        }
                        else {
                            strOUTRemarks = "";
                        }
                        builder.AppendLine("<td style='padding-left: 5px;'>" + Server.HtmlEncode(strTankNameOUTH) + "</td>");
                        builder.AppendLine("<td style='text-align: right;'>" + strQtyOUTOTH + "</td>");


                        if (objNsDto.SHOWBLADDERIRRGN) {
                            string strTankNameBO = "";
                            double qtyIrrigationBO = 0;
                            if ((Information.IsDBNull(dtir.Rows[dtrCount]["BLADDEROUTITEM"]) == false)) {
                                System.Data.DataTable dtItemName = objInOutBLL.GetInOutItem("", "", "FIRSTOUT", "1", dtir.Rows[dtrCount]["BLADDEROUTITEM"].ToString());
                                strTankNameBO = (dtItemName.Rows.Count > 0) ? Conversions.ToString(dtItemName.Rows[0]["ITEM"]) : "";
                            }
                            else {
                                strTankNameBO = "";
                            }
                            qtyIrrigationBO = Conversions.ToDouble(dtir.Rows[dtrCount]["OUT_BLADDERVALUE"]);
                            builder.AppendLine("<td style='padding-left: 5px;'>" + Server.HtmlEncode(strTankNameBO) + "</td>");
                            builder.AppendLine("<td style='text-align: right;'>" + Conversions.ToString(qtyIrrigationBO) + "</td>");
                            tbalIrrgnOut = tbalIrrgnOut + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_BLADDERVALUE"]);
                        }
                        // Example: NGT 10 + OUT_NGT 0, drains 40, urine 150, other 25 and bladder
                        // 0 give an Output of 225.
                        tolOut = toNGT + toDrain + tourine + Conversions.ToDouble(strQtyOUTOTH) + tbalIrrgnOut;
                        builder.AppendLine("<td style='text-align: right;'>" + Conversions.ToString(tolOut) + "</td>");

                        toOther = toOther + Convert.ToDouble(dtir.Rows[dtrCount]["OUT_OTHVALUE"]);
                        // The balance is intake minus output for the entry. Continuing the
                        // example, 325 - 225 = 100. toOther holds OUT_OTHVALUE, the same figure as
                        // strQtyOUTOTH in the Output total.
                        tbal = tioral + tiprerrn + tiother + tbalIrrgn + tiNGT - (toNGT + toDrain + tourine + toOther + tbalIrrgnOut);
                        builder.AppendLine("<td style='text-align: right;'>" + Conversions.ToString(tbal) + "</td>");
                        builder.AppendLine("</tr>");
                        TolbalAll = TolbalAll + tbal;
                    }

                    builder.AppendLine("<tr>");
                    if (objNsDto.SHOWBLADDERIRRGN) {
                        builder.AppendLine("<td colspan='23' style='text-align: right;font-weight: bold;'>Total Intake Output Balance</td>");
                    }
                    else {
                        builder.AppendLine("<td colspan='19' style='text-align: right;font-weight: bold;'>Total Intake Output Balance</td>");
                    }
                    builder.AppendLine("<td style='text-align: right;font-weight: bold;'>" + Conversions.ToString(TolbalAll) + "</td>");
                    builder.AppendLine("</tr>");
                    // The current nursing day is chosen from the clock. If now falls between today
                    // 06:00 AM and tomorrow 06:00 AM, the window is that span. Otherwise it is
                    // yesterday 06:00 AM to today 06:00 AM. For example, at 03:00 AM the check
                    // fails because now is before today 06:00, so yesterday's span is used.
                    string chkDatactime = System.DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                    string toDateTiem = System.DateTime.Now.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                    string fromDateTiem = System.DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                    System.DateTime objtoDate = default(System.DateTime);
                    System.DateTime objfrmDate = default(System.DateTime);
                    System.DateTime objChkDate = default(System.DateTime);
                    objGenFunc.ConvertToDate(toDateTiem, ref objtoDate, "dd/MM/yyyy hh:mm:ss tt");
                    objGenFunc.ConvertToDate(fromDateTiem, ref objfrmDate, "dd/MM/yyyy hh:mm:ss tt");
                    objGenFunc.ConvertToDate(chkDatactime, ref objChkDate, "dd/MM/yyyy hh:mm:ss tt");
                    if (((DateTime.Compare(objfrmDate, objChkDate) <= 0) 
                                && (DateTime.Compare(objChkDate, objtoDate) < 0))) {
                        fromDateTiem = System.DateTime.Now.Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(fromDateTiem, ref objfrmDate, "dd/MM/yyyy hh:mm:ss tt");
                        toDateTiem = System.DateTime.Now.AddDays(1).Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(toDateTiem, ref objtoDate, "dd/MM/yyyy hh:mm:ss tt");
                    }
                    else {
                        fromDateTiem = System.DateTime.Now.AddDays(-1).Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(fromDateTiem, ref objfrmDate, "dd/MM/yyyy hh:mm:ss tt");
                        toDateTiem = System.DateTime.Now.Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(toDateTiem, ref objtoDate, "dd/MM/yyyy hh:mm:ss tt");
                    }

                    double totalInfusion = 0;
                    // The infusion window depends on the caller. PR and the default path use the
                    // clock-based window above (PR with the flag true). PNS uses the first summary
                    // row's INDATE. InTake uses the Indate request value. Each day-based window
                    // runs from 06:00 AM to 06:00 AM the next day.
                    if ((string.CompareOrdinal(this.Request["CallFrom"], "") != 0) && (string.CompareOrdinal(this.Request["CallFrom"], "PR") == 0)) {
                        totalInfusion = objInOutBLL.GetTotalInfusionTransQty(this.Request.QueryString["IpNo"].ToString().Trim(), objfrmDate, objtoDate, true);
                    }
                    else if ((string.CompareOrdinal(this.Request["CallFrom"], "PNS") == 0)) {
                        // INDATE is concatenated as text, so it must be in day/month/year form for
                        // the 12-hour pattern to parse it.
                        fromDateTiem = dt.Rows[0]["INDATE"] + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(fromDateTiem, ref objfrmDate, "dd/MM/yyyy hh:mm:ss tt");
                        toDateTiem = objfrmDate.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(toDateTiem, ref objtoDate, "dd/MM/yyyy hh:mm:ss tt");
                        totalInfusion = objInOutBLL.GetTotalInfusionTransQty(this.Request.QueryString["IpNo"].ToString().Trim(), objfrmDate, objtoDate);
                    }
                    else if ((string.CompareOrdinal(this.Request["CallFrom"], "InTake") == 0)) {
                        if (!string.IsNullOrEmpty(this.Request["Indate"])) {
                            System.DateTime inDate = objInOutput.INDATE;
                            objGenFunc.ConvertToDate(this.Request["Indate"], ref inDate, "dd/MM/yyyy");
                            objInOutput.INDATE = inDate;
                        }
                        // INDATE is formatted with the current culture here, while the end of the
                        // window uses the invariant culture, and both are parsed with the
                        // day/month/year pattern.
                        fromDateTiem = objInOutput.INDATE.ToString("dd/MM/yyyy") + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(fromDateTiem, ref objfrmDate, "dd/MM/yyyy hh:mm:ss tt");
                        toDateTiem = objfrmDate.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                        objGenFunc.ConvertToDate(toDateTiem, ref objtoDate, "dd/MM/yyyy hh:mm:ss tt");
                        totalInfusion = objInOutBLL.GetTotalInfusionTransQty(this.Request.QueryString["IpNo"].ToString().Trim(), objfrmDate, objtoDate);
                    }
                    else {
                        totalInfusion = objInOutBLL.GetTotalInfusionTransQty(this.Request.QueryString["IpNo"].ToString().Trim(), objfrmDate, objtoDate);
                    }
                    builder.AppendLine("<tr>");
                    if (objNsDto.SHOWBLADDERIRRGN) {
                        builder.AppendLine("<td colspan='23' style='text-align: right;font-weight: bold;'>Total Infusion/Transfusion</td>");
                    }
                    else {
                        builder.AppendLine("<td colspan='19' style='text-align: right;font-weight: bold;'>Total Infusion/Transfusion</td>");
                    }
                    builder.AppendLine("<td style='text-align: right;font-weight: bold;'>" + Conversions.ToString(totalInfusion) + "</td>");
                    builder.AppendLine("</tr>");
                    // This hidden row holds the grid balance plus infusion. For example, TolbalAll
                    // 100 and infusion 300 give 400 in the markup, which is not displayed.
                    builder.AppendLine("<tr style='display:none;'>");
                    builder.AppendLine("<td colspan='18' style='text-align: right;font-weight: bold;'>Total Balance</td>");
                    builder.AppendLine("<td style='text-align: right;font-weight: bold;'>" + Conversions.ToString((TolbalAll + totalInfusion)) + "</td>");
                    builder.AppendLine("</tr>");
                }
            }
            //odiv Intake out details
            builder.AppendLine("</table>");
            builder.AppendLine("</div>");
            // PNS alone gets the chart area: four chart containers (today's entries with an
            // extended view, recent days' entries, and the daily summary with an extended view)
            // plus buttons that client script uses to switch between them.
            if (string.CompareOrdinal(this.Request["CallFrom"], "PNS") == 0) {
                objInOutput.IPNO = this.Request["IPNo"];
                //odivInOutSmChart Chart
                builder.AppendLine("<div id='divInOutSmChart' class='TSDashBoard SixtyPerW LGBorder LGShadow W98' >");
                builder.AppendLine("<div class='TSDashBoard SixtyPerW LGBorder LGShadow W98 divSelectable'><div id='days' class='DivViewAllDays OneDays divSelectable' style='margin-left: 10px;'>View today(s)</div>");
                builder.AppendLine("<div id='Summarydays' class='DivViewDetailsAllDays AllDays divSelectable' style='margin-left: 115px;'>View Summary </div>");
                builder.AppendLine("<div id='Detailsdays' class='DivViewDetailsAllDays detailsDays divSelectable' style='margin-left: 226px;'>View Details </div></div>");
                builder.AppendLine("<h4 style=''><img src='../img/minimize16.png' border='0' class='DocMaximize FLR' title='Minimize View'> ");
                builder.AppendLine("<input type='button' id='BtnShow' style='visibility: hidden' class='NewButton'/></h4>");
                // ****** odiv Details Chart 
                builder.AppendLine("<div class='DashContent' ID='divDtChartContainer' style='width:80%; padding-top: 16px; padding-left:100px'>");
                builder.AppendLine("<div class='DashContent' ID='divDtChart' style='width:90%; margin-top: 10px;'>");
                builder.AppendLine("</div>");
                var strFCaption = "";
                string strDSParent = "";
                string strDSChild = "";
                GenFunction objGenFun = new GenFunction();
                int rCount = 1;
                // The same chart attributes are set before each chart. The graph XML uses single
                // quotes only, because the chart script embeds it in a double-quoted string.
                strFCaption = "useRoundEdges='1'  bgColor='FFFFFF,FFFFFF' showBorder='0' ";
                dtir = new System.Data.DataTable();

                // Get Details
                dt = objInOutBLL.GetInOutSummary(objInOutput, true);
                if (dt != null && dt.Rows.Count > 0) {
                    objInOutput.SLNO = Conversions.ToString(dt.Rows[0]["SLNO"]);
                    if ((objInOutBLL.GetInoutEntryDetails(objInOutput).Select("", "IntakeTime desc").Length > 0)) {
                        dtir = objInOutBLL.GetInoutEntryDetails(objInOutput).Select("", "IntakeTime desc").CopyToDataTable();
                    }
                    if (dtir.Rows.Count > 0) {
                        strFileName = "<graph caption='' subcaption='Intake Output Details Chart'  xAxisName='Date' yAxisName='Values' showNames='1' showValues='1' decimalPrecision='0' formatNumberScale='0'  " + strFCaption + " >";
                        strDSParent = "<dataset seriesName='INTAKE' color='66FF33'>";
                        strDSChild = "<dataset seriesName='OUTPUT' color='CC0000'>";
                        strFileName = strFileName + "<categories>";
                        System.Data.DataRow[] dutc;
                        // Entries are re-sorted by INSLNO ascending, and the loop stops after 5,
                        // so the details chart plots the first five entries in that order.
                        dutc = dtir.Select("", "IntakeTime desc").CopyToDataTable().Select("", "INSLNO asc");
                        rCount = 1;
                        int IvTimeIntake = 0;
                        int IvTimeOut = 0;
                        foreach (System.Data.DataRow dr in dutc) {
                            if ((rCount <= 5)) {
                                strFileName = strFileName + "<category Label='" + objGenFun.GetDateString(Conversions.ToDate(dr["IntakeTime"]), "dd/MM/yy hh:mm tt") + "'/>";
                                // The chart's intake is oral + parenteral + other + Val(NGT
                                // intake). Its output is urine + four drains + OUT_NGT + other
                                // value. Unlike the grid, it leaves out bladder values and NGTOUT.
                                // ToInteger rounds halves to even, so 10.5 plots as 10.
                                IvTimeIntake = Conversions.ToInteger(Operators.AddObject(Operators.AddObject(Operators.AddObject(dr["VALUE_ORA"], dr["VALUE_PAR"]), dr["VALUE_OTH"]), Microsoft.VisualBasic.Conversion.Val(dr["ION_INTAKENGT"].ToString())));
                                IvTimeOut = Conversions.ToInteger(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(dr["OUT_URINE"], dr["OUT_DRAIN1"]), dr["OUT_DRAIN2"]), dr["OUT_DRAIN3"]), dr["OUT_DRAIN4"]), dr["OUT_NGT"]), dr["OUT_OTHVALUE"]));
                                strDSParent = strDSParent + "<set value='" + Conversions.ToString(IvTimeIntake) + "' /> ";
                                
                                strDSChild = strDSChild + "<set value='" + Conversions.ToString(IvTimeOut) + "' /> ";
                                rCount++;
                            }
                            else {
                                break;
                            }
                        }
                        strFileName = strFileName + "</categories>";
                        strDSParent = strDSParent + "</dataset>";
                        strDSChild = strDSChild + "</dataset>";
                        strFileName = strFileName + strDSParent + strDSChild + "</graph>";
                        builder.AppendLine(strFileName);
                    }
                    // The chart script is emitted even when there are no entries. strFileName is
                    // then empty and the chart gets empty XML.
                    builder.AppendLine(this.GetChartAll("MSline", "100%", "250px", "divDtChart", strFileName));
                    if ((dtir.Rows.Count > 0)) {
                        System.Data.DataRow[] drCount;
                        drCount = dtir.Select("", "IntakeTime desc").CopyToDataTable().Select("", "IntakeTime desc");
                        // The ShowAll button for the details chart is visible only when there are
                        // more than 5 entries, since only then does the extended chart show more
                        // than the first one.
                        if ((drCount.Count() > 5)) {
                            builder.AppendLine("<div class='NewButton divDtExtChart' style='width: 8%;float: right;margin-top: -17%;margin-right: 2%;border: 0;text-align: center;'>ShowAll <img src='../Img/Next.png'/> </div>");
                        }
                        else {
                            builder.AppendLine("<div class='NewButton divDtExtChart' style='visibility: hidden;'>ShowAll <img src='../Img/Next.png'/> </div>");
                        }
                    }
                    else {
                        builder.AppendLine("<div class='NewButton divDtExtChart' style='visibility: hidden;'>ShowAll <img src='../Img/Next.png'/> </div>");
                    }
                    builder.AppendLine("</div>");
                    // ******  DIV Details Extended Chart
                    builder.AppendLine("<div class='DashContent' ID='divDtExtndChartContainer' style='width:80%; padding-top: 16px; padding-left:100px'>");
                    builder.AppendLine("<div class='DashContent' ID='divDtExtndChart' style='width:100%; margin-top: 10px;'>");
                    builder.AppendLine("</div>");
                    strFileName = "";
                    strDSParent = "";
                    strDSChild = "";
                    // Set the properties of chart
                    strFCaption = "useRoundEdges='1'  bgColor='FFFFFF,FFFFFF' showBorder='0' ";
                    // The extended details chart repeats the first chart's build without the
                    // 5-entry limit, so every entry of the day becomes a category.
                    if ((dtir.Rows.Count > 0)) {
                        strFileName = "<graph caption='' subcaption='Intake Output Details Chart'  xAxisName='Date' yAxisName='Values' showNames='1' showValues='1' decimalPrecision='0' formatNumberScale='0'  " + strFCaption + " >";
                        strDSParent = "<dataset seriesName='INTAKE' color='66FF33'>";
                        strDSChild = "<dataset seriesName='OUTPUT' color='CC0000'>";
                        strFileName = strFileName + "<categories>";
                        System.Data.DataRow[] dutc;
                        dutc = dtir.Select("", "IntakeTime desc").CopyToDataTable().Select("", "INSLNO asc");
                        int IvTimeIntake = 0;
                        int IvTimeOut = 0;
                        foreach (System.Data.DataRow dr in dutc) {
                            strFileName = strFileName + "<category Label='" + objGenFun.GetDateString(Conversions.ToDate(dr["IntakeTime"]), "dd/MM/yy hh:mm tt") + "'/>";
                            IvTimeIntake = Conversions.ToInteger(Operators.AddObject(Operators.AddObject(Operators.AddObject(dr["VALUE_ORA"], dr["VALUE_PAR"]), dr["VALUE_OTH"]), Microsoft.VisualBasic.Conversion.Val(dr["ION_INTAKENGT"].ToString())));
                            IvTimeOut = Conversions.ToInteger(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(dr["OUT_URINE"], dr["OUT_DRAIN1"]), dr["OUT_DRAIN2"]), dr["OUT_DRAIN3"]), dr["OUT_DRAIN4"]), dr["OUT_NGT"]), dr["OUT_OTHVALUE"]));
                            strDSParent = strDSParent + "<set value='" + Conversions.ToString(IvTimeIntake) + "' /> ";
                            strDSChild = strDSChild + "<set value='" + Conversions.ToString(IvTimeOut) + "' /> ";
                        }
                        strFileName = strFileName + "</categories>";
                        strDSParent = strDSParent + "</dataset>";
                        strDSChild = strDSChild + "</dataset>";
                        strFileName = strFileName + strDSParent + strDSChild + "</graph>";
                        builder.AppendLine(strFileName);
                    }
                    builder.AppendLine(this.GetChartExtndAll("MSline", "100%", "250px", "divDtExtndChart", strFileName));
                }
                else {
                    // With no summary rows, client scripts hide both ShowAll buttons and the
                    // details chart is rendered with empty XML.
                    objGenFunc.RunScript(this, "$('#divExtChart').hide();", true);
                    objGenFunc.RunScript(this, "$('#divDtExtChart').hide();", true);
                    builder.AppendLine(this.GetChartAll("MSline", "100%", "250px", "divDtChart", strFileName));
                }
                // ******* End Details
                builder.AppendLine("</div>");

                // odiv View All Details chart
                builder.AppendLine("<div class='DashContent' ID='divAllDtChartContainer' style='width:80%; padding-top: 16px; padding-left:100px'>");
                builder.AppendLine("<div class='DashContent' ID='divAllDtChart' style='width:100%; margin-top: 10px;'>");
                builder.AppendLine("</div>");
                strFileName = "";
                strDSParent = "";
                strDSChild = "";
                // Set the properties of chart
                strFCaption = "useRoundEdges='1'  bgColor='FFFFFF,FFFFFF' showBorder='0' ";
                // The all-days details chart reads the summary with the flag false and keeps only
                // days where intake or output is non-zero.
                dt = objInOutBLL.GetInOutSummary(objInOutput, false);
                if ((dt.Rows.Count > 0)) {
                    if ((dt.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").Length > 0)) {
                        rCount = 1;
                        strFileName = "<graph caption='' subcaption='Intake Output Details Chart'  xAxisName='Date' yAxisName='Values' showNames='1' showValues='1' decimalPrecision='0' formatNumberScale='0'  " + strFCaption + " >";
                        strDSParent = "<dataset seriesName='INTAKE' color='66FF33'>";
                        strDSChild = "<dataset seriesName='OUTPUT' color='CC0000'>";
                        strFileName = strFileName + "<categories>";
                        System.Data.DataRow[] dutc;
                        // Days are taken in ROWSLNO order, and at most 5 qualifying days are used.
                        // Each day's entries are added one by one, so a category is one entry, not
                        // one day.
                        dutc = dt.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").CopyToDataTable().Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "ROWSLNO asc");
                        foreach (System.Data.DataRow dr in dutc) {
                            if ((rCount <= 5)) {
                                objInOutput.SLNO = Conversions.ToString(dr["SLNO"]);
                                dtir = new System.Data.DataTable();
                                
                                // The entry lookup is repeated for each chosen day by setting
                                // SLNO, and the count check again guards CopyToDataTable against
                                // empty results.
                                if ((objInOutBLL.GetInoutEntryDetails(objInOutput).Select("", "IntakeTime desc").Length > 0)) {
                                    dtir = objInOutBLL.GetInoutEntryDetails(objInOutput).Select("", "IntakeTime desc").CopyToDataTable();
                                }
                                if (dtir.Rows.Count > 0) {
                                    System.Data.DataRow[] dtp;
                                    dtp = dtir.Select("", "IntakeTime desc").CopyToDataTable().Select("", "INSLNO asc");
                                    int IvTimeIntake = 0;
                                    int IvTimeOut = 0;
                                    foreach (System.Data.DataRow dr1 in dtp) {
                                        strFileName = strFileName + "<category Label='" + objGenFun.GetDateString(Conversions.ToDate(dr1["IntakeTime"]), "dd/MM/yy hh:mm tt") + "'/>";
                                        IvTimeIntake = Conversions.ToInteger(Operators.AddObject(Operators.AddObject(Operators.AddObject(dr1["VALUE_ORA"], dr1["VALUE_PAR"]), dr1["VALUE_OTH"]), Microsoft.VisualBasic.Conversion.Val(dr1["ION_INTAKENGT"].ToString())));
                                        IvTimeOut = Conversions.ToInteger(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(Operators.AddObject(dr1["OUT_URINE"], dr1["OUT_DRAIN1"]), dr1["OUT_DRAIN2"]), dr1["OUT_DRAIN3"]), dr1["OUT_DRAIN4"]), dr1["OUT_NGT"]), dr1["OUT_OTHVALUE"]));
                                        strDSParent = strDSParent + "<set value='" + Conversions.ToString(IvTimeIntake) + "' /> ";
                                        strDSChild = strDSChild + "<set value='" + Conversions.ToString(IvTimeOut) + "' /> ";
                                    }
                                }
                                rCount++;
                            }
                            else {
                                break;
                            }
                        }
                        strFileName = strFileName + "</categories>";
                        strDSParent = strDSParent + "</dataset>";
                        strDSChild = strDSChild + "</dataset>";
                        strFileName = strFileName + strDSParent + strDSChild + "</graph>";
                        builder.AppendLine(strFileName);
                    }
                }
                builder.AppendLine(this.GetChartAllDetails("MSline", "100%", "250px", "divAllDtChart", strFileName));
                builder.AppendLine("</div>");

                // odiv Chart
                builder.AppendLine("<div class='DashContent' ID='divChartContainer' style='width:80%;  padding-top: 16px; padding-left:100px'>");
                builder.AppendLine("<div class='DashContent' ID='divChart' style='width:90%; margin-top: 10px;'>");
                builder.AppendLine("</div>");
                strFileName = "";
                strDSParent = "";
                strDSChild = "";
                strFCaption = "useRoundEdges='1'  bgColor='FFFFFF,FFFFFF' showBorder='0' ";
                var dtOut = new System.Data.DataTable();
                System.DateTime dtyDate = default(System.DateTime);
                // The summary chart anchors on today's date and plots one point per day from
                // INTAKE_SUM and OUTPUT_SUM. Days where both are zero are skipped.
                objInOutput.INDATE = System.DateTime.Now.Date;
                dtOut = objInOutBLL.GetInOutSummary(objInOutput, false);
                if (((dtOut.Rows.Count > 0) 
                            && (dtOut.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").Length > 0))) {
                    strFileName = "<graph caption='' subcaption='Intake Output Summary Chart'  xAxisName='Date' yAxisName='Values' showNames='1' showValues='1' decimalPrecision='0' formatNumberScale='0'  " + strFCaption + " >";
                    strDSParent = "<dataset seriesName='INTAKE' color='66FF33'>";
                    strDSChild = "<dataset seriesName='OUTPUT' color='CC0000'>";
                    strFileName = strFileName + "<categories>";
                    rCount = 1;
                    dt = dtOut.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").CopyToDataTable();
                    System.Data.DataRow[] dutc;
                    dutc = dt.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "ROWSLNO asc");
                    foreach (System.Data.DataRow dr in dutc) {
                        if ((rCount <= 5)) {
                            objGenFun.ConvertToDate(Conversions.ToString(dr["INDATE"]), ref dtyDate, "dd/MM/yyyy");
                            // The day label is INDATE parsed as day/month/year and shown as a
                            // short two-digit-year date.
                            strFileName = strFileName + "<category Label='" + objGenFun.GetDateString(dtyDate, "dd/MM/yy") + "'/>";
                            strDSParent = strDSParent + "<set value='" + dr["INTAKE_SUM"] + "' /> ";
                            strDSChild = strDSChild + "<set value='" + dr["OUTPUT_SUM"] + "' /> ";
                            rCount++;
                        }
                        else {
                            break;
                        }
                    }
                    strFileName = strFileName + "</categories>";
                    strDSParent = strDSParent + "</dataset>";
                    strDSChild = strDSChild + "</dataset>";
                    strFileName = strFileName + strDSParent + strDSChild + "</graph>";
                    builder.AppendLine(strFileName);
                    builder.AppendLine(GetChart("MSline", "100%", "250px", "divChart", strFileName));
                    // As with the details chart, ShowAll for the summary chart is visible only
                    // when more than 5 qualifying days exist.
                    if ((dt.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").Count() > 5)) {
                        builder.AppendLine("<div class='NewButton divExtChart' style='width: 8%;float: right;margin-top: -17%;margin-right: 2%;border: 0;text-align: center;'>ShowAll <img src='../Img/Next.png'/> </div>");
                    }
                    else {
                        builder.AppendLine("<div class='NewButton divExtChart' style='visibility: hidden;'>ShowAll <img src='../Img/Next.png'/> </div>");
                    }
                    builder.AppendLine("</div>");
                    // ***** odiv Extended Chart

                    builder.AppendLine("<div class='DashContent' ID='divExtndChartContainer' style='width:80%; padding-top: 16px; padding-left:100px'>");
                    builder.AppendLine("<div class='DashContent' ID='divExtndChart' style='width:100%; margin-top: 10px;'>");
                    builder.AppendLine("</div>");
                    strFileName = "";
                    strDSParent = "";
                    strDSChild = "";
                    // Set the properties of chart
                    strFCaption = "useRoundEdges='1'  bgColor='FFFFFF,FFFFFF' showBorder='0' ";
                    // The extended summary chart plots every qualifying day with no limit, in
                    // ROWSLNO order, into divExtndChart.
                    if (((dtOut.Rows.Count > 0) 
                                && (dtOut.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").Length > 0))) {
                        strFileName = "<graph caption='' subcaption='Intake Output Summary Chart'  xAxisName='Date' yAxisName='Values' showNames='1' showValues='1' decimalPrecision='0' formatNumberScale='0'  " + strFCaption + " >";
                        strDSParent = "<dataset seriesName='INTAKE' color='66FF33'>";
                        strDSChild = "<dataset seriesName='OUTPUT' color='CC0000'>";
                        strFileName = strFileName + "<categories>";
                        dt = dtOut.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "INDATE desc").CopyToDataTable();
                        dutc = dt.Select("INTAKE_SUM<>0 or OUTPUT_SUM<>0", "ROWSLNO asc");
                        foreach (System.Data.DataRow dr in dutc) {
                            objGenFun.ConvertToDate(Conversions.ToString(dr["INDATE"]), ref dtyDate, "dd/MM/yyyy");
                            strFileName = strFileName + "<category Label='" + objGenFun.GetDateString(dtyDate, "dd/MM/yy") + "'/>";
                            strDSParent = strDSParent + "<set value='" + dr["INTAKE_SUM"] + "' /> ";
                            strDSChild = strDSChild + "<set value='" + dr["OUTPUT_SUM"] + "' /> ";
                        }
                        strFileName = strFileName + "</categories>";
                        strDSParent = strDSParent + "</dataset>";
                        strDSChild = strDSChild + "</dataset>";
                        strFileName = strFileName + strDSParent + strDSChild + "</graph>";
                        builder.AppendLine(strFileName);
                    }
                    builder.AppendLine(this.GetExtndChart("MSline", "100%", "250px", "divExtndChart", strFileName));
                    builder.AppendLine("</div>");
                }
                else {
                    // Without qualifying summary days, the summary chart is still emitted, with
                    // empty XML.
                    builder.AppendLine(GetChart("MSline", "100%", "250px", "divChart", strFileName));
                }

                // Only the summary chart container starts visible. The other chart containers are
                // hidden until client script reveals them.
                objGenFunc.RunScript(this, "$('#divDtChartContainer').hide();", true);
                objGenFunc.RunScript(this, "$('#divDtExtndChartContainer').hide();", true);
                objGenFunc.RunScript(this, "$('#divExtndChartContainer').hide();", true);
                objGenFunc.RunScript(this, "$('#divAllDtChartContainer').hide();", true);
                objGenFunc.RunScript(this, "$('#divChartContainer').show();", true);
                builder.AppendLine("</div>");
            }
            // All built markup goes into the template's [Details] placeholder, and the finished
            // slip becomes the inner HTML of PrintAreaDiv.
            strHtml = strHtml.Replace("[Details]", builder.ToString());
            this.PrintAreaDiv.InnerHtml = strHtml;
        }
        catch (System.Exception ex) {
            GenFunction objGenFunction = new GenFunction();
            // Failures are logged with the method name and the raw request URL. The page then
            // renders without the slip, because PrintAreaDiv is never assigned.
            objGenFunction.AddToLogFile((("Method : " + MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : ") + System.Web.HttpContext.Current.Request.RawUrl), ex, "", "");
        }
    }
}
