using System;
using System.Data;
using Cylaza.Sysatro.CAS.Core;

namespace Cylaza.Sysatro.CAS.Domain
{
    /// <summary>
    /// Intake/output chart of an admission: one day row (INTAKEOUTPUT) with its entries (INTAKEOUTPUT_ENTRY),
    /// the item names of the entries (INOUT_ITEM) and the infusions/transfusions given (INFUSION_TRANSFUSION).
    /// </summary>
    public class IntakeOutputBLL
    {
        private const string IntakeOfEntry = "COALESCE(E.ION_INTAKENGT, 0) + E.VALUE_ORA + E.VALUE_PAR + E.VALUE_OTH + E.IN_BLADDERVALUE";
        private const string OutputOfEntry = "E.NGTOUT + E.OUT_NGT + E.OUT_DRAIN1 + E.OUT_DRAIN2 + E.OUT_DRAIN3 + E.OUT_DRAIN4 + E.OUT_URINE + E.OUT_OTHVALUE + E.OUT_BLADDERVALUE";

        /// <summary>
        /// One row a day of the admission dto.IPNO, latest first, with the day's sums; only the day of
        /// dto.INDATE when blnOneDay is set.
        /// </summary>
        public DataTable GetInOutSummary(IntakeOutputDto dto, bool blnOneDay = false)
        {
            return DataAccess.GetTable(
                "SELECT D.SLNO, TO_CHAR(D.INDATE, 'DD/MM/YYYY') AS INDATE, D.WEIGHT," +
                " COALESCE(SUM(" + IntakeOfEntry + "), 0) AS INTAKE_SUM," +
                " COALESCE(SUM(" + OutputOfEntry + "), 0) AS OUTPUT_SUM," +
                " COALESCE(SUM(" + IntakeOfEntry + " - (" + OutputOfEntry + ")), 0) AS BALANCE," +
                " ROW_NUMBER() OVER (ORDER BY D.INDATE DESC) AS ROWSLNO" +
                " FROM INTAKEOUTPUT D LEFT JOIN INTAKEOUTPUT_ENTRY E ON E.SLNO = D.SLNO" +
                " WHERE D.IP_NO = @ipno AND (NOT @oneday OR D.INDATE = CAST(@indate AS DATE))" +
                " GROUP BY D.SLNO, D.INDATE, D.WEIGHT ORDER BY D.INDATE DESC",
                "ipno", dto.IPNO, "oneday", blnOneDay, "indate", dto.INDATE);
        }

        /// <summary>The entries of the day dto.SLNO.</summary>
        public DataTable GetInoutEntryDetails(IntakeOutputDto dto, bool blnPrint = false)
        {
            return DataAccess.GetTable(
                "SELECT E.*, TO_CHAR(E.INTAKETIME, 'DD/MM/YYYY HH12:MI AM') AS INTIME FROM INTAKEOUTPUT_ENTRY E" +
                " WHERE CAST(E.SLNO AS TEXT) = @slno ORDER BY E.INTAKETIME",
                "slno", dto.SLNO);
        }

        /// <summary>The name (ITEM) of the item strCode of the type strType (FIRSTIN, SECONDIN, ...) and status strStatus.</summary>
        public DataTable GetInOutItem(string strFrom, string strTo, string strType, string strStatus, string strCode, string strOrder = "")
        {
            return DataAccess.GetTable(
                "SELECT ITEM FROM INOUT_ITEM WHERE ITEM_TYPE = @type AND STATUS = @status AND ITEM_CODE = @code",
                "type", strType, "status", strStatus, "code", strCode);
        }

        /// <summary>Quantity of the infusions/transfusions given to the admission from dtFrom up to dtTo.</summary>
        public double GetTotalInfusionTransQty(string strIpNo, DateTime dtFrom, DateTime dtTo, bool blnPrint = false)
        {
            return Convert.ToDouble(DataAccess.GetTable(
                "SELECT COALESCE(SUM(QTY), 0) FROM INFUSION_TRANSFUSION WHERE IP_NO = @ipno AND GIVEN_TIME >= @from AND GIVEN_TIME < @to",
                "ipno", strIpNo, "from", dtFrom, "to", dtTo).Rows[0][0]);
        }
    }
}
