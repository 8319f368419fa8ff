/*
 * Builds the intake/output detail table for one day of one admission as an HTML fragment, and
 * holds the script builders for the page's line charts. LoadIntakeOutputDetails is a static web
 * method, so it works only from its paramData dictionary and never touches page controls or
 * session. It reads the day's entries, the nurse-station settings that switch the
 * bladder-irrigation columns, and the infusion/transfusion total for the 06:00 AM to 06:00 AM
 * window of that day. The Get*Chart methods each return a script block bound to its own fixed
 * chart id, which lets several charts live on one page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Cylaza.Sysatro.CAS.Core;
using Cylaza.Sysatro.CAS.Domain;
using Microsoft.VisualBasic;
using System.Text;
using System.Globalization;
using CDataManager;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web.Script.Serialization;


public partial class NS_NSPrintPreview : System.Web.UI.Page
{
    /// <summary>
    /// Called from client script with a dictionary that must hold the keys dssslno, ipno, insdate
    /// and outlet, because each is read with the indexer and a missing key throws
    /// KeyNotFoundException. The return value is the markup to drop into the page. It holds a
    /// heading and a table when the day has entries or a positive infusion total. Otherwise it
    /// holds only the closing table tag, so the caller gets a near-empty string.
    /// </summary>
    [WebMethod]
    public static string LoadIntakeOutputDetails(Dictionary<string, string> paramData)
    {
        DataTable dt;
        IntakeOutputBLL ioCollection = new IntakeOutputBLL();
        dt = new DataTable();
        IntakeOutputDto ioDto = new IntakeOutputDto();
        NurseStationBLL nsBLL;
        NurseStationDto nsDto;
        StringBuilder sb = new StringBuilder();

        ClassDbFunctions ef = new ClassDbFunctions();
        GenFunction gen = new GenFunction();
        nsDto = new NurseStationDto();
        nsBLL = new NurseStationBLL();
        DateTime uploadTime = default(DateTime);
        // infusionqty is filled from the infusion/transfusion lookup below and decides, together
        // with the entry rows, whether any table is drawn.
        string strUploadTime = ""; double infusionqty = 0.00;

        // SLNO and IPNO pick the entry set that GetInoutEntryDetails reads. IPNO is also trimmed
        // and reused for the infusion lookup.
        ioDto.SLNO = paramData["dssslno"].ToString();
        ioDto.IPNO = paramData["ipno"].ToString();

        // An empty insdate leaves ioDto.INDATE at the value the new dto already holds.
        // ConvertToDate takes the date through a ref local because a property cannot be passed by
        // ref.
        if (paramData["insdate"].ToString() != "")
        {
            DateTime inDate = ioDto.INDATE;
            ef.ConvertToDate(paramData["insdate"].ToString(), ref inDate, "dd/MM/yyyy");
            ioDto.INDATE = inDate;
        }

        // CopyToDataTable throws on an empty row sequence, so the entries are first counted and
        // only copied when at least one exists. The sort puts the newest IntakeTime first, which
        // sets the Sl# order in the table.
        if (ioCollection.GetInoutEntryDetails(ioDto, false).Select("", "IntakeTime desc").Length > 0)
        {
            dt = ioCollection.GetInoutEntryDetails(ioDto, false).Select("", "IntakeTime desc").CopyToDataTable();
        }
        // The outlet's settings feed SHOWBLADDERIRRGN, which every header, cell and colspan below
        // checks so that the columns stay aligned.
        nsDto = nsBLL.GetNurseParam(paramData["outlet"]);

        strUploadTime = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
        string enddt = DateTime.Now.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";

        string startdt = DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";



        // The reporting day runs from 06:00 AM on insdate to 06:00 AM on the next day. For
        // example, an insdate of day D gives "D 06:00:00 AM" here and "D+1 06:00:00 AM" below, and
        // both are parsed with the same 12-hour pattern.
        startdt = paramData["insdate"].ToString() + " 06:00:00 AM";
        DateTime strtDate = default(DateTime);
        ef.ConvertToDate(startdt, ref strtDate, "dd/MM/yyyy hh:mm:ss tt");

        // The end is built from the parsed start, not from today's date, so a past insdate still
        // gets a window that is exactly one day long.
        enddt = strtDate.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
        DateTime endDate = default(DateTime);
        ef.ConvertToDate(enddt, ref endDate, "dd/MM/yyyy hh:mm:ss tt");


        // This total is taken before the table is built so that a day with no entries but some
        // infusion still gets a table with only the infusion totals.
        infusionqty = ioCollection.GetTotalInfusionTransQty(paramData["ipno"].ToString().Trim(), strtDate, endDate, false);


        // Two paths can follow. Entry rows give the full grid with totals, and an infusion total
        // without rows gives the three summary rows further down.
        if ((dt != null && dt.Rows.Count > 0) || infusionqty > 0)
        {
            sb.AppendLine("<h3 style='text-align: center;'>Intake Output Details on " + HttpUtility.HtmlEncode(paramData["insdate"].ToString()) + "</h3>");
            sb.AppendLine("<table class='TableData CommonTable' style='width:100%;'>");
            sb.AppendLine("<tr style='cursor: none;'>");
            sb.AppendLine("<th rowspan='3' style='text-align: center; width: 1%;'>Sl#</th>");
            sb.AppendLine("<th rowspan='3' style='text-align: center; width: 8%;'>DATE TIME &nbsp</th>");
            // The INTAKE colspan must match the cells in the lower header rows: NGT 1 + Oral 2 +
            // Parenteral 2 + Other 2 + InTake total 1 = 8, and the bladder pair adds 2 to make 10.
            // The OUTPUT colspan works the same way: NGT 1 + Drain 4 + Urine 1 + Other 2 + Output
            // 1 = 9, or 11 with bladder.
            if (nsDto.SHOWBLADDERIRRGN)
                sb.AppendLine("<th colspan='10' style='text-align: center; width: 25%;' class='thIntakeHead'>INTAKE</th>");
            else
                sb.AppendLine("<th colspan='8' style='text-align: center; width: 25%;' class='thIntakeHead'>INTAKE</th>");

            if (nsDto.SHOWBLADDERIRRGN)
                sb.AppendLine("<th colspan='11' style='text-align: center; width: 25%;' class='thOuttakeHead'>OUTPUT</th>");
            else
                sb.AppendLine("<th colspan='9' style='text-align: center; width: 25%;' class='thOuttakeHead'>OUTPUT</th>");

            sb.AppendLine("<th  style='text-align: center; width: 5%;' rowspan='3'>BALANCE</th>");
            sb.AppendLine("</tr>");
            // The second header row names the groups. Each ORAL, PARENTERAL, OTHER and bladder
            // group spans an Item/ml pair in the third row.
            sb.AppendLine("<tr style='cursor: none;'>");
            sb.AppendLine("<th  style='text-align: center; width: 3%;'>NGT</th>");
            sb.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>ORAL</th>");
            sb.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>PARENTERAL</th>");
            sb.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>OTHER</th>");
            if (nsDto.SHOWBLADDERIRRGN)
                sb.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>Bladder Irrgn(ml)</th>");
            sb.AppendLine("<th style='text-align: center; width: 5%;'>InTake</th>");
            sb.AppendLine("<th  style='text-align: center; width: 2%;'>NGT</th>");
            sb.AppendLine("<th colspan='4' style='text-align: center; width: 20%;'>DRAIN</th>");
            sb.AppendLine("<th  style='text-align: center; width: 2%;'>URINE</th>");
            sb.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>OTHER</th>");
            if (nsDto.SHOWBLADDERIRRGN)
                sb.AppendLine("<th colspan='2' style='text-align: center; width: 10%;'>Bladder Irrgn(ml)</th>");
            sb.AppendLine("<th style='text-align: center; width: 5%;'>Output</th>");
            sb.AppendLine("</tr>");
            // The third header row has one cell per data column: ml, Item/ml three times, an
            // optional Item/ml bladder pair, then Total. The output side has NGT ml, drains 1 to
            // 4, urine ml, Other Item/ml, an optional bladder pair and Total. These are 8 or 10
            // intake cells and 9 or 11 output cells.
            sb.AppendLine("<tr style='cursor: none;'>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            sb.AppendLine("<th  style='text-align: center'>Item</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            sb.AppendLine("<th  style='text-align: center'>Item</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            sb.AppendLine("<th  style='text-align: center'>Item</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            if (nsDto.SHOWBLADDERIRRGN)
            {
                sb.AppendLine("<th  style='text-align: center'>Item</th>");
                sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            }
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>Total</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>1</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>2</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>3</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>4</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            sb.AppendLine("<th  style='text-align: center'>Item</th>");
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            if (nsDto.SHOWBLADDERIRRGN)
            {
                sb.AppendLine("<th  style='text-align: center'>Item</th>");
                sb.AppendLine("<th  style='text-align: center;width: 3%;'>ml</th>");
            }
            sb.AppendLine("<th  style='text-align: center;width: 3%;'>Total</th>");
            sb.AppendLine("</tr>");
            if (dt != null && dt.Rows.Count > 0)
            {
                // bInTotal sums the per-row balances and is shown in the "Total Intake Output
                // Balance" row.
                double bInTotal;
                bInTotal = 0;
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // All per-row sums are reset at the top of every pass, so each row's totals
                    // and balance cover only that entry and not the running day.
                    double oral, prnt, othr, cleanseTotal, urineTotal, dinTotal, blToOutTotal, blToItemTotal;
                    string ora, prn, oth;
                    string ora1, prn1, oth1;
                    double intakeTotal, outputTotal;
                    double nngtTotal;
                    double bladderInTotal, ngtIntake;


                    oral = 0;
                    prnt = 0;
                    othr = 0;
                    cleanseTotal = 0;
                    nngtTotal = 0;
                    urineTotal = 0;
                    dinTotal = 0;
                    blToOutTotal = 0;
                    outputTotal = 0;
                    intakeTotal = 0;
                    blToItemTotal = 0;
                    bladderInTotal = 0;
                    ngtIntake = 0;

                    sb.AppendLine("<tr style='cursor: none;'>");
                    sb.AppendLine("<td >" + (i + 1).ToString() + "</td>");
                    sb.AppendLine("<td style='padding-left: 5px;'>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["INTIME"])) + "</td>");
                    ora = "";
                    ora1 = "";
                    // Item codes are turned into display names by GetInOutItem, using a category
                    // string for each column (FIRSTIN for oral, SECONDIN for parenteral, THIRDIN
                    // for other). A null code, or a code with no match, shows an empty item cell.
                    if (!Information.IsDBNull(dt.Rows[i]["ITEM_OR"]))
                    {
                        DataTable dtItemName = ioCollection.GetInOutItem("", "", "FIRSTIN", "1", dt.Rows[i]["ITEM_OR"].ToString(), "");
                        ora = dtItemName.Rows.Count > 0 ? dtItemName.Rows[0]["ITEM"].ToString() : "";
                    }
                    else
                    {
                        ora = "";
                    }
                    sb.AppendLine("<td style='text-align: right;'>" + HttpUtility.HtmlEncode(dt.Rows[i]["ION_INTAKENGT"].ToString()) + "</td>");
                    // Val reads the leading number of the text and gives 0 for empty text. A
                    // DBNull NGT intake therefore gives "" and adds 0 instead of throwing. For
                    // example, "50" adds 50.
                    ngtIntake = Microsoft.VisualBasic.Conversion.Val(dt.Rows[i]["ION_INTAKENGT"].ToString());


                    ora1 = dt.Rows[i]["VALUE_ORA"].ToString();
                    sb.AppendLine("<td style='text-align: right;'>" + HttpUtility.HtmlEncode(ora) + "</td>");
                    sb.AppendLine("<td style='text-align: right;'>" + HttpUtility.HtmlEncode(ora1) + "</td>");
                    oral = oral + Convert.ToDouble(dt.Rows[i]["VALUE_ORA"]);
                    prn = "";
                    prn1 = "";
                    if (!Information.IsDBNull(dt.Rows[i]["ITEM_PAR"]))
                    {
                        DataTable dtItemName = ioCollection.GetInOutItem("", "", "SECONDIN", "1", dt.Rows[i]["ITEM_PAR"].ToString(), "");
                        prn = dtItemName.Rows.Count > 0 ? dtItemName.Rows[0]["ITEM"].ToString() : "";
                    }
                    else
                    {
                        prn = "";
                    }

                    prn1 = dt.Rows[i]["VALUE_PAR"].ToString();
                    sb.AppendLine("<td style='padding-left: 5px;'>" + HttpUtility.HtmlEncode(prn) + "</td>");
                    sb.AppendLine("<td style='text-align: right;'>" + HttpUtility.HtmlEncode(prn1) + "</td>");
                    prnt = prnt + Convert.ToDouble(dt.Rows[i]["VALUE_PAR"]);
                    oth = "";
                    oth1 = "";
                    if (!Information.IsDBNull(dt.Rows[i]["ITEM_OTH"]))
                    {
                        DataTable dtItemName = ioCollection.GetInOutItem("", "", "THIRDIN", "1", dt.Rows[i]["ITEM_OTH"].ToString(), "");
                        oth = dtItemName.Rows.Count > 0 ? dtItemName.Rows[0]["ITEM"].ToString() : "";
                    }
                    else
                    {
                        oth = "";
                    }

                    oth1 = dt.Rows[i]["VALUE_OTH"].ToString();
                    sb.AppendLine("<td style='padding-left: 5px;'>" + HttpUtility.HtmlEncode(oth) + "</td>");
                    sb.AppendLine("<td style='text-align: right;'>" + HttpUtility.HtmlEncode(oth1) + "</td>");
                    othr = othr + Convert.ToDouble(dt.Rows[i]["VALUE_OTH"]);
                    // The bladder-irrigation intake pair appears only when the outlet setting is
                    // on. The lookup reuses the FIRSTIN category, and IN_BLADDERVALUE must be
                    // numeric when it is read.
                    if (nsDto.SHOWBLADDERIRRGN)
                    {
                        string blItem = "";
                        double blVal = 0.00;
                        if (!Information.IsDBNull(dt.Rows[i]["BLADDERINITEM"]))
                        {
                            DataTable dtItemName = ioCollection.GetInOutItem("", "", "FIRSTIN", "1", dt.Rows[i]["BLADDERINITEM"].ToString(), "");
                            blItem = dtItemName.Rows.Count > 0 ? dtItemName.Rows[0]["ITEM"].ToString() : "";
                        }
                        else
                        {
                            blItem = "";
                        }

                        blVal = Convert.ToDouble(dt.Rows[i]["IN_BLADDERVALUE"]);
                        sb.AppendLine("<td style='padding-left: 5px;'>" + HttpUtility.HtmlEncode(blItem) + "</td>");
                        sb.AppendLine("<td style='text-align: right;'>" + blVal.ToString() + "</td>");

                        bladderInTotal = bladderInTotal + Convert.ToDouble(dt.Rows[i]["IN_BLADDERVALUE"]);
                    }
                    // Example: oral 100, parenteral 500, other 0, bladder 0 and NGT 50 give an
                    // InTake total of 650.
                    intakeTotal = oral + prnt + othr + bladderInTotal + ngtIntake;
                    sb.AppendLine("<td style='text-align: right;'>" + intakeTotal.ToString() + "</td>");
                    sb.AppendLine("<td style='text-align: right;'>" + dt.Rows[i]["NGTOUT"] + "</td>");
                    // The NGT output cell shows NGTOUT alone, while the NGT sum adds OUT_NGT as
                    // well. Both columns must be numeric.
                    nngtTotal = nngtTotal + Convert.ToDouble(dt.Rows[i]["NGTOUT"]);
                    nngtTotal = nngtTotal + Convert.ToDouble(dt.Rows[i]["OUT_NGT"]);

                    sb.AppendLine("<td style='text-align: right;'>" + dt.Rows[i]["OUT_DRAIN1"] + "</td>");
                    // The four drain cells are shown one by one and their values are added into
                    // cleanseTotal for the output and balance sums.
                    cleanseTotal = cleanseTotal + Convert.ToDouble(dt.Rows[i]["OUT_DRAIN1"]);
                    sb.AppendLine("<td style='text-align: right;'>" + dt.Rows[i]["OUT_DRAIN2"] + "</td>");
                    cleanseTotal = cleanseTotal + Convert.ToDouble(dt.Rows[i]["OUT_DRAIN2"]);
                    sb.AppendLine("<td style='text-align: right;'>" + dt.Rows[i]["OUT_DRAIN3"] + "</td>");
                    cleanseTotal = cleanseTotal + Convert.ToDouble(dt.Rows[i]["OUT_DRAIN3"]);
                    sb.AppendLine("<td style='text-align: right;'>" + dt.Rows[i]["OUT_DRAIN4"] + "</td>");
                    cleanseTotal = cleanseTotal + Convert.ToDouble(dt.Rows[i]["OUT_DRAIN4"]);
                    sb.AppendLine("<td style='text-align: right;'>" + dt.Rows[i]["OUT_URINE"] + "</td>");
                    urineTotal = urineTotal + Convert.ToDouble(dt.Rows[i]["OUT_URINE"]);
                    string out_oth = "";
                    string out_othVal = "";
                    DataTable dtitem = new DataTable();
                    if (!Information.IsDBNull(dt.Rows[i]["OUT_OTHITEM"]))
                    {
                        // The other-output item is looked up under FOURTHOUT. The quantity text
                        // out_othVal is written as it is and later converted for the total.
                        dtitem = ioCollection.GetInOutItem("", "", "FOURTHOUT", "1", Convert.ToString(dt.Rows[i]["OUT_OTHITEM"]), "");
                        if (dtitem.Rows.Count > 0)
                        {
                            out_oth = dtitem.Rows[0]["ITEM"].ToString();
                        }
                        else
                        {
                            out_oth = "";
                        }
                    }
                    else
                    {
                        out_oth = "";
                    }

                    out_othVal = dt.Rows[i]["OUT_OTHVALUE"].ToString();
                    string remarks = "'";
                    if (!Information.IsDBNull(dt.Rows[i]["IOC_REMARKS"]))
                    {
                        remarks = dt.Rows[i]["IOC_REMARKS"].ToString();
                    }
                    else
                    {
                        remarks = "";
                    }
                    sb.AppendLine("<td style='padding-left: 5px;'>" + HttpUtility.HtmlEncode(out_oth) + "</td>");
                    sb.AppendLine("<td style='text-align: right;'>" + HttpUtility.HtmlEncode(out_othVal) + "</td>");
                    // The bladder output pair looks up its item under FIRSTOUT, and its value
                    // feeds both the Output total and the balance.
                    if (nsDto.SHOWBLADDERIRRGN)
                    {
                        string blItem = "";
                        double blVal = 0.00;
                        if (!Information.IsDBNull(dt.Rows[i]["BLADDEROUTITEM"]))
                        {
                            DataTable dtItemName = ioCollection.GetInOutItem("", "", "FIRSTOUT", "1", dt.Rows[i]["BLADDEROUTITEM"].ToString(), "");
                            blItem = dtItemName.Rows.Count > 0 ? dtItemName.Rows[0]["ITEM"].ToString() : "";
                        }
                        else
                        {
                            blItem = "";
                        }

                        blVal = Convert.ToDouble(dt.Rows[i]["OUT_BLADDERVALUE"]);
                        sb.AppendLine("<td style='padding-left: 5px;'>" + HttpUtility.HtmlEncode(blItem) + "</td>");
                        sb.AppendLine("<td style='text-align: right;'>" + blVal.ToString() + "</td>");

                        blToItemTotal = blToItemTotal + Convert.ToDouble(dt.Rows[i]["OUT_BLADDERVALUE"]);
                    }

                    // Example: NGT 20 + OUT_NGT 10, drains 30, urine 400, other 0 and bladder 0
                    // give an Output total of 460.
                    outputTotal = nngtTotal + cleanseTotal + urineTotal + Convert.ToDouble(out_othVal) + blToItemTotal;
                    sb.AppendLine("<td style='text-align: right;'>" + outputTotal.ToString() + "</td>");
                    dinTotal = dinTotal + Convert.ToDouble(dt.Rows[i]["OUT_OTHVALUE"]);
                    // The balance is the row's intake minus its output, with the other output
                    // taken straight from OUT_OTHVALUE. Continuing the example, 650 - 460 = 190. A
                    // negative result means more output than intake for that entry.
                    blToOutTotal = oral + prnt + othr + bladderInTotal + ngtIntake - (nngtTotal + cleanseTotal + urineTotal + dinTotal + blToItemTotal);
                    sb.AppendLine("<td style='text-align: right;'>" + blToOutTotal.ToString() + "</td>");
                    sb.AppendLine("</tr>");

                    // Running sum across rows. Two rows with balances 190 and -40 give a total of
                    // 150.
                    bInTotal = bInTotal + blToOutTotal;
                }
                sb.AppendLine("<tr>");
                // The label spans Sl# and the date column plus every intake and output cell (2 +
                // 10 + 11 = 23 with bladder, 2 + 8 + 9 = 19 without), so the figure lands under
                // BALANCE.
                if (nsDto.SHOWBLADDERIRRGN)
                    sb.AppendLine("<td colspan='23' style='text-align: right;font-weight: bold;' class='clsIntakeBlance'>Total Intake Output Balance</td>");
                else
                    sb.AppendLine("<td colspan='19' style='text-align: right;font-weight: bold;' class='clsIntakeBlance'>Total Intake Output Balance</td>");
                sb.AppendLine("<td style='text-align: right;font-weight: bold;'>" + bInTotal + "</td>");
                sb.AppendLine("</tr>");

                ef.ConvertToDate(enddt, ref endDate, "dd/MM/yyyy hh:mm:ss tt");
                ef.ConvertToDate(startdt, ref strtDate, "dd/MM/yyyy hh:mm:ss tt");
                ef.ConvertToDate(strUploadTime, ref uploadTime, "dd/MM/yyyy hh:mm:ss tt");

                if (DateTime.Compare(strtDate, uploadTime) <= 0 & DateTime.Compare(uploadTime, endDate) < 0)
                {
                    startdt = DateTime.Now.Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                    ef.ConvertToDate(startdt, ref strtDate, "dd/MM/yyyy hh:mm:ss tt");
                    enddt = DateTime.Now.AddDays(1).Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                    ef.ConvertToDate(enddt, ref endDate, "dd/MM/yyyy hh:mm:ss tt");

                }
                else
                {
                    startdt = DateTime.Now.AddDays(-1).Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                    ef.ConvertToDate(startdt, ref strtDate, "dd/MM/yyyy hh:mm:ss tt");
                    enddt = DateTime.Now.Date.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                    ef.ConvertToDate(enddt, ref endDate, "dd/MM/yyyy hh:mm:ss tt");

                }
                infusionqty = 0;
                // The infusion total is taken again over the insdate window, the same 06:00 AM to
                // 06:00 AM span used before the table was drawn.
                startdt = paramData["insdate"] + " 06:00:00 AM";
                ef.ConvertToDate(startdt, ref strtDate, "dd/MM/yyyy hh:mm:ss tt");

                enddt = strtDate.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " 06:00:00 AM";
                ef.ConvertToDate(enddt, ref endDate, "dd/MM/yyyy hh:mm:ss tt");


                infusionqty = ioCollection.GetTotalInfusionTransQty(paramData["ipno"].ToString().Trim(), strtDate, endDate, false);

                sb.AppendLine("<tr>");
                if (nsDto.SHOWBLADDERIRRGN)
                    sb.AppendLine("<td colspan='23' style='text-align: right;font-weight: bold;' class='clsInfusionBlance'>Total Infusion/Transfusion</td>");
                else
                    sb.AppendLine("<td colspan='19' style='text-align: right;font-weight: bold;' class='clsInfusionBlance'>Total Infusion/Transfusion</td>");
                sb.AppendLine("<td style='text-align: right;font-weight: bold;'>" + infusionqty + "</td>");
                sb.AppendLine("</tr>");
                // This hidden row carries intake/output balance plus infusion. For example, 150 +
                // 200 = 350 is present in the markup but not displayed.
                sb.AppendLine("<tr style='display:none;'>");
                sb.AppendLine("<td colspan='18' style='text-align: right;font-weight: bold;'>Total Balance</td>");
                sb.AppendLine("<td style='text-align: right;font-weight: bold;'>" + (bInTotal + infusionqty) + "</td>");
                sb.AppendLine("</tr>");
            }
            // No entry rows but a positive infusion total: the header is followed by an
            // intake/output balance of 0, the infusion total, and a Total Balance equal to the
            // infusion alone.
            if ((dt.Rows.Count == 0) & (infusionqty > 0))
            {
                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan='" + (nsDto.SHOWBLADDERIRRGN ? 23 : 19) + "' style='text-align: right;font-weight: bold;' class='clsIntakeBlance'>Total Intake Output Balance</td>");
                sb.AppendLine("<td style='text-align: right;font-weight: bold;'>0</td>");
                sb.AppendLine("</tr>");


                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan='" + (nsDto.SHOWBLADDERIRRGN ? 23 : 19) + "' style='text-align: right;font-weight: bold;' class='clsInfusionBlance'>Total Infusion/Transfusion</td>");
                sb.AppendLine("<td style='text-align: right;font-weight: bold;'>" + infusionqty + "</td>");
                sb.AppendLine("</tr>");

                sb.AppendLine("<tr>");
                sb.AppendLine("<td colspan='" + (nsDto.SHOWBLADDERIRRGN ? 23 : 19) + "' style='text-align: right;font-weight: bold;' class='clsInfusionBlance'>Total Balance</td>");
                sb.AppendLine("<td style='text-align: right;font-weight: bold;'>" + (infusionqty) + "</td>");
                sb.AppendLine("</tr>");

            }

        }


        // The closing tag is appended on every path, including when no table was opened.
        sb.AppendLine("</table>");
        return sb.ToString();
    }
    /// <summary>
    /// Returns a script block that switches the chart library to its JavaScript renderer, disposes
    /// any chart already registered as ChartId_flash, and then renders a new one into the sDivId
    /// element. Disposing by id first lets the same script run again without leaving two charts
    /// under one id.
    /// </summary>
    private string GetChart(string sChartType, string sWidth, string sHeight, string sDivId, string sXml)
    {
        string str = "";

        str = "<script type='text/javascript'>  ";

        str += "FusionCharts.setCurrentRenderer('javascript');";

        str += "if (FusionCharts('ChartId_flash')) FusionCharts('ChartId_flash').dispose();";

        str += "var chart = new FusionCharts('" + sChartType + "', 'ChartId_flash', '" + sWidth + "', '" + sHeight + "', '0', '1');";

        // sXml is placed inside a double-quoted JavaScript string. The graph XML built by the page
        // therefore uses single-quoted attributes throughout, and a double quote in it would end
        // the string.
        str += "chart.setXMLData( \"" + sXml + "\" );";
        str += "chart.render('" + sDivId + "');";

        str += "</script>";

        return str;
    }

    /// <summary>
    /// Works like GetChart but owns the id ChartId_flashAll, so a chart built here and one built by
    /// GetChart can exist side by side and each one disposes only its own earlier instance.
    /// </summary>
    private string GetChartAll(string sChartType, string sWidth, string sHeight, string sDivId, string sXml)
    {
        string str = "";

        str = "<script type='text/javascript'>  ";

        str += "FusionCharts.setCurrentRenderer('javascript');";

        str += "if (FusionCharts('ChartId_flashAll')) FusionCharts('ChartId_flashAll').dispose();";

        str += "var chart = new FusionCharts('" + sChartType + "', 'ChartId_flashAll', '" + sWidth + "', '" + sHeight + "', '0', '1');";

        str += "chart.setXMLData( \"" + sXml + "\" );";
        str += "chart.render('" + sDivId + "');";

        str += "</script>";

        return str;
    }

    /// <summary>
    /// Same pattern under the id ChartId_flashAllDetails, used for the chart that spans several
    /// days of individual entries.
    /// </summary>
    private string GetChartAllDetails(string sChartType, string sWidth, string sHeight, string sDivId, string sXml)
    {
        string str = "";

        str = "<script type='text/javascript'>  ";

        str += "FusionCharts.setCurrentRenderer('javascript');";

        str += "if (FusionCharts('ChartId_flashAllDetails')) FusionCharts('ChartId_flashAllDetails').dispose();";

        str += "var chart = new FusionCharts('" + sChartType + "', 'ChartId_flashAllDetails', '" + sWidth + "', '" + sHeight + "', '0', '1');";

        str += "chart.setXMLData( \"" + sXml + "\" );";
        str += "chart.render('" + sDivId + "');";

        str += "</script>";

        return str;
    }
    /// <summary>
    /// Same pattern under the id ChartId_flashExtnd. It differs from GetExtndChart only in the
    /// chart id it disposes and creates.
    /// </summary>
    private string GetChartExtndAll(string sChartType, string sWidth, string sHeight, string sDivId, string sXml)
    {
        string str = "";

        str = "<script type='text/javascript'>  ";

        str += "FusionCharts.setCurrentRenderer('javascript');";

        str += "if (FusionCharts('ChartId_flashExtnd')) FusionCharts('ChartId_flashExtnd').dispose();";

        str += "var chart = new FusionCharts('" + sChartType + "', 'ChartId_flashExtnd', '" + sWidth + "', '" + sHeight + "', '0', '1');";

        str += "chart.setXMLData( \"" + sXml + "\" );";
        str += "chart.render('" + sDivId + "');";

        str += "</script>";

        return str;
    }
    /// <summary>
    /// Same pattern under the id ChartId_flashExtndAll.
    /// </summary>
    private string GetExtndChart(string sChartType, string sWidth, string sHeight, string sDivId, string sXml)
    {
        string str = "";

        str = "<script type='text/javascript'>  ";

        str += "FusionCharts.setCurrentRenderer('javascript');";

        str += "if (FusionCharts('ChartId_flashExtndAll')) FusionCharts('ChartId_flashExtndAll').dispose();";

        str += "var chart = new FusionCharts('" + sChartType + "', 'ChartId_flashExtndAll', '" + sWidth + "', '" + sHeight + "', '0', '1');";

        str += "chart.setXMLData( \"" + sXml + "\" );";
        str += "chart.render('" + sDivId + "');";

        str += "</script>";

        return str;
    }
}
