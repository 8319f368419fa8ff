<%@ Page Language="C#" AutoEventWireup="true" Inherits="NS_NSPrintPreview" EnableSessionState="True" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Print Preview</title>
    <script type="text/javascript" src="../node_modules/jquery/dist/jquery.min.js"></script>
    <script type="text/javascript" src="../node_modules/fusioncharts/fusioncharts.js"></script>
    <script type="text/javascript" src="../node_modules/fusioncharts/fusioncharts.charts.js"></script>
    <style type="text/css">
        body { font-family: Arial, sans-serif; font-size: 12px; }
        .TableData { border-collapse: collapse; }
        .TableData td, .TableData th { border: 1px solid #ccc; padding: 2px; }
        #tbl_InOuthistory tr[data-dsslno], .divSelectable div, .NewButton, .DocMaximize { cursor: pointer; }
        .DivViewAllDays, .DivViewDetailsAllDays { display: inline-block; padding: 4px; }
        @media print { #divsecClose { display: none; } }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divsecClose"><input type="button" value="Print" onclick="window.print();" /> <input type="button" value="Close" onclick="window.close();" /></div>
        <h3><span id="spTitle" runat="server"></span></h3>
        <div id="divPatientDet" style="display: none;">
            Patient ID: <span id="lblid" runat="server"></span> | Name: <span id="lblPatient" runat="server"></span> |
            Age: <span id="lblAge" runat="server"></span> | Sex: <span id="lblSex" runat="server"></span>
        </div>
        <div id="PrintAreaDiv" runat="server"></div>
    </form>
    <script type="text/javascript">
        // A summary row of the nurse station's slip shows that day's details in #divdetail.
        $(document).on('click', '#tbl_InOuthistory tr[data-dsslno]', function () {
            var paramData = { dssslno: $(this).attr('data-dsslno'), insdate: $(this).attr('data-dsdate'),
                ipno: '<%= HttpUtility.JavaScriptStringEncode(Request["IPNo"] ?? "") %>', outlet: '<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["OutletCode"])) %>' };
            $.ajax({ type: 'POST', url: 'NSPrintPreview.aspx/LoadIntakeOutputDetails', contentType: 'application/json; charset=utf-8',
                dataType: 'json', data: JSON.stringify({ paramData: paramData }), success: function (r) { $('#divdetail').html(r.d); } });
        });
        // Each chart button shows the chart box it names and hides the others; minimize hides them all.
        $.each({ '#days': '#divDtChartContainer', '#Summarydays': '#divChartContainer', '#Detailsdays': '#divAllDtChartContainer',
            '.divExtChart': '#divExtndChartContainer', '.divDtExtChart': '#divDtExtndChartContainer', '.DocMaximize': '' }, function (button, box) {
            $(document).on('click', button, function () { $('#divInOutSmChart [id$=ChartContainer]').hide(); $(box).show(); });
        });
    </script>
</body>
</html>
